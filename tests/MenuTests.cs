/*
 * Tests the menu scene and its save slots. The constructor registers the menu and two levels, and
 * Menu reloads the menu, then taps a menu button and a slot. Slot names count from zero, so slot2
 * writes keys ending in 2, while a slot card's id text shows the number counted from one. Tests
 * set PlayerPrefs or Main before opening the menu.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The main menu, its save slots and the stage select.</summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// Every test in the class gets these three scenes.
	/// </summary>
	public MenuTests()
	{
		Host.RegisterScene("menu", () => Scenes.Menu());
		Host.RegisterScene("1_1", () => Scenes.Level("1_2"));
		Host.RegisterScene("1_2", () => Scenes.Level("1_1"));
	}

	/// <summary>
	/// Loads the menu, steps once so it is built, then taps the menu button and the slot in that
	/// order.
	/// </summary>
	void Menu(string button, string slot)
	{
		Host.LoadScene("menu");
		Host.Step();
		Tap(button);
		Tap(slot);
	}

	[Fact]
	public void NewGameInAFreeSlotStartsAtOnce()
	{
		Main.hasBag = true;
		// The spawn tile and scale that the last game's door left.
		Main.lineOriginPlayer = Main.rowOriginPlayer = 0;
		Main.playerScale = 0.8f;
		Menu("new game", "slot2");
		Host.Step();
		Assert.Equal("1_1", Application.loadedLevelName);
		Assert.Equal(2, Main.idSave);
		// A new game resets Main, so hasBag becomes false. The slot is saved with line -1 and
		// scale 0 rather than the values left over.
		Assert.False(Main.hasBag);
		Assert.Equal("1_1", PlayerPrefs.GetString("levelName2"));
		Assert.Equal(-1, PlayerPrefs.GetInt("playerLine2"));
		Assert.Equal(0f, PlayerPrefs.GetFloat("playerScale2"));
	}

	[Fact]
	public void NewGameInAUsedSlotWarnsFirst()
	{
		// A saved level marks slot 0 as used. killedMummy0 is set so the test can show that
		// starting over clears it.
		PlayerPrefs.SetString("levelName0", "3_1");
		PlayerPrefs.SetInt("killedMummy0", 1);
		Menu("new game", "slot0");
		Assert.True(Find("warning").activeSelf);
		// "no" removes the warning, so the menu button and the slot have to be tapped again before
		// "yes" starts 1_1.
		Tap("no");
		Assert.Null(Find("warning"));
		Tap("new game");
		Tap("slot0");
		Tap("yes");
		Assert.Equal("1_1", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetInt("killedMummy0"));
	}

	[Fact]
	public void LoadGameRestoresTheLevelThePoseTheItemsAndTheFlags()
	{
		Main.idSave = 3;
		Main.actualLevel = "1_2";
		Main.playerPos = new Vector3(1, 0, 0);
		Main.playerRot = new Vector3(0, 270, 0);
		Main.rotationPlayerDirection = "left";
		Main.playerScale = 0.9f;
		Main.arrayOfItensPlayerHas = new List<int> { 5, 3 };
		Main.hasBag = Main.hasOpenedDoor = true;
		// saveGame writes slot 3 from Main, and resetMain then clears Main, so everything checked
		// after the load comes from PlayerPrefs.
		Main.saveGame();
		Main.resetMain();

		Menu("load game", "slot1");
		// Slot 1 is empty, so tapping it in load mode stays in the menu, and the slot3 tap that
		// follows is the one that loads.
		Assert.Equal("menu", Application.loadedLevelName);
		Tap("slot3");
		Host.Step();
		Assert.Equal("1_2", Application.loadedLevelName);
		Player hero = Find("Player").GetComponent<Player>();
		Assert.Equal(new Vector3(1, 0, 0), hero.transform.position);
		Assert.Equal(0.9f, hero.transform.localScale.x);
		Assert.Equal(270f, hero.playerModel.transform.localEulerAngles.y, 1);
		Assert.Equal(new List<int> { 5, 3 }, Main.arrayOfItensPlayerHas);
		Assert.True(Main.hasBag && Main.hasOpenedDoor);
	}

	[Fact]
	public void StageSelectWrapsOverTheLevelsReachedAndPlaysWithPresetItems()
	{
		Host.RegisterScene("levelSelect", () =>
		{
			Scenes.MainCamera(false);
			LevelSelect select = Scenes.With<LevelSelect>(Scenes.Obj("levelSelect", Vector3.zero));
			select.levelName = Scenes.With<TextMesh>(Scenes.Obj("levelName", Vector3.zero));
			select.playButton = Scenes.With<SpriteRenderer>(Scenes.Obj("playSprite", Vector3.zero));
			select.levelThumb = Scenes.With<SpriteRenderer>(Scenes.Obj("thumb", Vector3.zero));
			select.playSprites = Scenes.Sprites("play", 2);
			select.levelThumbs = Scenes.Sprites("thumb", 9);
			// Nine level scenes, with one thumbnail and a level name for each.
			select.levelSceneNames = new[] { "1_1", "2_1", "3_1", "4_1", "5_1", "6_1", "7_1", "8_1", "9_1" };
			string[] buttons = { "Home", "Play", "Next", "Prev" };
			for (int i = 0; i < 4; i++)
				Scenes.Button(Scenes.Box(Scenes.Obj(buttons[i], new Vector3(-3 + 2 * i, -3, -1))).gameObject, select, buttons[i], 0, buttons[i]);
		});
		// Slot 1 has reached 3_1, so the select cycles over levels 1 to 3. Prev from Level 1 wraps
		// to Level 3, and Next from Level 3 wraps back to Level 1.
		PlayerPrefs.SetString("levelName1", "3_1");
		Menu("stage select", "slot1");
		Host.Step();
		Assert.Equal("levelSelect", Application.loadedLevelName);
		TextMesh levelName = Find("levelName").GetComponent<TextMesh>();
		Assert.Equal("Level 1", levelName.text);
		Tap("Prev");
		Assert.Equal("Level 3", levelName.text);
		// Thumbnails count from zero, so Level 3 shows thumb2.
		Assert.Equal("thumb2", Find("thumb").GetComponent<SpriteRenderer>().sprite.name);
		Tap("Next");
		Assert.Equal("Level 1", levelName.text);
		Tap("Prev");
		Tap("Play");
		Assert.Equal("3_1", Application.loadedLevelName);
		// Playing from the stage select uses save id 4 with a preset bag holding item 12.
		Assert.Equal(4, Main.idSave);
		Assert.Equal(new List<int> { 12 }, Main.arrayOfItensPlayerHas);
		Assert.True(Main.hasBag);

		Host.LoadScene("levelSelect");
		Host.Step();
		Tap("Home");
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void ASlotCardShowsItsNumberAndTheSavedLevelInTheLanguage()
	{
		// A slot saved at 2_3 shows the title "Sphynx" and the level7 card, while an empty slot
		// shows "Free Slot".
		PlayerPrefs.SetString("levelName1", "2_3");
		Host.LoadScene("menu");
		Host.Step();
		Tap("load game");
		Host.Step();
		Transform slot = Find("slot1").transform;
		Assert.Equal("02", slot.FindChild("id").GetComponent<TextMesh>().text);
		Assert.Equal("Sphynx", slot.FindChild("title").GetComponent<TextMesh>().text);
		Assert.Equal("level7", slot.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("Free Slot", Find("slot2").transform.FindChild("title").GetComponent<TextMesh>().text);

		// With languageId 0, both the saved title and the empty-slot text change language.
		Main.languageId = 0;
		Host.LoadScene("menu");
		Host.Step();
		Tap("load game");
		Host.Step();
		Assert.Equal("Esfinge", Find("slot1").transform.FindChild("title").GetComponent<TextMesh>().text);
		Assert.Equal("Slot livre", Find("slot2").transform.FindChild("title").GetComponent<TextMesh>().text);
	}
}
