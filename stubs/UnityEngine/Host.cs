// Stand-in for the Unity engine (not Unity). This class is no Unity API: it plays Unity's own part for
// the example and the tests (frames, input, scenes, platform, screen), and the game's scripts never use it.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Host
	{
		internal class PendingInvoke { public MonoBehaviour target; public string method; public float time; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		internal static string pendingLevel;
		internal static float realTime;

		/// <summary>Where PlayerPrefs.Save writes; a later run reads the same file back.</summary>
		public static string PrefsPath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		public static bool LogToConsole = true;

		/// <summary>The progress the achievements stand-in was told, per id.</summary>
		public static IReadOnlyDictionary<string, double> Achievements { get { return Social.progress; } }
		/// <summary>The last movie the game asked the movie player for.</summary>
		public static string LastMovie { get { return Handheld.lastMovie; } }

		static Host() { Reset(); }

		/// <summary>Drops every object, scene, timer and input; PlayerPrefs are read again from the file, as by a new run.</summary>
		public static void Reset()
		{
			DropScene();
			scenes.Clear();
			Social.progress.Clear();
			Handheld.lastMovie = null;
			PlayerPrefs.Forget();
			Application.loadedLevelName = string.Empty;
			Application.platform = RuntimePlatform.WindowsPlayer;
			Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1; realTime = 0;
			SetScreen(1024, 768);
			Input.down = Input.held = Input.up = false;
			Input.touches = new Touch[0];
			Input.mousePosition = Vector3.zero;
			Input.mouseScrollDelta = Vector2.zero;
		}

		public static void SetPlatform(RuntimePlatform platform) { Application.platform = platform; }
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

		/// <summary>Makes an object a prefab: an asset that is only copied, never part of the scene.</summary>
		public static GameObject MakePrefab(GameObject prefab)
		{
			prefab.isAsset = true;
			foreach (Transform child in prefab.transform.children) MakePrefab(child.gameObject);
			return prefab;
		}

		public static void RegisterScene(string levelName, Action builder) { scenes[levelName] = builder; }

		/// <summary>Replaces the scene now, as at the end of a frame that loaded it.</summary>
		public static void LoadScene(string levelName)
		{
			DropScene();
			Application.loadedLevelName = levelName;
			Action builder;
			if (scenes.TryGetValue(levelName, out builder)) builder();
		}

		/// <summary>Destroys every object of the scene with its timers, coroutines and contacts.</summary>
		static void DropScene()
		{
			foreach (GameObject g in objects) g.destroyedSelf = true;
			objects.Clear(); invokes.Clear(); coroutines.Clear(); destroyQueue.Clear(); touching.Clear();
			pendingLevel = null;
		}

		// Input for the next frame: the pointer as a mouse (press, move, release) or as touches.
		public static void PointerDown(Vector3 screen) { Input.mousePosition = screen; Input.down = Input.held = true; }
		public static void PointerMove(Vector3 screen) { Input.mousePosition = screen; }
		public static void PointerUp(Vector3 screen) { Input.mousePosition = screen; Input.up = true; Input.held = false; }
		public static void Scroll(float y) { Input.mouseScrollDelta = new Vector2(0, y); }
		public static void SetTouches(params Touch[] touches) { Input.touches = touches; }

		/// <summary>Runs frames of the given length until the seconds have passed.</summary>
		public static void Run(float seconds, float frame = 1 / 30f)
		{
			for (float t = 0; t < seconds - 1e-4f; t += frame) Step(frame);
		}

		/// <summary>One frame: Awake/OnEnable/Start, Update, coroutines and Invokes, bodies and triggers, destroys, a pending level load.</summary>
		public static void Step(float seconds = 1 / 30f)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			realTime += seconds;

			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour) scripts.Add((MonoBehaviour)c);
			foreach (MonoBehaviour s in scripts)
			{
				if (!Live(s)) continue;
				if (!s.awoken) { s.awoken = true; Messages.Call(s, "Awake", null, false); }
				if (s.needsEnable && s.enabled && Live(s)) { s.needsEnable = false; Messages.Call(s, "OnEnable", null, false); }
			}
			foreach (MonoBehaviour s in scripts)
				if (!s.started && s.awoken && s.enabled && Live(s)) { s.started = true; Messages.Call(s, "Start", null, false); }
			foreach (MonoBehaviour s in scripts)
				if (s.started && s.enabled && Live(s)) Messages.Call(s, "Update", null, false);

			foreach (PendingInvoke i in invokes.ToArray())
			{
				if (i.time > Time.time || !invokes.Contains(i)) continue;
				invokes.Remove(i);
				if (!i.target.isDestroyed) Messages.Call(i.target, i.method, null, false);
			}
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.finished && Live(c.owner) && Time.time >= c.resumeTime) c.Advance();
			coroutines.RemoveAll(c => c.finished || c.owner.isDestroyed);

			Physics.Step(Time.deltaTime);
			Triggers();

			foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			invokes.RemoveAll(i => i.target.isDestroyed);

			Input.down = Input.up = false;
			Input.mouseScrollDelta = Vector2.zero;
			Input.touches = new Touch[0];
			if (pendingLevel != null) LoadScene(pendingLevel);
		}

		static bool Live(MonoBehaviour s) { return !s.isDestroyed && !s.gameObject.isAsset && s.gameObject.activeInHierarchy; }

		internal static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject g in objects)
				foreach (Component c in g.components)
					if (c is Collider && ((Collider)c).Live) list.Add((Collider)c);
			return list;
		}

		/// <summary>Colliders that start or stop overlapping, one of them a trigger, get OnTriggerEnter/OnTriggerExit.</summary>
		static void Triggers()
		{
			List<Collider> list = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < list.Count; i++)
				for (int j = i + 1; j < list.Count; j++)
					if ((list[i].isTrigger || list[j].isTrigger) && list[i].gameObject != list[j].gameObject && Physics.Overlap(list[i], list[j]))
						now.Add((list[i], list[j]));
			foreach ((Collider a, Collider b) in now)
				if (!touching.Contains((a, b))) { a.gameObject.SendMessageIfAny("OnTriggerEnter", b); b.gameObject.SendMessageIfAny("OnTriggerEnter", a); }
			foreach ((Collider a, Collider b) in touching)
				if (!now.Contains((a, b)) && a.Live && b.Live) { a.gameObject.SendMessageIfAny("OnTriggerExit", b); b.gameObject.SendMessageIfAny("OnTriggerExit", a); }
			touching.Clear();
			touching.UnionWith(now);
		}

		static void DestroyNow(Object o)
		{
			if (o.isDestroyed) return;
			GameObject g = o as GameObject;
			if (g == null) { o.destroyedSelf = true; ((Component)o).gameObject.components.Remove((Component)o); return; }
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			MarkDestroyed(g);
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyedSelf = true;
			objects.Remove(g);
			foreach (Transform child in g.transform.children) MarkDestroyed(child.gameObject);
		}
	}
}
