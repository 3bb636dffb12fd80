/*
 * Checks level changes through doors. Each test loads a level with one Door, taps it, waits for
 * the registered next scene, and then checks the levelName0 save key, the spawn pose, and the
 * special paths out of 3_1 and 9_2. Every scene load builds a new Player, so the test finds the
 * hero again by name.
 */
using UnityEngine;
using Xunit;

/// <summary>Doors and stages.</summary>
public class DoorTests : GameTest
{
	[Fact]
	public void ADoorTakesTheHeroThereSavesAndLoadsTheNextLevelWithTheSpawnPose()
	{
		// The next scene is registered before the tap so the door's load has a scene to build.
		Host.RegisterScene("1_2", () => Scenes.Level("1_1"));
		Level("1_1", () =>
		{
			Door door = Scenes.Door("door", tiles[1, 4], "1_2");
			door.newPlayerPos.localScale = new Vector3(0.95f, 0.95f, 0.95f);
			door.newPlayerPos.localEulerAngles = new Vector3(0, 270, 0);
			door.stringRotationPlayer = "left";
			// pachRow 1 selects the spawn patch, which the new scene's PatchFinding reports as the
			// origin named "1".
			door.pachRow = 1;
		});
		Tap("door");
		Assert.True(hero.isMoving && hero.goingToDoor);
		// The loading panel appears while 1_1 is still the loaded level, and the change to 1_2
		// follows about 0.2 seconds later.
		Assert.True(RunUntil(() => Find("Interface").transform.FindChild("loading").gameObject.activeSelf, 4));
		Assert.Equal("1_1", Application.loadedLevelName);
		Host.Run(0.2f);
		Assert.Equal("1_2", Application.loadedLevelName);
		Assert.Equal("1_2", PlayerPrefs.GetString("levelName0"));
		Host.Step();
		Player newHero = Find("Player").GetComponent<Player>();
		Assert.Equal(new Vector3(-2, 0, 0), newHero.transform.position);
		Assert.Equal(0.95f, newHero.transform.localScale.x, 3);
		Assert.Equal(270f, newHero.playerModel.transform.localEulerAngles.y, 1);
		Assert.Equal("1", Camera.main.GetComponent<PatchFinding>().patchOrigin.name);
	}

	[Fact]
	public void From3_1To4_1TheMoviePlaysAndIn9_2TheHeroSpinsFirstWithNoSave()
	{
		Host.RegisterScene("4_1", () => { });
		Host.RegisterScene("9_3", () => { });
		Level("3_1", () => Scenes.Door("door", tiles[1, 1], "4_1"));
		Tap("door");
		Assert.True(RunUntil(() => Application.loadedLevelName == "4_1", 3));
		// Leaving 3_1 for 4_1 first plays the movie from the En folder.
		Assert.Equal("En/fase03_cena01.mp4", Host.LastMovie);

		Level("9_2", () => Scenes.Door("door", tiles[1, 1], "9_3"));
		Tap("door");
		// In 9_2 the hero model first rises above y 3, and the level changes only after that.
		Assert.True(RunUntil(() => hero.playerModel.transform.position.y > 3, 3));
		Assert.Equal("9_2", Application.loadedLevelName);
		Assert.True(RunUntil(() => Application.loadedLevelName == "9_3", 3));
		Assert.Equal("9_3", Main.actualLevel);
		// The save still holds 4_1 from the first door, which shows that the 9_2 door did not
		// save.
		Assert.Equal("4_1", PlayerPrefs.GetString("levelName0"));
	}
}
