// The start: plays Unity's part through the stand-in's Host. It registers the scenes "menu", "1_1"
// and "1_2", starts "menu" and plays a new game, a walk, the bag, a door and a load game.
using System;
using UnityEngine;

Host.LogToConsole = false;
PlayerPrefs.DeleteAll();
PlayerPrefs.Save();
RegisterScenes();
Menu("new game", "slot1");
Console.WriteLine("new game in slot 1: level " + Application.loadedLevelName + ", Main.idSave " + Main.idSave);

Player hero = GameObject.Find("Player").GetComponent<Player>();
Scenes.Tap(TileAt(1, 3));
string passed = string.Empty;
for (int frame = 0; frame < 150 && (hero.isMoving || passed == string.Empty); frame++)
{
	Host.Step();
	string tile = hero.nextPatch == null ? string.Empty : hero.nextPatch.line + "," + hero.nextPatch.name;
	if (hero.isMoving && !passed.EndsWith(tile)) passed += (passed == string.Empty ? "" : " -> ") + tile;
}
Console.WriteLine("tap on tile 1,3: the hero passed " + passed + " round the blocked tile 1,2 and stands at " + hero.transform.position);

Scenes.Tap(GameObject.Find("bolsa"));
Scenes.Tap(GameObject.Find("circulo_mao"));
Host.Run(4);
Console.WriteLine("take the bag: Main.hasBag " + Main.hasBag + ", the bag shown " + GameObject.Find("Interface").transform.FindChild("bag").gameObject.activeSelf);

Scenes.Tap(GameObject.Find("door_1_2"));
Host.Run(5);
Console.WriteLine("tap the door: level " + Application.loadedLevelName + ", saved levelName1 = " + PlayerPrefs.GetString("levelName1"));

// A new run: everything is dropped and the saved file is read back.
Host.Reset();
Main.resetMain();
RegisterScenes();
Menu("load game", "slot1");
Console.WriteLine("load game on slot 1: level " + Application.loadedLevelName + ", the hero at " + GameObject.Find("Player").transform.position + ", Main.hasBag " + Main.hasBag);

static void RegisterScenes()
{
	Host.RegisterScene("menu", () => Scenes.Menu());
	Host.RegisterScene("1_1", () => Scenes.Level("1_2"));
	Host.RegisterScene("1_2", () => Scenes.Level("1_1"));
}

// "menu": a tap on one of its buttons, then on a save slot.
static void Menu(string button, string slot)
{
	Host.LoadScene("menu");
	Host.Step();
	Scenes.Tap(GameObject.Find(button));
	Scenes.Tap(GameObject.Find(slot));
	Host.Run(1);
}

static GameObject TileAt(int line, int column)
{
	return GameObject.FindGameObjectWithTag("pachHolder_" + line).transform.FindChild(column.ToString()).gameObject;
}
