// Stands in for the Unity engine's Application, PlayerPrefs, Debug, SystemInfo, LayerMask and
// SleepTimeout (not Unity's source).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string persistentDataPath { get; internal set; }
		public static NetworkReachability internetReachability { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isWebPlayer { get { return false; } }
		// Only a web player has a page around it.
		public static string srcValue { get { return ""; } }
		public static string absoluteURL { get { return ""; } }

		// The level is loaded at the end of the frame.
		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= EngineHost.msScenes.Count)
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
			else
				EngineHost.msPendingLevel = index;
		}
		public static void LoadLevel(string name) { LoadLevel(EngineHost.msScenes.FindIndex(s => s.Key == name)); }

		public static bool CanStreamedLevelBeLoaded(string name) { return EngineHost.msScenes.Exists(s => s.Key == name); }

		/// <summary>
		/// Quit only sets QuitRequested, which makes RunFor return after the current frame. Unlike
		/// Unity's player, which closes the application, nothing else ends here.
		/// </summary>
		public static void Quit() { EngineHost.QuitRequested = true; }

		/// <summary>
		/// The address is only written to the console; Unity would hand it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Log("Error: " + message); }
	}

	// Kept in a file in persistentDataPath, written at each change; each value keeps its type.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> msValues = new Dictionary<string, string>();

		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Load()
		{
			msValues = System.IO.File.Exists(File)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
				: new Dictionary<string, string>();
		}

		static void Save() { System.IO.File.WriteAllText(File, JsonSerializer.Serialize(msValues)); }

		static void Set(string key, string typedValue)
		{
			msValues[key] = typedValue;
			Save();
		}

		static string Get(string key, char type)
		{
			string v;
			return msValues.TryGetValue(key, out v) && v[0] == type ? v.Substring(2) : null;
		}

		public static bool HasKey(string key) { return msValues.ContainsKey(key); }

		public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s:" + value); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v = Get(key, 'i');
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue)
		{
			string v = Get(key, 'f');
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}
		public static string GetString(string key) { return Get(key, 's') ?? ""; }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// This is the memory the .NET garbage collector may use, in megabytes (shifted right by
		/// 20). It can differ from the device RAM that Unity reports.
		/// </summary>
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
	}

	public struct LayerMask
	{
		// The project's own layer names live in its settings, which are not here: only the built-in
		// layer 0 has a name.
		public static int NameToLayer(string layerName) { return layerName == "Default" ? 0 : -1; }
		public static string LayerToName(int layer) { return layer == 0 ? "Default" : ""; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}
}
