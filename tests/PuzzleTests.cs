/*
 * Drives the scene puzzles end to end. Each test builds a level through Level with a setup action,
 * acts through Use, Tap or a pointer drag, and waits with RunUntil or Host.Run for the expected
 * hero state, sound, flag or scene load. Several tests call Level again with the same setup action
 * to check that flags left in Main change the rebuilt scene. Target scenes are registered with
 * Host.RegisterScene so a door has something to load.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The scene puzzles.</summary>
public class PuzzleTests : GameTest
{
	[Fact]
	public void TheMummyScaresTheHeroOutDropsTheStaffAndStaysDead()
	{
		// 1_1 is registered empty so the exit door has a scene to load.
		Host.RegisterScene("1_1", () => { });
		System.Action tomb = () =>
		{
			Mummy mummy = Scenes.Interactive<Mummy>("mumia", new Vector3(-2, 1.5f, 0), tiles[0, 0]);
			mummy.MethodToCall = "openCoffin";
			mummy.catchAnimationStyle = "catch";
			mummy.mummyAnimations = mummy.gameObject.AddComponent<Animation>();
			mummy.mummyAnimations.AddClip(new AnimationClip { length = 1 }, "opens");
			mummy.refPorta1 = Scenes.Door("exit", tiles[2, 4], "1_1");
			mummy.mummyRef = Scenes.Obj("mummyBody", mummy.transform.position, mummy.gameObject);
			mummy.refStaff = Hidden("staff", Vector3.zero);
			mummy.refStaff.AddComponent<Animator>();
			mummy.openSound = mummy.scareSound = mummy.dyingSound = mummy.staffFallsSound = Scenes.Clip("mummy", 0.5f);
		};
		Level("1_2", tomb);
		Use("mumia", seconds: 1);
		// After the coffin opens, the hero is expected to be scared within 4 seconds and then run
		// for the exit. The mummy then dies and drops the staff, and the door loads 1_1.
		Assert.True(RunUntil(() => hero.state == "scared", 4));
		Assert.True(RunUntil(() => hero.goingToDoor && hero.isRunning, 2));
		Assert.True(RunUntil(() => Main.hasKilledMummy, 2));
		Assert.True(Main.hasDroppedStaff && Find("staff") != null);
		Assert.True(RunUntil(() => Application.loadedLevelName == "1_1", 2));

		// Main.hasKilledMummy is still set, so the rebuilt tomb must have no mummy body.
		Level("1_2", tomb);
		Assert.Null(Find("mummyBody"));
	}

	[Fact]
	public void TheLionEndsADragPastItsLineRoarsAndOnceItHasEatenStaysDead()
	{
		Lion lion = null;
		System.Action den = () =>
		{
			lion = Scenes.Interactive<Lion>("leao", new Vector3(2, -2, 0), tiles[2, 4]);
			lion.lionAnimations = lion.gameObject.AddComponent<Animation>();
			lion.refPorta1 = Scenes.Door("back", tiles[1, 0], "4_5");
			lion.protectedArea = Scenes.Obj("protectedArea", Vector3.zero);
			lion.escapeDoor = Hidden("escapeDoor", Vector3.zero);
			lion.scareSound = lion.eatingSound = lion.dyingSound = Scenes.Clip("lion", 1);
		};
		Level("4_6", den);
		// Dragging the hero's arrow toward tile [1,3] crosses the lion's line. The drag must end
		// on its own with the hero between x -1.4 and -1.2.
		ArrowMoviment arrow = Find("arrow_charfinger").GetComponent<ArrowMoviment>();
		Host.PointerDown(Camera.main.WorldToScreenPoint(arrow.transform.position));
		Host.Step();
		Host.PointerMove(Camera.main.WorldToScreenPoint(tiles[1, 3].transform.position));
		Assert.True(RunUntil(() => !arrow.isDragingPlayer, 2));
		Assert.InRange(hero.transform.position.x, -1.4f, -1.2f);
		// The lion then plays scareSound and the hero heads for a door.
		Assert.Equal(lion.scareSound, CameraAudio.clip);
		Assert.True(RunUntil(() => hero.goingToDoor, 2));

		// isEating is set directly. One frame later the lion is dead, the escape door is shown,
		// the protected area is hidden and the collider is off.
		lion.isEating = true;
		Host.Step();
		Assert.True(Main.hasKilledLion && lion.escapeDoor.activeSelf && !lion.protectedArea.activeSelf);
		Assert.False(lion.GetComponent<Collider>().enabled);
		// den reassigns lion, so these checks read the rebuilt lion, whose dead state must come
		// from hasKilledLion alone.
		Level("4_6", den);
		Assert.True(lion.escapeDoor.activeSelf && !lion.GetComponent<Collider>().enabled);
	}

	[Fact]
	public void TheGuardsSendTheHeroBackUntilTheBellDistractsThemForTenSeconds()
	{
		Guard guard = null;
		Level("5_1", () =>
		{
			guard = Scenes.Obj("guards", new Vector3(4, 0, 0)).AddComponent<Guard>();
			guard.refPatchFinding = Camera.main.GetComponent<PatchFinding>();
			guard.patchToRunTo = tiles[1, 0].gameObject;
			guard.pathOrigin = tiles[1, 4].gameObject;
			guard.refAudioSorce = guard.gameObject.AddComponent<AudioSource>();
			guard.soundSawPlayer = Scenes.Clip("saw", 1);
			guard.guard1 = Scenes.Obj("guard1", new Vector3(4, 1, 0), guard.gameObject);
			guard.guard2 = Scenes.Obj("guard2", new Vector3(4, -1, 0), guard.gameObject);
			Bell bell = Scenes.Interactive<Bell>("sino", new Vector3(-1, -2, 0), tiles[2, 1]);
			bell.bellAnimations = bell.gameObject.AddComponent<Animation>();
			bell.refGuardScript = guard;
		});
		// With the hero at x 3, the guards react within one frame: the hero runs, button 1 is
		// locked and the saw sound is set.
		hero.transform.position = new Vector3(3, 0, 0);
		Host.Step();
		Assert.True(hero.isMoving && hero.isRunning && !Main.canTouchButtonArray[1]);
		Assert.Equal(guard.soundSawPlayer, guard.refAudioSorce.clip);
		// Once the hero stops, the next frame unlocks button 1 and the hero is at x -2.
		Assert.True(RunUntil(() => !hero.isMoving));
		Host.Step();
		Assert.True(Main.canTouchButtonArray[1]);
		Assert.Equal(-2f, hero.transform.position.x);

		// Ringing the bell turns guard1 to 30 degrees about y and sets canPassGuards.
		Use("sino");
		Assert.True(guard.isLookingBell && Main.canPassGuards);
		Assert.Equal(30f, guard.guard1.transform.localEulerAngles.y, 1);
		// Ten seconds with the hero at x 3.6 end the distraction and clear both flags.
		hero.transform.position = new Vector3(3.6f, 0, 0);
		Host.Run(10);
		Assert.False(guard.isLookingBell || Main.canPassGuards);
		hero.transform.position = new Vector3(3, 0, 0);
		Host.Step();
		Assert.False(hero.isMoving);
	}

	[Fact]
	public void SeenWithoutTheDisguiseOnTheBoatTheHeroMustRunBack()
	{
		System.Action port = () =>
		{
			// All three lines sit at x -2, between the hero's start at x -4 and the tapped tile.
			for (int line = 0; line < 3; line++) Find("line" + line).transform.position = new Vector3(-2, 0, 0);
			hero.transform.position = new Vector3(-4, 0, 0);
			BoatControl boat = Scenes.Obj("boatControl", Vector3.zero).AddComponent<BoatControl>();
			boat.refAudiSource = boat.gameObject.AddComponent<AudioSource>();
			boat.hasToRunAudio = boat.hasToRunEn = Scenes.Clip("run", 1);
			boat.refPatchFinding = Camera.main.GetComponent<PatchFinding>();
			boat.subtitle = Find("Subtitle");
			boat.refInterface = Find("Interface");
			boat.patchRun = tiles[1, 0].gameObject;
		};
		Level("6_8", port);
		Scenes.Tap(tiles[1, 3].gameObject);
		// Without the disguise the walk stops just before the lines, near x -2.45. The subtitle
		// starts with Look, Tea! and the interface is removed.
		Assert.True(RunUntil(() => Subtitle != null && Subtitle.StartsWith("Look, Tea!"), 3));
		Assert.False(hero.isMoving);
		Assert.InRange(hero.transform.position.x, -2.5f, -2.4f);
		Assert.Null(Find("Interface"));
		// About a second later the hero runs back to x -4 and the interface returns.
		Host.Run(1.1f);
		Assert.True(hero.isMoving && hero.isRunning);
		Assert.True(RunUntil(() => !hero.isMoving));
		Assert.NotNull(Find("Interface"));
		Assert.Equal(-4f, hero.transform.position.x);

		// With isUsingDisguise the same tap reaches the tile at x -1 and shows no subtitle.
		Main.isUsingDisguise = true;
		Level("6_8", port);
		Scenes.Tap(tiles[1, 3].gameObject);
		Assert.True(RunUntil(() => !hero.isMoving));
		Assert.Equal(-1f, hero.transform.position.x);
		Assert.Equal(string.Empty, Subtitle);
	}

	[Fact]
	public void KratosThrowsTheHeroIntoTheColiseum()
	{
		Host.RegisterScene("4_4", () => { });
		Level("4_3", () =>
		{
			Kratos kratos = Scenes.Interactive<Kratos>("Pulga_polegar", new Vector3(2, 1, 0), tiles[0, 3]);
			kratos.player = hero.gameObject;
			kratos.refPlayerKratos = Hidden("heroGrabbed", Vector3.zero);
			kratos.refAnimation = kratos.gameObject.AddComponent<Animation>();
			kratos.refDoorToColiseum = Scenes.Door("coliseum", tiles[1, 4], "4_4");
			kratos.kratosKillAudio = kratos.gameObject.AddComponent<AudioSource>();
			Scenes.Interactive<Kratos>("Pulga_polegar_inva", new Vector3(2, -1, 0), tiles[2, 3]);
		});
		// The copy named with _inva is removed when the level builds.
		Assert.Null(Find("Pulga_polegar_inva"));
		Use("Pulga_polegar", "circulo_boca", 2.5f);
		// Choosing circulo_boca shows the talk subtitle. Two seconds later the grabbed-hero object
		// replaces Player, then the coliseum door loads 4_4 and plays the Pt/ movie.
		Assert.Equal("Talk to Pulga_polegar", Subtitle);
		Host.Run(2);
		Assert.NotNull(Find("heroGrabbed"));
		Assert.Null(Find("Player"));
		Assert.True(RunUntil(() => Application.loadedLevelName == "4_4", 4));
		Assert.Equal("Pt/fase04_cena04.mp4", Host.LastMovie);
	}

	[Fact]
	public void WithItemFourteenTheHeroRidesTheHorseToTheNextStage()
	{
		Host.RegisterScene("7_2", () => { });
		System.Action field = () =>
		{
			foreach (string name in new[] { "Cavalo", "Cavalo_inva" })
			{
				Horse horse = Scenes.Interactive<Horse>(name, new Vector3(2, 1, 0), tiles[0, 3]);
				horse.refDoor = Scenes.Door("road", tiles[1, 4], "7_2");
				horse.refMenuHorse = horse.GetComponent<InteractiveMenu>();
				horse.refMenuHorse.canTake = false;
				horse.refAnimationHorse = horse.gameObject.AddComponent<Animation>();
				horse.refPlayerOnHorseGO = Hidden("riding", Vector3.zero);
			}
		};
		Level("7_1", field);
		Assert.Null(Find("Cavalo_inva"));
		Tap("Cavalo");
		// Without item 14, the horse menu hides its circulo_mao button.
		Assert.False(Find("CavaloMenu").transform.FindChild("circulo_mao").gameObject.activeSelf);

		// With itensCatched[14] set, the rebuilt horse can be ridden. The riding object replaces
		// Player, the horse moves past x 2 and the road door loads 7_2.
		Main.itensCatched[14] = true;
		Level("7_1", field);
		Use("Cavalo", seconds: 2.3f);
		Assert.NotNull(Find("riding"));
		Assert.Null(Find("Player"));
		Assert.True(Find("Cavalo").transform.position.x > 2);
		Assert.True(RunUntil(() => Application.loadedLevelName == "7_2", 2));
	}

	[Fact]
	public void TheCushionPlaysTheMovieEmptiesTheBagAndTheBoatLeaves()
	{
		Host.RegisterScene("6_1", () => Scenes.Level(null));
		Main.arrayOfItensPlayerHas = new List<int> { 1, 2 };
		Level("5_2", () =>
		{
			Almofada cushion = Scenes.Interactive<Almofada>("almofada", new Vector3(2, 1, 0), tiles[0, 3]);
			cushion.refDoor = Scenes.Door("bed", tiles[1, 4], "6_1");
			cushion.loading = Find("Interface").transform.FindChild("loading").gameObject;
		});
		Use("almofada", seconds: 2.3f);
		// Using the cushion plays the English fase05 movie, empties the held items 1 and 2, and
		// then loads 6_1.
		Assert.Equal("En/fase05_cena01.mp4", Host.LastMovie);
		Assert.Empty(Main.arrayOfItensPlayerHas);
		Assert.True(RunUntil(() => Application.loadedLevelName == "6_1", 2));

		Host.RegisterScene("6_8", () => { });
		Level("6_7", () => Scenes.Interactive<Boat>("barco", new Vector3(2, 1, 0), tiles[0, 3]).refDoorBoat = Scenes.Door("pier", tiles[1, 4], "6_8"));
		Use("barco");
		// The boat loads 6_8 within Use itself, with no extra frames run.
		Assert.Equal("6_8", Application.loadedLevelName);
	}

	[Fact]
	public void TheChestGivesTheDollAndTheMirrorOnce()
	{
		System.Action room = () =>
		{
			Chest chest = Scenes.Interactive<Chest>("bau", new Vector3(2, 1, 0), tiles[0, 3]);
			chest.playTakeAudio = true;
			chest.refChest = Hidden("chestPt", Vector3.zero);
			chest.refChestEn = Hidden("chestEn", new Vector3(0, -3, -3));
			ChestController open = chest.refChestEn.AddComponent<ChestController>();
			open.refDoll = Scenes.Obj("doll", new Vector3(-1, -3, -3), chest.refChestEn);
			open.refMirror = Scenes.Obj("mirror", new Vector3(1, -3, -3), chest.refChestEn);
			Scenes.Button(Scenes.Box(open.refDoll).gameObject, open, "gotDoll", 0, "doll");
			Scenes.Button(Scenes.Box(open.refMirror).gameObject, open, "gotMirror", 0, "mirror");
		};
		Main.hasBag = true;
		Level("6_6", room);
		Use("bau");
		// With the bag held, using the chest swaps chestPt for chestEn.
		Assert.NotNull(Find("chestEn"));
		Assert.Null(Find("chestPt"));
		Tap("doll");
		// Taking the doll adds item 2, marks it caught, opens the bag and closes the chest.
		Assert.Equal(new List<int> { 2 }, Main.arrayOfItensPlayerHas);
		Assert.True(Main.itensCatched[2] && bag.IsOpen);
		Assert.Null(Find("chestEn"));

		Level("6_6", room);
		Use("bau");
		// On the second build the doll is gone because item 2 was taken, and the mirror adds item
		// 9 after it.
		Assert.Null(Find("doll"));
		Tap("mirror");
		Assert.Equal(new List<int> { 2, 9 }, Main.arrayOfItensPlayerHas);
	}

	[Fact]
	public void TheBoatShowsOnceLoadingEndsWithTheMaskUnlessTheChestIsOpen()
	{
		ActivateBoat activate = Scenes.Obj("activateBoat", Vector3.zero).AddComponent<ActivateBoat>();
		activate.loading = Scenes.Obj("loading", Vector3.zero);
		activate.boat = Hidden("boat", Vector3.zero);
		activate.mask = Hidden("mask", Vector3.zero);
		activate.refChest = Hidden("chest", Vector3.zero);
		// The boat stays hidden while loading is active. One frame after loading goes inactive,
		// the boat and the mask show.
		Host.Step();
		Assert.False(activate.boat.activeSelf);
		activate.loading.SetActive(false);
		Host.Step();
		Assert.True(activate.boat.activeSelf && activate.mask.activeSelf);
		// Activating refChest hides the mask on the next frame.
		activate.refChest.SetActive(true);
		Host.Step();
		Assert.False(activate.mask.activeSelf);
	}
}
