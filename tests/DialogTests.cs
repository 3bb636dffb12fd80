/*
 * Runs conversations from start to finish with the shared GameTest helpers. Each test builds a
 * level through a setup callback, then taps, advances time with Host.Run or Host.Step, and checks
 * the subtitle, the dialog buttons, the Interface object and Main's inventory and touch flags. The
 * first test reuses the state that each earlier choice leaves behind, so its steps must stay in
 * order. Palace and Square build the Cleopatra and girl scenes and store the component or tree in
 * fields that the assertions read.
 */
using UnityEngine;
using Xunit;

/// <summary>Conversations, and the receivers and the announcer that go on with one.</summary>
public class DialogTests : GameTest
{
	/// <summary>
	/// Returns the i-th child of DialogBtns in hierarchy order. The assertions treat index 0 as the
	/// first option, the one tapped as Btn1.
	/// </summary>
	static GameObject Button(int i) { return Find("DialogBtns").transform.GetChild(i).gameObject; }
	/// <summary>
	/// The option text comes from the TextMesh on the TextBtns child. The expected strings show
	/// long options wrapped with a newline, as in "sandy\n desert?".
	/// </summary>
	static string Label(int i) { return Button(i).transform.FindChild("TextBtns").GetComponent<TextMesh>().text; }

	[Fact]
	public void TalkingOpensTheOptionsPlaysTheLinesAndAnswersEachResponse()
	{
		// Set before the level loads, so the later gift goes into a bag the player already owns,
		// and the gift check expects that bag open.
		Main.hasBag = true;
		Level("2_4", () =>
		{
			InteractiveCharacters oldMan = Scenes.Interactive<InteractiveCharacters>("velho", new Vector3(2, 1, 0), tiles[0, 3]);
			// Options maps Btn1 to branch 0, Btn2 to branch 2, Btn3 to branch 3 and Btn4 to -1.
			// Branch 0 continues to branch 1 through its "dialog" type, branch 1 returns to the
			// option list, branch 2 gives item 7 and branch 3 takes item 0.
			oldMan.refDialogTree = Dialog(oldMan.gameObject,
				new[] { Options(new[] { 0, 2, 3, -1 }, "Who are you, old man of the great sandy desert?", "Give me something", "Take it back", "Bye") },
				Line("I am a very old man who has lived in this desert for a hundred long years.", "dialog", 1),
				Line("Nice to meet you.", "options", 0, true),
				Line("Take this amulet.", "giveItem", 7),
				Line("I keep it.", "takeItem", 0));
		});
		Use("velho", "circulo_boca");
		Assert.Equal("Who are you, old man of the great sandy\n desert?", Label(0));
		Assert.True(Button(3).activeSelf);
		// The interface stays hidden for as long as the conversation lasts, and the checks after
		// each branch show it coming back.
		Assert.Null(Find("Interface"));
		Tap("Btn1");
		Assert.Equal("I am a very old man who has lived in this desert for a hundred\n long years.", Subtitle);
		// While a line plays, the options are hidden and touch flag 0 is off.
		Assert.False(Button(0).activeSelf || Main.canTouchButtonArray[0]);
		Host.Run(0.3f);
		// A tap on open ground ends the first line early, and one step later branch 1 has started.
		Scenes.Tap(new Vector3(5, -3, 0));
		Host.Step();
		Assert.Equal("Nice to meet you.", Subtitle);
		Host.Run(1.1f);
		Assert.True(Button(0).activeSelf);
		// Option 0 has already been chosen, so it is drawn at half alpha, while option 1 has not
		// been chosen and stays opaque.
		Assert.Equal(0.5f, Button(0).GetComponent<SpriteRenderer>().color.a);
		Assert.Equal(1f, Button(1).GetComponent<SpriteRenderer>().color.a);

		Tap("Btn2");
		Host.Run(1.3f);
		Assert.Contains(7, Main.arrayOfItensPlayerHas);
		Assert.True(Main.itensCatched[7] && bag.IsOpen);
		Assert.NotNull(Find("Interface"));
		// The gift chosen again gives nothing, and the interface still comes back.
		Use("velho", "circulo_boca");
		Tap("Btn2");
		Host.Run(1.3f);
		// Assert.Single with a value passes only when exactly one entry equals 7, so the second
		// gift added nothing.
		Assert.Single(Main.arrayOfItensPlayerHas, 7);
		Assert.NotNull(Find("Interface"));

		// The new languageId takes effect on the next opening, and in this test data the
		// language's labels carry a "Pt: " prefix.
		Main.languageId = 0;
		Use("velho", "circulo_boca");
		Assert.Equal("Pt: Take it back", Label(2));
		Tap("Btn3");
		Host.Run(1.2f);
		// Branch 3 ends the talk: the options are hidden and both the touch flag and the interface
		// come back.
		Assert.False(Button(0).activeSelf);
		Assert.True(Main.canTouchButtonArray[0]);
		Assert.NotNull(Find("Interface"));

		Use("velho", "circulo_boca");
		// Option -1 plays no branch. It plays the hero's own line with the first clip of
		// deixaPraLaAudio while languageId is 0.
		Tap("Btn4");
		Assert.Equal("Deixa pra lá!", Subtitle);
		Assert.Equal(hero.deixaPraLaAudio[0], CameraAudio.clip);
		Host.Run(0.3f);
		// Unlike the skip in branch 0, a tap during this line leaves the clip playing.
		Scenes.Tap(new Vector3(5, -3, 0));
		Assert.True(CameraAudio.isPlaying);
		Host.Run(0.7f);
		Assert.NotNull(Find("Interface"));
		Assert.True(Main.canTouchButtonArray[0]);
	}

	/// <summary>
	/// Set by Palace inside the level setup, so it always refers to the component of the level that
	/// was loaded last.
	/// </summary>
	Cleopatra cleopatra;

	void Palace()
	{
		GameObject g = Scenes.Obj("cleopatra", new Vector3(2, 1, 0));
		cleopatra = g.AddComponent<Cleopatra>();
		// Through callExternalEvent, this branch calls the method named by methodToCall on
		// scriptToCall, which here is Cleopatra's giveItem.
		DialogBranch prize = Line("Here is your prize", "callExternalEvent", 0);
		prize.scriptToCall = cleopatra;
		prize.methodToCall = "giveItem";
		// Lines(64) creates branches whose subtitles read "line N". Index 63 is replaced by the
		// prize, so each assertion can tell which branch played.
		DialogBranch[] lines = Lines(64);
		lines[63] = prize;
		cleopatra.refCleoDialogTree = Dialog(g, new[] { Options(new[] { 0 }, "Hi") }, lines);
		cleopatra.refInterface = Find("Interface");
		cleopatra.refPerfume = Scenes.Obj("perfume", g.transform.position, g);
		// The deliveries in 3_1 end by going through this door to 4_1.
		cleopatra.doorRef = Scenes.Door("palace", tiles[1, 4], "4_1");
		cleopatra.audioPerfume = g.AddComponent<AudioSource>();
	}

	[Fact]
	public void CleopatraTakesThePerfumeTalksAndGivesTheAmuletAndTheNextStage()
	{
		// 4_1 is registered as an empty scene so that the final door load has a target.
		Host.RegisterScene("4_1", () => { });
		Level("3_1", Palace);
		// The item is added first so that the player holds item 12 when deliverItem runs. In 3_1
		// this starts branch 61.
		Main.arrayOfItensPlayerHas.Add(12);
		cleopatra.deliverItem(12);
		Assert.Equal("line 61", Subtitle);
		Assert.True(cleopatra.refPerfume.activeSelf);
		Assert.Null(Find("Interface"));
		Host.Run(1.1f);
		Assert.Equal("Here is your prize", Subtitle);
		// The perfume is hidden once the prize line begins, and the amulet, item 0, arrives about
		// 1.1 seconds later.
		Assert.False(cleopatra.refPerfume.activeSelf);
		Host.Run(1.1f);
		Assert.Contains(0, Main.arrayOfItensPlayerHas);
		Assert.True(Main.itensCatched[0]);
		Assert.True(RunUntil(() => Application.loadedLevelName == "4_1", 2));

		// In 8_1, activateItem does not start with branch 61. Branch 51 has begun by 1.7 seconds.
		Level("8_1", Palace);
		cleopatra.activateItem();
		Assert.NotEqual("line 61", Subtitle);
		Host.Run(1.7f);
		Assert.Equal("line 51", Subtitle);
	}

	DialogTree girl;

	void Square()
	{
		GameObject g = Scenes.Obj("menina", new Vector3(2, 1, 0));
		// 84 generated branches make index 83 exist for both girl tests.
		girl = Dialog(g, new[] { Options(new[] { 0 }, "Hi") }, Lines(84));
		Menina menina = g.AddComponent<Menina>();
		menina.refAnimation = g.GetComponent<Animation>();
		menina.dollGO = Scenes.Obj("doll", g.transform.position, g);
		menina.ballGO = Scenes.Obj("balls", g.transform.position, g);
		// The announcer's Portuguese and English clips each last 1 second, and it then continues
		// the girl's tree.
		Locutor announcer = Scenes.Obj("locutor", Vector3.zero).AddComponent<Locutor>();
		announcer.audioLoc = Scenes.Clip("locPt", 1);
		announcer.audioLocEn = Scenes.Clip("locEn", 1);
		announcer.refAudioSorce = announcer.gameObject.AddComponent<AudioSource>();
		announcer.refSubtitle = Find("Subtitle");
		announcer.refDialogTree = girl;
	}

	[Fact]
	public void TheGirlGoesOnWithDialogEightyThreeWhenSheGetsHerItem()
	{
		Level("6_7", Square);
		Main.arrayOfItensPlayerHas.Add(2);
		Find("menina").GetComponent<Menina>().deliverItem(2);
		Assert.Equal("line 83", Subtitle);
		Assert.True(girl.isTalking);
	}

	[Fact]
	public void TheAnnouncerSpeaksAndThenDialogEightyThreePlays()
	{
		Level("6_7", Square);
		Find("locutor").GetComponent<Locutor>().playAudio();
		Assert.Equal("Caesar has just arrived!", Subtitle);
		Host.Run(0.5f);
		// Half a second into the 1-second clip, the girl has not started. By 1.1 seconds, branch
		// 83 is playing.
		Assert.False(girl.isTalking);
		Host.Run(0.6f);
		Assert.Equal("line 83", Subtitle);
	}
}
