// A plain stand-in for the Unity engine, not the engine: PlayerPrefs kept in memory for the run, the
// application's level and address records, and the console.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static float GetFloat(string key) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : 0; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void Save() { }
		public static void DeleteAll() { values.Clear(); }
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

	// LoadLevel records the name and the host builds that scene; OpenURL records the address and opens nothing.
	public static class Application
	{
		public static RuntimePlatform platform;
		public static string loadedLevelName = "", openedURL;

		public static void LoadLevel(string name) { loadedLevelName = name; }
		public static void OpenURL(string url) { openedURL = url; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
