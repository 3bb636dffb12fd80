/*
 * Builds the objects of the game's scenes from the game's own components and wires their fields as
 * a loaded scene would, and turns world points into taps for the Host. The small helpers Obj, Box,
 * Clip, Sprites and Button are combined by the larger builders, and Level and Menu build whole
 * scenes. Order matters: MainCamera goes first because Hero, Interactive and Door read Camera.main
 * and its PatchFinding. Interface comes before Interactive, which finds the "Subtitle" object by
 * name. Depth along z decides what a tap meets first: the camera sits at z -10, and tiles at z 1
 * lie behind everything else.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds what the game's scenes hold, with the game's real classes, as Unity would load them; the
/// example and the tests use these builders to play Unity's part through the stand-in's Host.
/// </summary>
public static class Scenes
{
	public static GameObject Obj(string name, Vector3 position, GameObject parent = null)
	{
		GameObject g = new GameObject(name);
		// Position is set after parenting, so the given point is the world position, not an offset
		// from the parent.
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.position = position;
		return g;
	}

	public static BoxCollider Box(GameObject g, float width = 1, float height = 1)
	{
		BoxCollider box = g.AddComponent<BoxCollider>();
		// Boxes are 0.1 deep, so along a ray running in +z the distance to each box follows its z,
		// and that decides which box the ray meets first.
		box.size = new Vector3(width, height, 0.1f);
		return box;
	}

	/// <summary>A silent clip of the given seconds at 48 kHz.</summary>
	public static AudioClip Clip(string name, float seconds)
	{
		// 48000 samples per second, truncated: 0.2 s gives 9600 samples and 2 s gives 96000.
		return AudioClip.Create(name, (int)(seconds * 48000), 1, 48000, false);
	}

	/// <summary>
	/// Index 0 is the "Pt" clip and index 1 the "En" one, in the same order as the two-entry
	/// subtitle arrays set in Interactive.
	/// </summary>
	public static AudioClip[] Clips(string name, float seconds) { return new[] { Clip(name + "Pt", seconds), Clip(name + "En", seconds) }; }

	public static Sprite[] Sprites(string name, int count)
	{
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = name + i };
		return sprites;
	}

	public static T With<T>(GameObject g) where T : Component, new() { return g.AddComponent<T>(); }

	/// <summary>
	/// MasterButton matches the hit collider's name against names, and only while slot
	/// idButtonArray of Main.canTouchButtonArray is set. The message goes by SendMessage, so
	/// methodToCall may name a private method such as MainMenu.showSlots.
	/// </summary>
	public static MasterButton Button(GameObject g, MonoBehaviour scriptToCall, string methodToCall, int idButtonArray, params string[] names)
	{
		MasterButton button = g.AddComponent<MasterButton>();
		button.scriptToCall = scriptToCall;
		button.methodToCall = methodToCall;
		button.idButtonArray = idButtonArray;
		button.arrayOfButtonsToCheck = names;
		return button;
	}

	/// <summary>Presses and releases the pointer over a world point, one frame each.</summary>
	public static void Tap(Vector3 world)
	{
		// The press and the release fall in separate frames, so a handler that looks for a press
		// in the current frame sees it once.
		Vector3 screen = Camera.main.WorldToScreenPoint(world);
		Host.PointerDown(screen);
		Host.Step();
		Host.PointerUp(screen);
		Host.Step();
	}

	public static void Tap(GameObject g) { Tap(g.transform.position); }

	public static Camera MainCamera(bool withPatchFinding)
	{
		GameObject g = Obj("Main Camera", new Vector3(0, 0, -10));
		g.tag = "MainCamera";
		g.AddComponent<AudioSource>();
		// Only level scenes get PatchFinding; Hero and Door read it from the main camera, so Level
		// passes true and Menu passes false.
		if (withPatchFinding) g.AddComponent<PatchFinding>();
		return g.AddComponent<Camera>();
	}

	/// <summary>Tile (line, column) stands at x = column - 2, y = 1 - line; listed tiles are blocked.</summary>
	public static Patchs[,] Grid(int lines, int columns, params int[] blockedLineColumn)
	{
		// Example: Grid(3, 5, 1, 2) makes 15 tiles under holders tagged pachHolder_0 to
		// pachHolder_2, and blocks tile (1, 2), which stands at x 0, y 0.
		Patchs[,] tiles = new Patchs[lines, columns];
		for (int line = 0; line < lines; line++)
		{
			GameObject holder = Obj("line" + line, Vector3.zero);
			holder.tag = "pachHolder_" + line;
			for (int column = 0; column < columns; column++)
			{
				// A tile's name is its column number, which PatchFinding finds with FindChild and
				// parses back with int.Parse. At z 1 the tile lies behind every other object, so a
				// ray meets any object standing on it before the tile.
				GameObject tile = Obj(column.ToString(), new Vector3(column - 2, 1 - line, 1), holder);
				Box(tile, 0.9f, 0.9f);
				Patchs patch = tile.AddComponent<Patchs>();
				patch.line = line;
				patch.valueScale = 1;
				tiles[line, column] = patch;
			}
		}
		// Numbers are read in (line, column) pairs; an odd last number is dropped by the i + 1
		// test.
		for (int i = 0; i + 1 < blockedLineColumn.Length; i += 2) tiles[blockedLineColumn[i], blockedLineColumn[i + 1]].value = 1;
		return tiles;
	}

	/// <summary>The hero with its model, its 15 carried item models, its lips, its arrow and its voice lines.</summary>
	public static Player Hero(Patchs origin)
	{
		// gotoPoint searches from patchOrigin while the hero is still, so the hero is placed on
		// this tile; PatchFinding.Start may still move the origin to a door's stored tile.
		Camera.main.GetComponent<PatchFinding>().patchOrigin = origin.gameObject;
		GameObject g = Obj("Player", new Vector3(origin.transform.position.x, origin.transform.position.y, 0));
		Box(g, 0.6f, 0.8f);
		Player player = g.AddComponent<Player>();
		player.playerAnimation = g.AddComponent<Animation>();
		player.refPatchFinding = Camera.main.GetComponent<PatchFinding>();
		player.playerModel = Obj("model", g.transform.position, g);
		player.playerModel.transform.localEulerAngles = new Vector3(0, 90, 0);
		player.playerNormal = Obj("gustavinho:gustavinho_ncl1_1", g.transform.position, player.playerModel);
		player.playerNormal.AddComponent<SpriteRenderer>();
		Obj("Inva:Inva_ncl1_1", g.transform.position, player.playerModel).AddComponent<SpriteRenderer>();
		// Fifteen hidden carried-item models, as many as the fifteen item images the bag gets in
		// Interface.
		player.modelItens = new GameObject[15];
		for (int i = 0; i < 15; i++)
		{
			player.modelItens[i] = Obj("item" + i, g.transform.position, player.playerModel);
			player.modelItens[i].SetActive(false);
		}
		player.refLipSync = g.AddComponent<LipSync>();
		player.refLipSync.Mouth = Obj("mouth", g.transform.position, player.playerModel).transform;
		player.deixaPraLaAudio = Clips("deixaPraLa", 1);
		player.cantCatchAudio = Clips("cantCatch", 1);
		player.doubleSidedMaterial = new Material { name = "doubleSided" };
		// At z -1 the arrow is in front of the hero at z 0, so it comes first among the hits, and
		// ArrowMoviment starts a drag only when the first hit is the arrow. ArrowMoviment reads
		// the Player from its parent, so the arrow must be the hero's child.
		GameObject arrow = Obj("arrow_charfinger", g.transform.position + new Vector3(0, 0.8f, -1), g);
		Box(arrow, 0.4f, 0.4f);
		arrow.AddComponent<ArrowMoviment>();
		return player;
	}

	/// <summary>"Interface" with the loading screen and the bag with five item places, and the subtitle.</summary>
	public static Handbag Interface()
	{
		GameObject ui = Obj("Interface", new Vector3(0, 0, -5));
		Obj("loading", new Vector3(0, 0, -5), ui).SetActive(false);
		GameObject bag = Obj("bag", new Vector3(-5.5f, -4, -5), ui);
		bag.AddComponent<SpriteRenderer>();
		Box(bag);
		Handbag handbag = bag.AddComponent<Handbag>();
		// The bag takes presses on its own collider through slot 0 and sends openBag to the
		// Handbag.
		Button(bag, handbag, "openBag", 0, "bag");
		handbag.bagStripe = Obj("stripe", new Vector3(-3, -4, -5), bag);
		// The stripe's wide box is switched off, so a tap at the bag's place is not taken by the
		// stripe at the same depth.
		Box(handbag.bagStripe, 6, 1).enabled = false;
		handbag.stripeAnimator = handbag.bagStripe.AddComponent<Animator>();
		handbag.sfxOpenBag = Clip("openBag", 0.2f);
		handbag.openedBag = new Sprite { name = "opened" };
		handbag.closedBag = new Sprite { name = "closed" };
		handbag.arrayOfItensImages = Sprites("itemImage", 15);
		handbag.arrayOfItensGameObjects = new GameObject[5];
		// Five item places in a row from x -4.5 to -0.5, at z -6 in front of the bag, hidden until
		// filled.
		for (int i = 0; i < 5; i++)
		{
			GameObject slot = Obj("itemSlot" + i, new Vector3(-4.5f + i, -4, -6), bag);
			slot.AddComponent<SpriteRenderer>();
			Box(slot, 0.8f, 0.8f);
			slot.AddComponent<Item>();
			slot.SetActive(false);
			handbag.arrayOfItensGameObjects[i] = slot;
		}
		// Top-level and named "Subtitle", because Interactive finds it with GameObject.Find.
		GameObject subtitle = Obj("Subtitle", new Vector3(0, 4, -5));
		Obj("text", new Vector3(0, 4, -5), subtitle).AddComponent<TextMesh>();
		return handbag;
	}

	/// <summary>An object with InteractiveMenu: its look, take and talk circles open at its own position.</summary>
	public static T Interactive<T>(string name, Vector3 position, Patchs patch) where T : InteractiveObjects, new()
	{
		GameObject g = Obj(name, position);
		Box(g);
		T script = g.AddComponent<T>();
		script.patchObject = patch.gameObject;
		script.posToLook = g.transform;
		script.subtitle = GameObject.Find("Subtitle");
		script.dialogAudioSource = Camera.main.GetComponent<AudioSource>();
		script.lookSubtitle = new[] { "Olha " + name, "Look at " + name };
		script.lookAudio = Clips("look", 2);
		script.talkSubtitle = new[] { "Fala " + name, "Talk to " + name };
		script.talkAudio = Clips("talk", 2);
		script.takeSubitile = new[] { "Pega " + name, "Take " + name };
		script.takeAudio = Clips("take", 2);
		InteractiveMenu menu = g.AddComponent<InteractiveMenu>();
		// The object's own name is the button checked, so a tap on the object itself reaches the
		// menu.
		menu.arrayOfButtonsToCheck = new[] { name };
		menu.scriptToCall = script;
		menu.posMenu = position + new Vector3(0, 0, -2);
		menu.canLook = menu.canTake = menu.canTalk = true;
		menu.menu = Obj(name + "Menu", menu.posMenu);
		string[] circles = { "circulo_olho", "circulo_mao", "circulo_boca" };
		// The eye, hand and mouth circles go left, middle and right, one unit above posMenu; for
		// "bolsa" at (0, 1, 0) they land at x -1, 0 and 1, y 2, z -2.
		for (int i = 0; i < 3; i++) Box(Obj(circles[i], menu.posMenu + new Vector3(i - 1, 1, 0), menu.menu), 0.8f, 0.8f);
		menu.menu.SetActive(false);
		return script;
	}

	/// <summary>A door tapped through MasterButton; it spawns the hero on tile (1, 0) of the next level.</summary>
	public static Door Door(string name, Patchs patch, string idNextLevel)
	{
		// Half a unit above its tile and one unit nearer the camera: on tile (1, 4) at (2, 0, 1)
		// the door stands at (2, 0.5, 0).
		GameObject g = Obj(name, patch.transform.position + new Vector3(0, 0.5f, -1));
		Box(g, 0.8f, 0.8f);
		Door door = g.AddComponent<Door>();
		door.refPatch = patch.gameObject;
		door.refPatchFinding = Camera.main.GetComponent<PatchFinding>();
		door.idNextLevel = idNextLevel;
		// The spawn point (-2, 0) is where tile (1, 0) stands, the same tile that pachLine and
		// pachRow name.
		door.newPlayerPos = Obj(name + "Spawn", new Vector3(-2, 0, 0)).transform;
		door.stringRotationPlayer = "right";
		door.pachLine = 1;
		door.pachRow = 0;
		// Slot 1 of Main.canTouchButtonArray, the same slot PatchFinding.Update checks before a
		// tap on a tile moves the hero.
		Button(g, door, "gotoDoor", 1, name);
		return door;
	}

	/// <summary>
	/// A level: a 3x5 floor with tile (1, 2) blocked, the hero on tile (1, 0), the interface, the bag
	/// to take and a door to the next level.
	/// </summary>
	public static void Level(string idNextLevel)
	{
		MainCamera(true);
		Patchs[,] tiles = Grid(3, 5, 1, 2);
		Hero(tiles[1, 0]);
		Handbag handbag = Interface();
		Bag bag = Interactive<Bag>("bolsa", new Vector3(0, 1, 0), tiles[0, 2]);
		bag.bagReference = bag.bagMargin = handbag.gameObject;
		// The door's name carries the next level, so it is "door_1_2" in "1_1"; with no next level
		// it is just "door".
		Door(idNextLevel == null ? "door" : "door_" + idNextLevel, tiles[1, 4], idNextLevel);
	}

	/// <summary>"menu": the three buttons, the list of four save slots and the overwrite warning.</summary>
	public static MainMenu Menu()
	{
		MainCamera(false);
		GameObject controler = Obj("MenuControler", Vector3.zero);
		MainMenu menu = controler.AddComponent<MainMenu>();
		// Three buttons at x -4, 0 and 4. One MasterButton lists all three names, so any of them
		// sends showSlots the pressed object, whose name becomes each slot's Origin.
		string[] words = { "new game", "load game", "stage select" };
		for (int i = 0; i < 3; i++) Box(Obj(words[i], new Vector3(-4 + 4 * i, 3, 0)), 3, 1);
		Button(controler, menu, "showSlots", 0, words);
		menu.slotList = Obj("slots", Vector3.zero);
		for (int i = 0; i < 4; i++)
		{
			// Named slot0 to slot3 in child order. showSlots gives each slot its child index as
			// Id, so "slot1" is save 1 and reads levelName1.
			GameObject g = Obj("slot" + i, new Vector3(-4.5f + 3 * i, -1, -1), menu.slotList);
			Box(g, 2.5f, 2);
			SaveSlot slot = g.AddComponent<SaveSlot>();
			slot.arrayOfSprites = Sprites("level", 28);
			slot.textId = Obj("id", g.transform.position, g).AddComponent<TextMesh>();
			slot.textId.gameObject.AddComponent<Renderer>();
			slot.textTitle = Obj("title", g.transform.position, g).AddComponent<TextMesh>();
			slot.textTitle.gameObject.AddComponent<Renderer>();
			slot.imageRenderer = g.AddComponent<SpriteRenderer>();
			Button(g, slot, "onPress", 0, g.name);
		}
		menu.slotList.SetActive(false);
		menu.warning = Obj("warning", new Vector3(0, 0, -3));
		Box(Obj("yes", new Vector3(-1, -2, -3), menu.warning));
		Box(Obj("no", new Vector3(1, -2, -3), menu.warning));
		// Two MasterButtons on the warning, both on slot 0: "yes" calls callNewGame and "no" calls
		// hideWarning.
		Button(menu.warning, menu, "callNewGame", 0, "yes");
		Button(menu.warning, menu, "hideWarning", 0, "no");
		menu.warning.SetActive(false);
		return menu;
	}
}
