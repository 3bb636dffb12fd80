using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from a clean host, clean saved prefs and the game's statics as a fresh start
/// leaves them.
/// </summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Host.LogToConsole = false;
		Host.PrefsPath = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
		File.Delete(Host.PrefsPath);
		Host.Reset();
		Random.InitState(7);
		Main.resetMain();
		Main.idSave = 0;
		Main.languageId = 1;
		Main.platform = RuntimePlatform.WindowsPlayer;
		Main.canTouchButtonArray = new bool[] { true, true, true, true };
		Main.lineOriginPlayer = Main.rowOriginPlayer = -1;
		Main.playerScale = 0;
		Main.rotationPlayerDirection = null;
		Main.actualLevel = "1_1";
		Main.isUsingItem = Main.canPassGuards = false;
		Main.stamps = new bool[][] { new bool[10], new bool[10] };
	}

	protected Patchs[,] tiles;
	protected Player hero;
	protected Handbag bag;

	/// <summary>Loads a level: a 3x5 floor, the hero on tile (1, 0), the interface; then what the test adds.</summary>
	protected void Level(string levelName, System.Action more = null, params int[] blocked)
	{
		Host.RegisterScene(levelName, () =>
		{
			Scenes.MainCamera(true);
			tiles = Scenes.Grid(3, 5, blocked);
			hero = Scenes.Hero(tiles[1, 0]);
			hero.playerRotationString = "Up";
			bag = Scenes.Interface();
			if (more != null) more();
		});
		Host.LoadScene(levelName);
		Host.Step();
	}

	/// <summary>A line of dialog, Portuguese and English, with its voice and its response.</summary>
	protected static DialogBranch Line(string english, string typeOfResponse, int idOfResponse, bool isFromPlayer = false)
	{
		return new DialogBranch { dialogSubtitle = new[] { "Pt: " + english, english }, dialogAudio = Scenes.Clips("line", 1), isFromPlayer = isFromPlayer, typeOfResponse = typeOfResponse, idOfResponse = idOfResponse };
	}

	protected static DialogOptions Options(int[] responses, params string[] english)
	{
		string[] portuguese = new string[english.Length];
		for (int i = 0; i < english.Length; i++) portuguese[i] = "Pt: " + english[i];
		return new DialogOptions { arrayOfOptionsPt = portuguese, arrayOfOptionEn = english, arrayOfDialogResponcesId = responses };
	}

	/// <summary>A DialogTree on the object, answering the four option buttons of "DialogBtns" through MasterButton slot 3.</summary>
	protected static DialogTree Dialog(GameObject g, DialogOptions[] options, params DialogBranch[] lines)
	{
		if (Find("DialogBtns") == null)
		{
			GameObject group = Scenes.Obj("DialogBtns", new Vector3(3, -2, -4));
			for (int i = 0; i < 4; i++)
			{
				GameObject button = Scenes.Obj("Btn" + (i + 1), new Vector3(3, -1 - i, -4), group);
				Scenes.Box(button, 3, 0.8f);
				button.AddComponent<SpriteRenderer>();
				Scenes.Obj("TextBtns", button.transform.position, button).AddComponent<TextMesh>();
				button.SetActive(false);
			}
		}
		DialogTree tree = g.AddComponent<DialogTree>();
		tree.refAnimations = g.AddComponent<Animation>();
		tree.refLipSync = g.AddComponent<LipSync>();
		tree.refLipSync.Mouth = Scenes.Obj(g.name + "Mouth", g.transform.position, g).transform;
		tree.refSubtitle = Find("Subtitle");
		tree.arrayOfOptions = options;
		tree.arrayOfDialogs = lines;
		tree.defautTalkAnimation = "talk";
		Scenes.Button(g, tree, "selectedBtn", 3, "Btn1", "Btn2", "Btn3", "Btn4");
		return tree;
	}

	/// <summary>Lines up to the given id that only hold a place, sharing one voice.</summary>
	protected static DialogBranch[] Lines(int count, params DialogBranch[] first)
	{
		DialogBranch[] lines = new DialogBranch[count];
		AudioClip[] voice = Scenes.Clips("line", 1);
		for (int i = 0; i < count; i++) lines[i] = i < first.Length ? first[i] : new DialogBranch { dialogSubtitle = new[] { "Pt: line " + i, "line " + i }, dialogAudio = voice, typeOfResponse = "wait" };
		return lines;
	}

	/// <summary>Taps the object, then one of its circles, and runs frames while the hero walks and acts.</summary>
	protected void Use(string name, string circle = "circulo_mao", float seconds = 3)
	{
		Tap(name);
		Tap(circle);
		Host.Run(seconds);
	}

	protected static GameObject Hidden(string name, Vector3 position, GameObject parent = null)
	{
		GameObject g = Scenes.Obj(name, position, parent);
		g.SetActive(false);
		return g;
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }

	protected static void Tap(string name) { Scenes.Tap(GameObject.Find(name)); }

	protected static AudioSource CameraAudio { get { return Camera.main.GetComponent<AudioSource>(); } }

	protected static string Subtitle { get { return Find("Subtitle") == null ? null : Find("Subtitle").transform.FindChild("text").GetComponent<TextMesh>().text; } }

	protected static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}

	protected static void SetField(object target, string name, object value)
	{
		target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	/// <summary>Runs frames until the condition holds, at most the given seconds.</summary>
	protected static bool RunUntil(System.Func<bool> condition, float seconds = 10)
	{
		for (float t = 0; t < seconds; t += 1 / 30f)
		{
			if (condition()) return true;
			Host.Step();
		}
		return condition();
	}
}
