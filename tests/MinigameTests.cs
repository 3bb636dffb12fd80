/*
 * Plays four minigames with pointer and tap input: memory, password, marbles and the hippo
 * crossing. Each scene helper builds the game object inactive with its prefabs and sprites, then
 * starts it through its character. Tests read private arrays with Field, such as the cards,
 * errors, password, history, put and grab fields. Pairs, Pick, Guess and Marble turn that state
 * into moves, so a test can play a known right or wrong move whatever the shuffle. The waits
 * follow the games' timers, such as the card preview and the three-second rebuild.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The minigames: memory, password, marbles and the hippo crossing.</summary>
public class MinigameTests : GameTest
{
	MemoryGame memory;

	void MemoryScene()
	{
		Level("1_4", () =>
		{
			GameObject seller = Scenes.Interactive<InteractiveObjects>("vendedor", new Vector3(2, 1, 0), tiles[0, 3]).gameObject;
			Dialog(seller, new[] { Options(new[] { 0 }, "Play") }, Line("You won the game!", "giveItem", 6));
			Salesman salesman = seller.AddComponent<Salesman>();
			GameObject g = Scenes.Obj("memoryGame", Vector3.zero);
			g.AddComponent<AudioSource>();
			memory = g.AddComponent<MemoryGame>();
			salesman.memoryGame = memory;
			memory.refSalesman = salesman;
			memory.Slots = new Transform[16];
			// A 4 by 4 grid with 1.5 spacing that starts at (-3, 3). Slot i sits at column i % 4
			// and row i / 4, so slot 5 is at (-1.5, 1.5).
			for (int i = 0; i < 16; i++) memory.Slots[i] = Scenes.Obj("slot" + i, new Vector3(-3 + i % 4 * 1.5f, 3 - i / 4 * 1.5f, -3), g).transform;
			memory.ErrorSlots = new Transform[5];
			// Five error slots, running from y 3 down to y -1.
			for (int i = 0; i < 5; i++) memory.ErrorSlots[i] = Scenes.Obj("errorSlot" + i, new Vector3(4, 3 - i, -3), g).transform;
			memory.errorOn = new Sprite { name = "on" };
			memory.errorOff = new Sprite { name = "off" };
			memory.cardButtons = Scenes.Button(g, memory, "CardButton", 3, new string[16]);
			GameObject card = Scenes.Obj("card", Vector3.zero);
			Scenes.Box(card, 1.2f, 1.2f);
			MemoryGameCard3D card3D = card.AddComponent<MemoryGameCard3D>();
			card3D.ObjectWithMaterial = Scenes.Obj("face", Vector3.zero, card);
			card3D.ObjectWithMaterial.AddComponent<SpriteRenderer>();
			card3D.ObjectWithAnimation = Scenes.Obj("flip", Vector3.zero, card);
			// The preview check looks for the 0.5-second "faceup" clip on the flip child.
			card3D.ObjectWithAnimation.AddComponent<Animation>().AddClip(new AnimationClip { length = 0.5f }, "faceup");
			memory.CardPrefab = Host.MakePrefab(card);
			GameObject error = Scenes.Obj("error", Vector3.zero);
			error.AddComponent<SpriteRenderer>();
			memory.ErrorPrefab = Host.MakePrefab(error);
			memory.Card3DTextures = new Texture2D[8];
			// Eight textures for sixteen cards, so each texture marks one pair.
			for (int i = 0; i < 8; i++) memory.Card3DTextures[i] = new Texture2D(1, 1) { name = "picture" + i };
			// Dialog 0 is the prize line, which gives item 6.
			salesman.idOfDialogAfterWin = 0;
			g.SetActive(false);
		});
		Find("vendedor").GetComponent<Salesman>().InitMemoryGame();
		Host.Step();
	}

	/// <summary>
	/// Groups the live cards by the texture on their face child, giving one array per picture. The
	/// first test checks for eight groups of two before relying on them.
	/// </summary>
	List<GameObject[]> Pairs()
	{
		return Field<MemoryGameCard[]>(memory, "cards").Select(c => c.Card.gameObject)
			.GroupBy(c => c.transform.FindChild("face").GetComponent<Renderer>().material.mainTexture)
			.Select(g => g.ToArray()).ToList();
	}

	/// <summary>
	/// Taps both cards, then waits 1.1 seconds for the match or miss to resolve.
	/// </summary>
	void Pick(GameObject a, GameObject b)
	{
		Scenes.Tap(a);
		Scenes.Tap(b);
		Host.Run(1.1f);
	}

	[Fact]
	public void PairsStayUpAMissLightsAnErrorAndTheLastPairWinsTheSalesmansPrize()
	{
		MemoryScene();
		Host.Run(1.2f);
		MemoryGameCard[] cards = Field<MemoryGameCard[]>(memory, "cards");
		Assert.True(cards[0].Card.ObjectWithAnimation.GetComponent<Animation>().IsPlaying("faceup"));
		Assert.All(cards, c => Assert.Equal(MemoryGameCardState.PREVIEW, c.State));
		Host.Run(5.9f);
		// The cards preview face up until 7.1 seconds (1.2 + 5.9), then turn face down.
		Assert.All(cards, c => Assert.Equal(MemoryGameCardState.FACE_DOWN, c.State));

		List<GameObject[]> pairs = Pairs();
		Assert.Equal(8, pairs.Count);
		Assert.All(pairs, p => Assert.Equal(2, p.Length));
		Pick(pairs[0][0], pairs[1][0]);
		// Two misses light errors 0 and 1. A card's name is its index in cards, which the
		// int.Parse lookup relies on.
		Pick(pairs[0][0], pairs[1][0]);
		GameObject[] errors = Field<GameObject[]>(memory, "errors");
		Assert.Equal("on", errors[1].GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(MemoryGameCardState.FACE_DOWN, cards[int.Parse(pairs[0][0].name)].State);

		// A pair gives back one error, not all of them.
		Pick(pairs[0][0], pairs[0][1]);
		Assert.Equal(MemoryGameCardState.FACE_UP, cards[int.Parse(pairs[0][0].name)].State);
		Assert.Equal(new[] { "on", "off" }, errors.Take(2).Select(e => e.GetComponent<SpriteRenderer>().sprite.name));
		// Matching the other seven pairs wins. The game object is destroyed, the salesman speaks,
		// and item 6 arrives 1.1 seconds later.
		for (int i = 1; i < 8; i++) Pick(pairs[i][0], pairs[i][1]);
		Assert.Null(Find("memoryGame"));
		Assert.Equal("You won the game!", Subtitle);
		Host.Run(1.1f);
		Assert.Contains(6, Main.arrayOfItensPlayerHas);
	}

	[Fact]
	public void FiveMissesRebuildTheBoardAfterThreeSeconds()
	{
		MemoryScene();
		Host.Run(7.1f);
		List<GameObject[]> pairs = Pairs();
		// Each miss pairs a card with a card from the next pair, so five picks light all five
		// errors.
		for (int i = 0; i < 5; i++) Pick(pairs[i][0], pairs[i + 1][0]);
		MemoryGameCard[] cards = Field<MemoryGameCard[]>(memory, "cards");
		Assert.All(Field<GameObject[]>(memory, "errors"), e => Assert.Equal("on", e.GetComponent<SpriteRenderer>().sprite.name));
		Host.Run(3);
		Assert.NotSame(cards, Field<MemoryGameCard[]>(memory, "cards"));
		// The rebuild swaps in a new cards array and destroys the old card objects, which Unity's
		// == null reports.
		Assert.True(cards[0].Card == null);
		Assert.All(Field<GameObject[]>(memory, "errors"), e => Assert.Equal("off", e.GetComponent<SpriteRenderer>().sprite.name));
	}

	PasswordGame password;
	Transform[] grabSlots, putSlots;

	/// <summary>The sphinx's first line opens the password game; the line after a win ends the conversation.</summary>
	void PasswordScene()
	{
		Level("5_1", PasswordGameObjects);
		// The only option's branch calls InitPasswordGame.
		Use("sphinx", "circulo_boca");
		Tap("Btn1");
		Host.Run(1.2f);
	}

	void PasswordGameObjects()
	{
		Camera.main.transform.position = new Vector3(0, 0, -8.5f);
		GameObject door = Scenes.Obj("sphinxDoor", Vector3.zero);
		door.AddComponent<DoorSphinx>();
		InteractiveCharacters talker = Scenes.Interactive<InteractiveCharacters>("sphinx", new Vector3(2, 1, 0), tiles[0, 3]);
		DialogBranch guess = Line("Guess my password.", "callExternalEvent", 0);
		talker.refDialogTree = Dialog(talker.gameObject, new[] { Options(new[] { 0 }, "Let me guess") }, guess, Line("You may pass.", "takeItem", 0));
		Password sphinx = talker.gameObject.AddComponent<Password>();
		guess.scriptToCall = sphinx;
		guess.methodToCall = "InitPasswordGame";
		// Branch 1 is the line played after a win, and its takeItem type ends the talk.
		sphinx.idOfDialogAfterWin = 1;
		sphinx.sphinxDoor = door;
		GameObject g = Scenes.Obj("passwordGame", Vector3.zero);
		sphinx.passwordGame = g;
		password = g.AddComponent<PasswordGame>();
		password.refPassword = sphinx;
		// Ten grab slots from x -4.5 to 4.5. Key n starts in slot n - 1.
		grabSlots = Enumerable.Range(0, 10).Select(i => Scenes.Obj("grab" + i, new Vector3(-4.5f + i, -3, -1), g).transform).ToArray();
		// Four put slots named "0_pwd" to "3_pwd", each with a 0.8 box to drop onto.
		putSlots = Enumerable.Range(0, 4).Select(i => Scenes.Box(Scenes.Obj(i + "_pwd", new Vector3(-1.5f + i, 0, -1), g), 0.8f, 0.8f).transform).ToArray();
		password.Slots_Grab = grabSlots;
		password.Slots_Put = putSlots;
		// Twelve history slots hold three guesses of four keys, in rows of four.
		password.Slots_History = Enumerable.Range(0, 12).Select(i => Scenes.Obj("history" + i, new Vector3(-1.5f + i % 4, 1 + i / 4, -1), g).transform).ToArray();
		GameObject key = Scenes.Obj("key", new Vector3(0, 0, -1));
		key.AddComponent<SpriteRenderer>();
		Scenes.Box(key, 0.25f, 0.25f);
		password.Prefab_Key = Host.MakePrefab(key);
		GameObject mark = Scenes.Obj("mark", Vector3.zero);
		mark.AddComponent<SpriteRenderer>();
		password.Prefab_Error = Host.MakePrefab(mark);
		password.SFX_source = g.AddComponent<AudioSource>();
		password.keySprite = Scenes.Sprites("key", 11);
		password.errorSprite = Scenes.Sprites("mark", 3);
		password.btField_pwd = Scenes.Button(g, password, "PutButton", 3, new string[4]);
		password.btField_grab = Scenes.Button(g, password, "GrabButton", 3, new string[10]);
		g.SetActive(false);
	}

	/// <summary>
	/// Drags each key from grab slot key - 1 to put slot i, with a step after every pointer event.
	/// Keys are ids from 1 to 10, and exactly four are read.
	/// </summary>
	void Guess(params int[] keys)
	{
		for (int i = 0; i < 4; i++)
		{
			Host.PointerDown(Camera.main.WorldToScreenPoint(grabSlots[keys[i] - 1].position));
			Host.Step();
			Host.PointerMove(Camera.main.WorldToScreenPoint(putSlots[i].position));
			Host.Step();
			Host.PointerUp(Camera.main.WorldToScreenPoint(putSlots[i].position));
			Host.Step();
		}
	}

	[Fact]
	public void AWrongGuessIsMarkedAndMovedToTheHistoryAndTheRightOneOpensTheSphinxDoor()
	{
		PasswordScene();
		int[] secret = Field<int[]>(password, "password");
		Assert.Equal(4, secret.Distinct().Count());
		Assert.All(secret, n => Assert.InRange(n, 1, 10));
		Assert.False(Find("sphinxDoor") != null);
		// The lowest id not in the secret. Guessing it makes exactly one key wrong.
		int absent = Enumerable.Range(1, 10).First(n => !secret.Contains(n));

		Guess(absent, secret[0], secret[2], secret[3]);
		Host.Run(2.1f);
		PasswordGameKey[] history = Field<PasswordGameKey[]>(password, "historyField");
		Assert.Equal(new[] { absent, secret[0], secret[2], secret[3] }, history.Take(4).Select(k => k.ID));
		// Each key is marked against the secret. absent is WRONG, secret[0] in slot 1 is the right
		// key in the wrong place, and secret[2] and secret[3] are in their own slots.
		Assert.Equal(new[] { PasswordGameErrorState.WRONG, PasswordGameErrorState.RIGHT_ITEM_WRONG_POS, PasswordGameErrorState.RIGHT_ITEM_RIGHT_POS, PasswordGameErrorState.RIGHT_ITEM_RIGHT_POS }, history.Take(4).Select(k => k.ErrorState));
		// Once the guess moves to the history, the put field is empty again, with id 0 in every
		// slot.
		Assert.All(Field<PasswordGameKey[]>(password, "pwdField"), k => Assert.Equal(0, k.ID));

		// Touch flag 1 stays off while the game is open.
		Assert.False(Main.canTouchButtonArray[1]);
		Guess(secret);
		Assert.True(Main.hasOpenedSphinxDoor);
		Assert.NotNull(Find("sphinxDoor"));
		// After 7.1 seconds the game object is gone and the after-win line has ended the
		// conversation.
		Host.Run(7.1f);
		Assert.Null(Find("passwordGame"));
		// The sphinx's last line ends the conversation: the buttons, the interface and walking come back.
		Assert.True(Main.canTouchButtonArray[0] && Main.canTouchButtonArray[1] && Main.canTouchButtonArray[2]);
		Assert.NotNull(Find("Interface"));
		Scenes.Tap(tiles[2, 0].gameObject);
		Assert.True(hero.isMoving);
	}

	[Fact]
	public void AFullHistoryStartsANewMatch()
	{
		PasswordScene();
		int[] secret = Field<int[]>(password, "password");
		for (int i = 0; i < 4; i++)
		{
			// Guesses with the first two keys swapped, each followed by a 2.1-second wait. Index 8
			// starts the third row, and one more wait clears the history, changes the password and
			// refills the grab field.
			Guess(secret[1], secret[0], secret[2], secret[3]);
			Host.Run(2.1f);
		}
		PasswordGameKey[] history = Field<PasswordGameKey[]>(password, "historyField");
		Assert.Equal(secret[1], history[8].ID);
		Host.Run(2.1f);
		Assert.All(history, k => Assert.Equal(0, k.ID));
		Assert.NotEqual(secret, Field<int[]>(password, "password"));
		Assert.All(Field<PasswordGameKey[]>(password, "grabField"), k => Assert.NotEqual(0, k.ID));
	}

	BolaGudeGame game;
	Menina girl;

	/// <summary>
	/// Builds the marble game under gudeGame with its own camera, tagged MainCamera, at x 100. The
	/// board is a trigger sphere of radius 3 centred at (100, 0, 17.8), and there are prefabs for
	/// plain, player and enemy marbles. InitBallGame starts the game, and the level camera is
	/// switched off afterwards.
	/// </summary>
	void MarbleScene()
	{
		Level("1_3", () =>
		{
			GameObject g = Scenes.Obj("menina", new Vector3(2, 1, 0));
			Dialog(g, new[] { Options(new[] { 0 }, "Play") }, Line("Let's play", "callExternalEvent", 0));
			girl = g.AddComponent<Menina>();
			girl.refAnimation = g.GetComponent<Animation>();
			girl.refMainCamera = Camera.main.gameObject;
			girl.dollGO = Scenes.Obj("doll", g.transform.position, g);
			girl.ballGO = Scenes.Obj("balls", g.transform.position, g);
			girl.gudeGame = Scenes.Obj("gudeGame", Vector3.zero);
			game = girl.gudeGame.AddComponent<BolaGudeGame>();
			game.refMeninaScript = girl;
			GameObject camera = Scenes.Obj("gudeCamera", new Vector3(100, 0, 0), girl.gudeGame);
			camera.tag = "MainCamera";
			game.refCamera = camera.AddComponent<Camera>();
			game.areaTable = Scenes.Obj("areaTabuleiro", new Vector3(100, 0, 17.8f), girl.gudeGame);
			SphereCollider board = game.areaTable.AddComponent<SphereCollider>();
			board.radius = 3;
			board.isTrigger = true;
			game.areaToCreateBalls = Scenes.Obj("areaBalls", new Vector3(99, -1, 17.8f), girl.gudeGame);
			Scenes.Box(game.areaToCreateBalls, 2, 2);
			game.prefabBall = Marble<Balls>("ball");
			game.prefabBallPlayer = Marble<BolaGude>("ballPlayer");
			game.prefabBallPlayer.GetComponent<BolaGude>().arrow = Scenes.Obj("arrow", Vector3.zero, game.prefabBallPlayer);
			game.prefabBallPlayer.GetComponent<BolaGude>().arrow.AddComponent<Renderer>();
			game.prefabBallEnemy = Marble<BallEnemy>("ballEnemy");
			Scenes.Obj("arrow_charfinger", Vector3.zero, game.prefabBallEnemy);
			game.scorePlayerText = Scenes.Obj("scorePlayer", Vector3.zero, girl.gudeGame);
			game.scoreEnemyText = Scenes.Obj("scoreEnemy", Vector3.zero, girl.gudeGame);
			game.textTurn = Scenes.Obj("textTurn", Vector3.zero, girl.gudeGame);
			foreach (GameObject text in new[] { game.scorePlayerText, game.scoreEnemyText, game.textTurn }) text.AddComponent<TextMesh>();
			game.markerOfScore = Scenes.Obj("marker", Vector3.zero, girl.gudeGame);
			game.positionTurnPlayer = Scenes.Obj("turnPlayer", new Vector3(98, 4, 17), girl.gudeGame).transform;
			game.positionTurnEnemy = Scenes.Obj("turnEnemy", new Vector3(102, 4, 17), girl.gudeGame).transform;
			game.hand = Scenes.Obj("hand", new Vector3(104, 3, 17), girl.gudeGame);
			Scenes.Obj("positionToCreateBall", new Vector3(104, 3, 17.8f), game.hand);
			game.audioSource = girl.gudeGame.AddComponent<AudioSource>();
			girl.gudeGame.SetActive(false);
		});
		girl.InitBallGame();
		girl.refMainCamera.SetActive(false);
		Host.Step();
	}

	[Fact]
	public void TheGirlsHandPlaysFirstThenAMarbleLeavingTheBoardScoresAndTheWinGivesTheDoll()
	{
		MarbleScene();
		// Nine marbles are on the board at the start. The girl moves first: within 10 seconds her
		// marble is rolling, and within 6 more the turn passes to the player, with touch flag 1
		// on.
		Assert.Equal(9, game.listOfBallsInGame.Count);
		Assert.Equal("Girl's turn", game.textTurn.GetComponent<TextMesh>().text);
		Assert.True(RunUntil(() => game.hasBallInMotion && !game.playerTurn, 10));
		Assert.True(RunUntil(() => game.playerTurn, 6));
		Assert.True(Main.canTouchButtonArray[1]);

		// The point (100, 2.4, 17.8) is 2.4 from the board centre, inside the radius of 3.
		// Pressing there creates the player's marble, and dragging 80 pixels up and releasing
		// launches it.
		Vector3 place = game.refCamera.WorldToScreenPoint(new Vector3(100, 2.4f, 17.8f));
		Host.PointerDown(place);
		Host.Step();
		Assert.NotNull(Find("ballPlayer(Clone)"));
		Host.PointerMove(place + new Vector3(0, 80, 0));
		Host.Step();
		Host.PointerUp(place + new Vector3(0, 80, 0));
		Host.Step();
		Assert.True(game.hasBallInMotion);
		// A second release does not push the launched marble again.
		Rigidbody shooter = Find("ballPlayer(Clone)").GetComponent<Rigidbody>();
		float launched = shooter.velocity.magnitude;
		Host.PointerDown(place);
		Host.Step();
		Host.PointerUp(place);
		Host.Step();
		// The check is at most, not equal, because drag 2 slows the marble between steps.
		Assert.True(shooter.velocity.magnitude <= launched);

		// The score starts at 4. A marble moved to x 110 is 10 from the centre, outside the board,
		// so the score becomes 5, and the player's win closes the game, brings back the main
		// camera and gives item 1 after 2 seconds.
		int before = game.scorePlayer = 4;
		game.listOfBallsInGame[0].transform.position = new Vector3(110, 0, 17.8f);
		Host.Step();
		Assert.Equal(before + 1, game.scorePlayer);
		Assert.True(RunUntil(() => Find("gudeGame") == null, 6));
		Assert.True(Find("Main Camera").activeSelf);
		Host.Run(2);
		Assert.Contains(1, Main.arrayOfItensPlayerHas);
		Assert.True(Main.itensCatched[1]);
	}

	[Fact]
	public void TheGirlReachingFivePointsRestartsTheMatchWithNineNewMarbles()
	{
		MarbleScene();
		List<GameObject> before = new List<GameObject>(game.listOfBallsInGame);
		// The girl starts at 5, so her next shot ends the match and the board is rebuilt with nine
		// new marbles, while the old ones are destroyed.
		game.scoreEnemy = 5;
		Assert.True(RunUntil(() => game.hasBallInMotion));
		Assert.True(RunUntil(() => !game.hasBallInMotion, 6));
		Host.Step();
		Assert.Equal(9, game.listOfBallsInGame.Count);
		Assert.All(before, ball => Assert.True(ball == null));
	}

	/// <summary>
	/// Builds a marble prefab with a sphere collider of radius 0.15, a rigidbody with drag 2, and
	/// component T.
	/// </summary>
	static GameObject Marble<T>(string name) where T : Component, new()
	{
		GameObject g = Scenes.Obj(name, Vector3.zero);
		g.AddComponent<SphereCollider>().radius = 0.15f;
		g.AddComponent<Rigidbody>().drag = 2;
		g.AddComponent<T>();
		return Host.MakePrefab(g);
	}

	/// <summary>Hippos 1, 2 (unsafe) and 11: going, 1 follows the start and 2 and 11 follow 1; returning, 11 follows the start and 1 and 2 follow 11.</summary>
	miniGameHippo River(string levelName, string nextLevel)
	{
		miniGameHippo river = null;
		Host.RegisterScene(nextLevel, () => { });
		Level(levelName, () =>
		{
			GameObject g = Scenes.Obj("river", Vector3.zero);
			river = g.AddComponent<miniGameHippo>();
			river.refAudioSource = Camera.main.GetComponent<AudioSource>();
			river.sfxStepOnHippo = Scenes.Clip("step", 0.3f);
			river.sfxHippoAttack = Scenes.Clip("attack", 0.5f);
			river.initialPosition = Scenes.Obj("posHippo0", new Vector3(-4, -3, 0)).transform;
			river.refDoor = Scenes.Door("toSphinx", tiles[1, 4], nextLevel);
			int[] ids = { 1, 2, 11 };
			for (int i = 0; i < 3; i++)
			{
				// Hippo i of ids 1, 2 and 11 sits at x -3 + 2i on y -3.
				GameObject h = Scenes.Obj("hippo" + ids[i], new Vector3(-3 + 2 * i, -3, 0), g);
				Scenes.Box(h);
				Hippo hippo = h.AddComponent<Hippo>();
				hippo.hippoId = ids[i];
				hippo.idsOfHipposWayGoing = new[] { i == 0 ? 0 : 1 };
				hippo.idsOfHipposWayReturning = new[] { i == 2 ? 0 : 11 };
				// Each stand point is 0.5 above its hippo, so standing on hippo 1 puts the hero at
				// (-3, -2.5, 0).
				hippo.posOfThisHippo = Scenes.Obj("posHippo" + ids[i], h.transform.position + new Vector3(0, 0.5f, 0), h).transform;
				hippo.hippoAnimation = h.AddComponent<Animation>();
				hippo.hippoAnimation.AddClip(new AnimationClip { length = 1.46f }, "attack");
				hippo.canStepOnHippo = ids[i] != 2;
				// Each hippo's button sends "pressedHippo" with the hippo's name.
				Scenes.Button(h, hippo, "pressedHippo", 0, h.name);
			}
		});
		return river;
	}

	[Fact]
	public void HipposAreWalkedOntoNextToTheCurrentOneAnUnsafeOneSendsTheHeroBackAndHippoElevenEndsTheStage()
	{
		miniGameHippo river = River("2_2go", "2_3");
		Assert.True(river.isGoing);
		// The going scene puts the hero on the start point. Hippo 11 does not list the start, so
		// tapping it does nothing.
		Assert.Equal(new Vector3(-4, -3, 0), hero.transform.position);
		Tap("hippo11");
		Assert.False(river.isWalking);

		Tap("hippo1");
		Assert.True(RunUntil(() => !river.isWalking));
		Assert.Equal(1, river.currentHippoId);
		Assert.Equal(new Vector3(-3, -2.5f, 0), hero.transform.position);

		Tap("hippo2");
		Assert.True(RunUntil(() => !river.isWalking));
		Host.Run(0.3f);
		// Hippo 2 lists hippo 1, so the hero walks onto it. About 0.3 seconds after arriving,
		// hippo 2 attacks with the attack clip and the hero walks back to hippo 1's stand point.
		Assert.True(river.isWalking);
		Assert.True(Find("hippo2").GetComponent<Animation>().IsPlaying("attack"));
		Assert.Equal(river.sfxHippoAttack, CameraAudio.clip);
		Assert.True(RunUntil(() => !river.isWalking));
		Assert.Equal(new Vector3(-3, -2.5f, 0), hero.transform.position);
		Assert.Equal(1, river.currentHippoId);

		Tap("hippo11");
		// Hippo 11 lists hippo 1, and stepping onto it loads 2_3.
		Assert.True(RunUntil(() => Application.loadedLevelName == "2_3"));
	}

	[Fact]
	public void OnTheWayBackTheReturningNeighboursCountAndHippoOneEndsTheStage()
	{
		miniGameHippo river = River("2_2back", "2_1");
		// In the level named 2_2back, isGoing is false, so the returning lists apply. Hippo 1
		// cannot follow the start, hippo 11 can, and hippo 1 reached from 11 loads 2_1.
		Assert.False(river.isGoing);
		Tap("hippo1");
		Assert.False(river.isWalking);
		Tap("hippo11");
		Assert.True(RunUntil(() => !river.isWalking));
		Assert.Equal(11, river.currentHippoId);
		Tap("hippo1");
		Assert.True(RunUntil(() => Application.loadedLevelName == "2_1"));
	}
}
