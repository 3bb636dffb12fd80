/*
 * Drives the tap menu of an interactive vase, the help pages and the leave dialog, checking which
 * slots of Main.canTouchButtonArray are cleared and restored along the way. Each test builds its
 * scene through GameTest.Level, taps objects by name and advances time with Host.Run.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The look, take and talk menu through MasterButton, and help and leaving the game.</summary>
public class TapTests : GameTest
{
	InteractiveObjects vase;

	/// <summary>
	/// Gives the hero the bag and puts the vase at (1, 1) on tile (0, 3), with talking turned off
	/// so the mouth circle stays hidden.
	/// </summary>
	void Scene()
	{
		Main.hasBag = true;
		Level("1_1", () =>
		{
			vase = Scenes.Interactive<InteractiveObjects>("vaso", new Vector3(1, 1, 0), tiles[0, 3]);
			vase.GetComponent<InteractiveMenu>().canTalk = false;
		});
	}

	[Fact]
	public void LookShowsTheLineAndLocksButtonsUntilAClickSkipsIt()
	{
		Scene();
		Tap("vaso");
		GameObject menu = Find("vasoMenu");
		Assert.Equal(new Vector3(1, 1, -2), menu.transform.position);
		Assert.True(menu.transform.FindChild("circulo_olho").gameObject.activeSelf);
		Assert.False(menu.transform.FindChild("circulo_boca").gameObject.activeSelf);

		Tap("circulo_olho");
		Assert.Null(Find("vasoMenu"));
		Assert.Equal("Look at vaso", Subtitle);
		// languageId is 1 here, so the English subtitle and lookAudio[1] are the ones expected.
		Assert.True(CameraAudio.isPlaying && CameraAudio.clip == vase.lookAudio[1]);
		Assert.False(Main.canTouchButtonArray[0] || Main.canTouchButtonArray[1] || Main.canTouchButtonArray[2]);
		Assert.False(bag.gameObject.activeSelf);

		// After 0.3 seconds, a tap at (5, -3), away from the vase, cuts the voice short and
		// restores the slots and the bag.
		Host.Run(0.3f);
		Scenes.Tap(new Vector3(5, -3, 0));
		Assert.False(CameraAudio.isPlaying);
		Assert.True(Main.canTouchButtonArray[0] && Main.canTouchButtonArray[1] && Main.canTouchButtonArray[2]);
		Assert.True(bag.gameObject.activeSelf);
		Assert.Null(Find("Subtitle"));
	}

	[Fact]
	public void LookInPortugueseEndsWithTheVoice()
	{
		Main.languageId = 0;
		Scene();
		Tap("vaso");
		Tap("circulo_olho");
		Assert.Equal("Olha vaso", Subtitle);
		// With no tap, 2.1 seconds are enough for the line to end on its own and give back slot 0
		// and the bag.
		Host.Run(2.1f);
		Assert.True(Main.canTouchButtonArray[0] && bag.gameObject.activeSelf);
	}

	[Fact]
	public void APressWhileTheGateSlotIsClearedDoesNothing()
	{
		Scene();
		// Slot 0 gates taps on interactive objects, so with it cleared the menu never opens.
		Main.canTouchButtonArray[0] = false;
		Tap("vaso");
		Assert.Null(Find("vasoMenu"));
	}

	[Fact]
	public void HelpPagesStopAtTheEndsAndClose()
	{
		Scenes.MainCamera(false);
		GameObject g = Scenes.Obj("help", Vector3.zero);
		Help help = g.AddComponent<Help>();
		help.arrayOfSprites = Scenes.Sprites("page", 4);
		help.renderer = g.AddComponent<SpriteRenderer>();
		string[] buttons = { "prevPage", "nextPage", "close" };
		for (int i = 0; i < 3; i++) Scenes.Button(Scenes.Box(Scenes.Obj(buttons[i], new Vector3(-2 + 2 * i, -3, -1), g)).gameObject, help, buttons[i], 0, buttons[i]);
		Host.Step();
		// Three taps each way end on page2 and then on page0, the lowest page.
		for (int i = 0; i < 3; i++) Tap("nextPage");
		Assert.Equal("page2", help.renderer.sprite.name);
		for (int i = 0; i < 3; i++) Tap("prevPage");
		Assert.Equal("page0", help.renderer.sprite.name);
		Tap("close");
		Assert.False(g.activeSelf);
	}

	[Fact]
	public void LeaveGameNoClosesAndYesResetsAndGoesToTheMenu()
	{
		LeaveGame leave = null;
		Level("1_1", () =>
		{
			GameObject panel = Scenes.Obj("leavePanel", Vector3.zero);
			leave = Scenes.With<LeaveGame>(Scenes.Obj("leave", Vector3.zero, panel));
			leave.leaveText = Scenes.With<Text>(Scenes.Obj("leaveText", Vector3.zero));
			leave.yesText = Scenes.With<Text>(Scenes.Obj("yesText", Vector3.zero));
			leave.noText = Scenes.With<Text>(Scenes.Obj("noText", Vector3.zero));
		});
		Assert.Equal("Are you sure that you want to leave the game?", leave.leaveText.text);
		Assert.Equal("Yes", leave.yesText.text);
		// Slot 3 is cleared first so the test can see No set it back, while the panel goes away
		// and the level stays loaded.
		Main.canTouchButtonArray[3] = false;
		leave.PressedButton(false);
		Assert.False(Find("leavePanel") != null || !Main.canTouchButtonArray[3]);
		Assert.Equal("1_1", Application.loadedLevelName);

		Main.hasBag = true;
		leave.PressedButton(true);
		Host.Step();
		Assert.False(Main.hasBag);
		Assert.True(Main.isReturningToHome);
		Assert.Equal("menu", Application.loadedLevelName);
	}
}
