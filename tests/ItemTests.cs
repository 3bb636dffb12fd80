/*
 * Covers taking objects into the bag, opening the bag, dragging items onto receivers, and the
 * sequences that receivers play. Catchable and Receiver are level setups. Receiver also fills
 * Main.arrayOfItensPlayerHas before the level loads and opens the bag at the end. Drag always
 * presses on the first bag sprite, so the first id in the list is the item that gets dropped. The
 * receiver tests then wait and check Main's flags, the hero's model items and the remaining list.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Picking up, the bag, using an item and the item receivers.</summary>
public class ItemTests : GameTest
{
	/// <summary>
	/// A takeable vase with id 5 and a 0.5-second catch animation, used by both take tests.
	/// </summary>
	void Catchable()
	{
		InteractiveObjects vase = Scenes.Interactive<InteractiveObjects>("vaso", new Vector3(1, 1, 0), tiles[0, 3]);
		vase.canCatch = true;
		vase.idObject = 5;
		vase.catchAnimationStyle = "catch";
		vase.maxTimeAnimation = 0.5f;
	}

	[Fact]
	public void TakingPutsTheObjectInTheBagWhichOpensAndTheObjectIsGoneOnReload()
	{
		Main.hasBag = true;
		Level("1_1", Catchable);
		Use("vaso");
		Assert.Equal(new List<int> { 5 }, Main.arrayOfItensPlayerHas);
		Assert.True(Main.itensCatched[5]);
		Assert.Null(Find("vaso"));
		Assert.True(bag.IsOpen);
		Assert.Equal("itemImage5", bag.arrayOfItensGameObjects[0].GetComponent<SpriteRenderer>().sprite.name);
		// Reloading builds 1_1 again, and two steps let the setup run. The vase staying absent
		// shows that a taken object is not rebuilt.
		Host.LoadScene("1_1");
		Host.Step();
		Host.Step();
		Assert.Null(Find("vaso"));
	}

	[Fact]
	public void WithFiveItemsOrNoBagTheObjectDoesNotFit()
	{
		Main.hasBag = true;
		// Five held items fill the bag, so a sixth object is refused.
		Main.arrayOfItensPlayerHas = new List<int> { 0, 1, 2, 3, 4 };
		Level("1_1", Catchable);
		Use("vaso", seconds: 2);
		Assert.Equal("This doesn't fit in my bag", Subtitle);
		Assert.Equal(hero.cantCatchAudio[1], CameraAudio.clip);
		Assert.False(Main.itensCatched[5]);

		// The second refusal has no bag at all, and it is shown in the text for languageId 0.
		Main.hasBag = false;
		Main.arrayOfItensPlayerHas.Clear();
		Main.languageId = 0;
		Level("1_1", Catchable);
		Use("vaso", seconds: 2);
		Assert.Equal("Isso não cabe na minha bolsa!", Subtitle);
		Assert.Empty(Main.arrayOfItensPlayerHas);
	}

	[Fact]
	public void TheBagIsGivenOpensWithOneSpritePerItemAndNotWhileWalking()
	{
		Level("1_1", () =>
		{
			Bag b = Scenes.Interactive<Bag>("bolsa", new Vector3(0, 1, 0), tiles[0, 2]);
			// The pickup points both bagReference and bagMargin at the scene's bag, which is still
			// inactive at this point.
			b.bagReference = b.bagMargin = bag.gameObject;
		});
		Assert.False(bag.gameObject.activeSelf);
		Use("bolsa");
		// Using the pickup sets hasBag, shows the bag and turns on model item 0 on the hero.
		Assert.True(Main.hasBag && bag.gameObject.activeSelf && hero.modelItens[0].activeSelf);
		Assert.Null(Find("bolsa"));

		// The bag reads the list when it opens. With ids 3 and 7, sprite 1 shows item 7 and slot 2
		// stays hidden.
		Main.arrayOfItensPlayerHas = new List<int> { 3, 7 };
		Tap("bag");
		Assert.True(bag.IsOpen);
		Assert.Equal("itemImage7", bag.arrayOfItensGameObjects[1].GetComponent<SpriteRenderer>().sprite.name);
		Assert.False(bag.arrayOfItensGameObjects[2].activeSelf);
		Tap("bag");
		Assert.False(bag.IsOpen || bag.arrayOfItensGameObjects[0].activeSelf);

		Tap("bag");
		// Walking closes the bag, and a tap on the bag while the hero is moving leaves it closed.
		Scenes.Tap(tiles[2, 4].gameObject);
		Assert.True(hero.isMoving);
		Assert.False(bag.IsOpen);
		Tap("bag");
		Assert.False(bag.IsOpen);
	}

	AnubisReceiver anubis;

	void Receiver(params int[] items)
	{
		Main.hasBag = true;
		Main.arrayOfItensPlayerHas = new List<int>(items);
		Level("2_5", () =>
		{
			GameObject g = Scenes.Obj("anubis", new Vector3(2, 0, 0));
			// The trigger box is 1 by 1 across and 40 deep on z.
			Scenes.Box(g).size = new Vector3(1, 1, 40);
			g.GetComponent<BoxCollider>().isTrigger = true;
			anubis = g.AddComponent<AnubisReceiver>();
			// Both 3 and 8 are accepted here. 3 counts as an eye and 8 is worn as the disguise.
			anubis.idOfItemToReceive = new[] { 3, 8 };
			anubis.refPatch = tiles[1, 3].gameObject;
			anubis.animationToPlay = "give";
			anubis.refAudioSource = g.AddComponent<AudioSource>();
			anubis.audioToPlay = Scenes.Clip("give", 0.3f);
			anubis.audioAnubis = anubis.refAudioSource;
			anubis.rightEye = Scenes.Obj("rightEye", g.transform.position, g);
			anubis.leftEye = Scenes.Obj("leftEye", g.transform.position, g);
			anubis.rightEye.SetActive(false);
			anubis.leftEye.SetActive(false);
		});
		// The bag is opened last so that Drag finds its first sprite visible.
		Tap("bag");
	}

	/// <summary>
	/// Presses on the first bag sprite's screen point, moves to the target, waits 0.1 seconds and
	/// releases, with a step after the press and after the release.
	/// </summary>
	void Drag(Vector3 to)
	{
		Host.PointerDown(Camera.main.WorldToScreenPoint(bag.arrayOfItensGameObjects[0].transform.position));
		Host.Step();
		Host.PointerMove(Camera.main.WorldToScreenPoint(to));
		Host.Run(0.1f);
		Host.PointerUp(Camera.main.WorldToScreenPoint(to));
		Host.Step();
	}

	[Fact]
	public void AnItemDroppedOnItsReceiverIsCarriedThereAndHandedOver()
	{
		Receiver(3);
		Drag(anubis.transform.position);
		Assert.True(Main.isUsingItem);
		Assert.False(bag.IsOpen);
		// After 2 seconds the hero is carrying the item as model item 2. The model is hidden again
		// once the list is empty.
		Host.Run(2);
		Assert.True(hero.modelItens[2].activeSelf);
		Assert.True(RunUntil(() => Main.arrayOfItensPlayerHas.Count == 0));
		Assert.False(hero.modelItens[2].activeSelf);
		Assert.True(anubis.rightEye.activeSelf && !anubis.leftEye.activeSelf);
		// One eye is in place: only the right eye shows, and numberOfEyesInPlace is 1.
		Assert.Equal(1, Main.numberOfEyesInPlace);

		Main.arrayOfItensPlayerHas.Add(3);
		// The second eye is delivered without a drag, and it shows the left eye and sets
		// putEyesOnAnubis.
		anubis.deliverItem(3);
		Assert.True(anubis.leftEye.activeSelf && Main.putEyesOnAnubis);
	}

	[Fact]
	public void AnItemDroppedElsewhereSnapsBack()
	{
		Receiver(3);
		Vector3 start = bag.arrayOfItensGameObjects[0].transform.position;
		Drag(new Vector3(4, -2, 0));
		// The sprite snaps back at once, while touch flag 2 stays off for about half a second.
		Assert.Equal(start, bag.arrayOfItensGameObjects[0].transform.position);
		Assert.False(Main.isUsingItem || Main.canTouchButtonArray[2]);
		Host.Run(0.6f);
		Assert.True(Main.canTouchButtonArray[2]);
		Assert.Equal(new List<int> { 3 }, Main.arrayOfItensPlayerHas);
		Assert.False(hero.isMoving);
	}

	[Fact]
	public void ItemEightIsWornAsTheDisguise()
	{
		// Id 8 comes first, so Drag drops the disguise and id 4 stays in the list.
		Receiver(8, 4);
		Drag(anubis.transform.position);
		Host.Run(2);
		Assert.True(Main.isUsingDisguise);
		Assert.Equal(new List<int> { 4 }, Main.arrayOfItensPlayerHas);
		Assert.True(hero.modelItens[3].activeSelf);
		// While the disguise is worn, the normal model's renderer is off, the hero stops, and no
		// eye is counted.
		Assert.False(hero.playerNormal.GetComponent<Renderer>().enabled);
		Assert.False(hero.isMoving);
		Assert.Equal(0, Main.numberOfEyesInPlace);
	}

	[Fact]
	public void TheAmuletFadesTheLasersInAndOpensThePortal()
	{
		GameObject g = Scenes.Obj("amulet", Vector3.zero);
		AmuletReceiver amulet = g.AddComponent<AmuletReceiver>();
		amulet.lasers = new[] { Scenes.Obj("laser", Vector3.zero, g).AddComponent<ParticleSystem>() };
		amulet.portal = Scenes.Obj("portal", Vector3.zero, g);
		amulet.portal.SetActive(false);
		amulet.aniPortal = g.AddComponent<Animation>();
		amulet.discAnubis = Scenes.Obj("disc", Vector3.zero, g);
		amulet.discAnubis.SetActive(false);
		amulet.audioAnubis = g.AddComponent<AudioSource>();
		amulet.laserMaterial = new Material();
		Host.Step();
		// After the first step, the laser material is fully transparent.
		Assert.Equal(0f, amulet.laserMaterial.color.a);
		Main.arrayOfItensPlayerHas.Add(10);
		amulet.deliverItem(10);
		Assert.True(amulet.lasers[0].isPlaying && amulet.discAnubis.activeSelf);
		Host.Run(0.5f);
		// Half a second into the fade, alpha is between 0.3 and 0.7. The portal opens within
		// another second, and the lasers are switched off.
		Assert.InRange(amulet.laserMaterial.color.a, 0.3f, 0.7f);
		Assert.True(RunUntil(() => amulet.portal.activeSelf, 1));
		Assert.False(amulet.lasers[0].gameObject.activeSelf);
		// The delivery also removes item 10 from the list.
		Assert.Empty(Main.arrayOfItensPlayerHas);
	}

	[Fact]
	public void ThePalmMirrorGameLightsTheFlamesSinksTheBoatAndEndsTheStage()
	{
		PalmReceiver palm = null;
		Host.RegisterScene("2_1", () => { });
		Level("1_5", () =>
		{
			GameObject g = Scenes.Obj("palm", Vector3.zero);
			palm = g.AddComponent<PalmReceiver>();
			palm.refBoatAnimation = Scenes.Obj("boat", Vector3.zero).AddComponent<Animation>();
			// A 4-second "sinking" clip gives the boat animation a length for the stage end to
			// wait on.
			palm.refBoatAnimation.AddClip(new AnimationClip { length = 4 }, "sinking");
			palm.mirror = Scenes.Obj("mirror", new Vector3(0, 2, 0));
			Scenes.Obj("mirrorFace", new Vector3(0, 2, 1), palm.mirror);
			palm.LightSun = Scenes.Obj("sun", Vector3.zero);
			palm.LightMirror = Scenes.Obj("beam", Vector3.zero);
			palm.LightMirror.AddComponent<LineRenderer>();
			palm.masks = Scenes.Obj("masks", Vector3.zero);
			palm.mirrorGameArrows = new[] { Scenes.Obj("arrowUp", Vector3.zero) };
			palm.flame = Scenes.Obj("flame", Vector3.zero);
			palm.explosionAudio = g.AddComponent<AudioSource>();
			palm.refPorta = Scenes.Door("boatDoor", tiles[1, 4], "2_1");
			// Every part of the mirror game starts hidden, so each check shows which step turned
			// it on.
			foreach (GameObject o in new[] { palm.mirror, palm.LightSun, palm.LightMirror, palm.masks, palm.mirrorGameArrows[0], palm.flame }) o.SetActive(false);
		});
		// activateItem shows the mirror and the sun at once. The beam, the arrows and the masks
		// follow by 2.3 seconds, with touch flag 1 off.
		palm.activateItem();
		Assert.True(palm.mirror.activeSelf && palm.LightSun.activeSelf);
		Host.Run(2.3f);
		Assert.True(palm.LightMirror.activeSelf && palm.mirrorGameArrows[0].activeSelf && palm.masks.activeSelf);
		Assert.False(Main.canTouchButtonArray[1]);
		// Scrolls one notch per step, at most 60 times, until the beam's end reaches y 2.1. The
		// range check then shows that one notch moves the end by less than 0.25.
		for (int i = 0; i < 60 && palm.LightMirror.GetComponent<LineRenderer>().GetPosition(1).y < 2.1f; i++)
		{
			Host.Scroll(1);
			Host.Step();
		}
		Assert.InRange(palm.LightMirror.GetComponent<LineRenderer>().GetPosition(1).y, 2.1f, 2.35f);
		Assert.False(palm.flame.activeSelf);
		// The flame lights 0.6 seconds after the beam is aimed, and the arrows hide. By 1.6
		// seconds after that, the boat is sinking, and 2_1 loads within 5 seconds.
		Host.Run(0.6f);
		Assert.True(palm.flame.activeSelf);
		Assert.False(palm.mirrorGameArrows[0].activeSelf);
		Host.Run(1.6f);
		Assert.True(palm.refBoatAnimation.IsPlaying("sinking"));
		Assert.True(RunUntil(() => Application.loadedLevelName == "2_1", 5));
	}
}
