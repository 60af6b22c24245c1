// Stand-in for the Unity engine's runtime services: Time, Screen, Input, Debug, Resources and PlayerPrefs.
// The host (Engine) sets the clock, the input and the screen, registers the assets and names the prefs file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		/// <summary>
		/// The fullscreen argument is ignored in this stub, unlike Unity, which switches fullscreen
		/// mode.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public enum KeyCode { Escape = 27 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static bool mouseUp;
		public static Vector3 mousePosition { get; internal set; }
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// Only button 0 ever reports a release here; Unity also reports the other mouse buttons.
		/// </summary>
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
	}

	public static class Debug
	{
		/// <summary>
		/// Prints to standard output only, where Unity writes to its console and log file.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object[]> assets = new Dictionary<string, Object[]>();

		public static Object Load(string path) { return Load<Object>(path); }

		/// <summary>The asset registered under the path; a sprite with no asset is a blank placeholder named after the path.</summary>
		public static T Load<T>(string path) where T : Object
		{
			T found = LoadAll<T>(path).FirstOrDefault();
			// Unity gives null for a missing asset; this stub returns a blank sprite instead.
			if(found == null && typeof(T) == typeof(Sprite)) return (T)(Object)new Sprite(path);
			return found;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return assets.TryGetValue(path, out Object[] all) ? all.OfType<T>().ToArray() : new T[0];
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		internal static void Open(string path)
		{
			file = path;
			values.Clear();
			if(!File.Exists(path)) return;
			foreach(string line in File.ReadAllLines(path))
			{
				string[] part = line.Split('\t');
				values[part[1]] = part[0] == "i" ? int.Parse(part[2]) : part[0] == "f" ? float.Parse(part[2], CultureInfo.InvariantCulture) : (object)part[2];
			}
		}

		public static void Save()
		{
			if(file == null) return;
			File.WriteAllLines(file, values.Select(v => (v.Value is int ? "i" : v.Value is float ? "f" : "s") + "\t" + v.Key + "\t" + Convert.ToString(v.Value, CultureInfo.InvariantCulture)));
		}

		public static void DeleteAll() { values.Clear(); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out object v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string ? (string)v : defaultValue; }
	}
}
