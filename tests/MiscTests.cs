/*
 * Tests hints, stamps, achievements, cutscenes, level-start setup, subtitle sizing and lip sync.
 * Each test builds objects through the GameTest helpers, advances frames or seconds with Host.Step
 * and Host.Run, and checks Main's static state, scene objects or what Host recorded. Reloading a
 * registered scene shows how flags left in Main change the next build.
 */
using UnityEngine;
using Xunit;

/// <summary>Hints, stamps, achievements and the end, cutscenes, the level-start state and lip sync.</summary>
public class MiscTests : GameTest
{
	[Fact]
	public void AHintIsFoundOverMainsFlagsAndTheItemsHeldAndShownForThreeSeconds()
	{
		Hintcontroller hints = Scenes.Obj("hints", Vector3.zero).AddComponent<Hintcontroller>();
		GameObject bagHint = Hidden("bagHint", Vector3.zero), doorHint = Hidden("doorHint", Vector3.zero);
		// The first hint branches. With hasBag set and item 3 held it goes to entry 1 (doorHint);
		// otherwise it goes to entry 2 (bagHint). Holding item 3 alone therefore picks bagHint.
		SetField(hints, "hints", new[]
		{
			new Hint { boolsToCheck = new[] { "hasBag" }, requiredItens = new[] { 3 }, trueCaseId = 1, falseCaseId = 2 },
			new Hint { hasHintToShow = true, hintToShow = doorHint },
			new Hint { hasHintToShow = true, hintToShow = bagHint },
		});
		Main.arrayOfItensPlayerHas.Add(3);
		hints.ShowHint();
		Assert.True(bagHint.activeSelf);
		Main.hasBag = true;
		// bagHint is still on screen, so this request must not show doorHint, even though hasBag
		// now selects it.
		hints.ShowHint();
		Assert.False(doorHint.activeSelf);
		// After just over three seconds the shown hint hides, and the next request shows doorHint.
		Host.Run(3.1f);
		Assert.False(bagHint.activeSelf);
		hints.ShowHint();
		Assert.True(doorHint.activeSelf);
	}

	[Fact]
	public void TheTenthStampOfATypeUnlocksItsAchievementAndATakenStampIsGoneOnReload()
	{
		// Nine of the ten type-1 stamps are set and index 4 is left, so taking stamp 4 completes
		// the set.
		for (int i = 0; i < 10; i++) Main.stamps[1][i] = i != 4;
		Host.RegisterScene("3_1", () =>
		{
			Scenes.MainCamera(false);
			GameObject popup = Scenes.Obj("popup", Vector3.zero);
			popup.AddComponent<TextMesh>();
			popup.AddComponent<StampsCollection1>().spriteR = Scenes.Obj("icon", Vector3.zero, popup).AddComponent<SpriteRenderer>();
			GameObject g = Scenes.Obj("stamp", new Vector3(1, -2, -1));
			g.AddComponent<SpriteRenderer>();
			Scenes.Box(g);
			Stamp stamp = g.AddComponent<Stamp>();
			stamp.stampCollection = Host.MakePrefab(popup);
			stamp.arrayOfSprites = Scenes.Sprites("stamp", 2);
			stamp.type = 1;
			stamp.id = 4;
			Scenes.Button(g, stamp, "onPress", 0, "stamp");
		});
		Host.LoadScene("3_1");
		Host.Step();
		Assert.Equal("stamp1", Find("stamp").GetComponent<SpriteRenderer>().sprite.name);
		Tap("stamp");
		Assert.True(Main.stamps[1][4]);
		Assert.Null(Find("stamp"));
		GameObject shown = Find("popup(Clone)");
		// The popup clone counts the type-1 stamps now held. Completing ten reports allInvas at
		// 100 and stores hasInva.
		Assert.Equal("10/10", shown.GetComponent<TextMesh>().text);
		Assert.Equal("stamp1", shown.GetComponent<StampsCollection1>().spriteR.sprite.name);
		Assert.Equal(100, Host.Achievements["allInvas"]);
		Assert.Equal(1, PlayerPrefs.GetInt("hasInva"));
		Host.Run(4.1f);
		Assert.Null(Find("popup(Clone)"));
		// Main.stamps[1][4] is now true, so after reload the stamp is expected to be gone within
		// two frames.
		Host.LoadScene("3_1");
		Host.Step();
		Host.Step();
		Assert.Null(Find("stamp"));
	}

	[Fact]
	public void AchievementsReachTheServiceRenamedOnAndroidAndTheEndSceneGoesHome()
	{
		Main.unlockAchievement("allDolls");
		Assert.Equal(100, Host.Achievements["allDolls"]);
		// On Android the end scene reports its achievement under ACHIEVEMENT_ID_END_GAME. It loads
		// menu only after a press.
		Host.SetPlatform(RuntimePlatform.Android);
		Scenes.MainCamera(false);
		Scenes.Obj("end", Vector3.zero).AddComponent<ReturnToHome>();
		Host.Step();
		Assert.Equal(100, Host.Achievements["ACHIEVEMENT_ID_END_GAME"]);
		Assert.Equal("", Application.loadedLevelName);
		Host.PointerDown(Vector3.zero);
		Host.Step();
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void ACutscenePlaysOncePerIdInTheLanguageAndTheLoadingHidesAfterItsTime()
	{
		// With hasEnglishVersion set, the Pt/ path is expected to play with En/ in its place.
		Main.platform = RuntimePlatform.Android;
		VideoPlayer video = Scenes.Obj("video", Vector3.zero).AddComponent<VideoPlayer>();
		video.refCarregando = Hidden("carregando", Vector3.zero);
		video.maxTimeToGo = 2;
		video.videoPatch = "Pt/fase01_cena01.mp4";
		video.videoId = 3;
		video.hasEnglishVersion = true;
		Host.Step();
		Assert.Equal("En/fase01_cena01.mp4", Host.LastMovie);
		// Playing shows the loading object and marks video 3 as watched. A maxTimeToGo of 2
		// seconds then hides it.
		Assert.True(video.refCarregando.activeSelf && Main.arrayOfVideosWatched[3]);
		Host.Run(2);
		Assert.False(video.refCarregando.activeSelf);

		// A second player with the same id plays nothing, so LastMovie keeps the first path.
		VideoPlayer again = Scenes.Obj("again", Vector3.zero).AddComponent<VideoPlayer>();
		again.videoPatch = "Pt/other.mp4";
		again.videoId = 3;
		Host.Step();
		Assert.Equal("En/fase01_cena01.mp4", Host.LastMovie);
	}

	[Fact]
	public void LevelStartScriptsSetTheSceneFromMainsFlags()
	{
		// Main keeps these flags across both Level calls, and the same setup action builds both
		// scenes, so only the flags and the scene name differ.
		Main.hasGivenPrisonKey = Main.putEyesOnAnubis = Main.hasOpenedDoor = true;
		System.Action sphinx = () =>
		{
			Scenes.Obj("sphinxDoor", Vector3.zero).AddComponent<DoorSphinx>();
			Scenes.Obj("prisonDoor", Vector3.zero).AddComponent<DoorPrison>();
			Scenes.Obj("oldMan", Vector3.zero).AddComponent<OldMan>();
			RepositionLayer layer = Scenes.Obj("column", new Vector3(0, 0, 2)).AddComponent<RepositionLayer>();
			layer.baseY = -0.5f;
			layer.newZ = -1;
			InitSubtitle init = Scenes.Obj("loadingScreen", Vector3.zero).AddComponent<InitSubtitle>();
			init.enLoading = new Sprite { name = "loadingEn" };
			Scenes.Obj("loading_text", Vector3.zero, init.gameObject).AddComponent<SpriteRenderer>();
			Scenes.Door("portaAberta", tiles[1, 4], "2_4");
		};
		Level("2_3", sphinx);
		Assert.Null(Find("sphinxDoor"));
		Assert.Null(Find("prisonDoor"));
		Assert.NotNull(Find("oldMan"));
		Assert.NotNull(Find("portaAberta"));
		// No Subtitle object is expected, and the loading text is switched to the English sprite.
		Assert.Null(Find("Subtitle"));
		Assert.Equal("loadingEn", Find("loading_text").GetComponent<SpriteRenderer>().sprite.name);
		// The column starts at z 2 but takes newZ -1 with the hero at its start position. Moving
		// the hero to y -1, below baseY -0.5, returns it to z 2.
		Assert.Equal(-1f, Find("column").transform.position.z);
		hero.transform.position = new Vector3(-2, -1, 0);
		Host.Step();
		Assert.Equal(2f, Find("column").transform.position.z);

		Main.hasOpenedSphinxDoor = true;
		Level("2_4", sphinx);
		Assert.NotNull(Find("sphinxDoor"));
		Assert.Null(Find("oldMan"));
	}

	[Fact]
	public void OnA16To9ScreenTheSubtitleMovesUpAndGrows()
	{
		// On a 1920x1080 screen the box is expected to rise from y -4 to about -2.59 and scale by
		// 1.25 on x and y.
		Host.SetScreen(1920, 1080);
		Scenes.MainCamera(false);
		GameObject box = Scenes.Obj("subtitleBox", new Vector3(0, -4, 0));
		box.AddComponent<SubtitleResizer>();
		Host.Step();
		Assert.Equal(-2.59f, box.transform.position.y, 3);
		Assert.Equal(new Vector3(1.25f, 1.25f, 1), box.transform.localScale);
	}

	[Fact]
	public void TheMouthOpensWithTheVoicesLoudnessAndRestsWhenItStops()
	{
		Level("1_1", () =>
		{
			hero.refLipSync.ForceMouthBoneToRest = true;
			hero.refLipSync.Mouth.localEulerAngles = new Vector3(10, 0, 0);
		});
		// One second of a 1 kHz sine at amplitude 0.8 gives a steady, loud voice: 48000 mono
		// samples.
		AudioClip tone = AudioClip.Create("tone", 48000, 1, 48000, false);
		float[] samples = new float[48000];
		for (int i = 0; i < samples.Length; i++) samples[i] = 0.8f * (float)System.Math.Sin(2 * System.Math.PI * 1000 * i / 48000);
		tone.SetData(samples, 0);
		CameraAudio.clip = tone;
		for (int line = 0; line < 2; line++)
		{
			// Each line opens the mouth to the same pose from its rest.
			CameraAudio.Play();
			hero.talkAnimation();
			Host.Step();
			Assert.Equal(10f, hero.refLipSync.Mouth.localEulerAngles.x, 0);
			// A z of 345.5 is -14.5 degrees in Unity's 0 to 360 form. x keeps the 10 set before.
			Assert.Equal(345.5f, hero.refLipSync.Mouth.localEulerAngles.z, 0);
			CameraAudio.Stop();
			Host.Step();
			Assert.Equal(0f, hero.refLipSync.Mouth.localEulerAngles.z);
		}

		// A silent clip leaves the mouth at rest even while it plays.
		CameraAudio.clip = Scenes.Clip("silence", 1);
		CameraAudio.Play();
		hero.talkAnimation();
		Host.Step();
		Assert.Equal(0f, hero.refLipSync.Mouth.localEulerAngles.z);
	}
}
