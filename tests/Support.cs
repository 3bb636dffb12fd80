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
