// Stand-in for the Unity engine (not Unity): application, saved preferences, services and the console.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public static class Application
	{
		public static RuntimePlatform platform { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		/// <summary>At the end of the frame the scene is replaced by the one registered under the name.</summary>
		public static void LoadLevel(string name) { Host.pendingLevel = name; }
	}

	/// <summary>Kept in memory; Save writes them to a file that a later run reads back.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(Host.PrefsPath))
					foreach (string line in File.ReadAllLines(Host.PrefsPath))
					{
						string[] parts = line.Split('\t');
						if (parts.Length == 2) values[Uri.UnescapeDataString(parts[0])] = Uri.UnescapeDataString(parts[1]);
					}
				return values;
			}
		}

		internal static void Forget() { values = null; }

		static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }
		public static int GetInt(string key) { int v; return int.TryParse(Get(key), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : 0; }
		public static float GetFloat(string key) { float v; return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : 0f; }
		public static string GetString(string key) { return Get(key) ?? string.Empty; }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values) lines.Add(Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(pair.Value));
			File.WriteAllLines(Host.PrefsPath, lines);
		}
	}

	/// <summary>A local stand-in for the achievements service: it keeps the progress reported per id and answers true.</summary>
	public static class Social
	{
		internal static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

		public static void ReportProgress(string achievementID, double progressValue, Action<bool> callback)
		{
			progress[achievementID] = progressValue;
			if (callback != null) callback(true);
		}
	}

	/// <summary>No video is played: the path is kept as the last movie asked for and logged.</summary>
	public static class Handheld
	{
		internal static string lastMovie;

		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			lastMovie = path;
			Debug.Log("movie: " + path);
			return true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { if (Host.LogToConsole) Console.WriteLine(message); }
		public static void LogWarning(object message) { Log("Warning: " + message); }
		public static void LogError(object message) { Log("Error: " + message); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}
}
