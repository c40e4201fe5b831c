// A plain stand-in for the Unity engine: time, levels, saved preferences, input, screen and the
// small static helpers the scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Application
	{
		static readonly List<string> levels = new List<string> { "" };
		public static string loadedLevelName = "";
		public static int targetFrameRate = -1;
		// What was last asked of the platform, so a host can read it back.
		public static bool quitRequested;
		public static string lastURL;

		/// <summary>The current level's index, in the order levels were first loaded.</summary>
		public static int loadedLevel
		{
			get { return levels.IndexOf(loadedLevelName); }
		}

		/// <summary>
		/// Destroys every object not kept by DontDestroyOnLoad. There are no scenes here: the host
		/// builds the next level's objects itself.
		/// </summary>
		public static void LoadLevel(string name)
		{
			foreach (GameObject go in Host.objects.ToArray())
			{
				if (!go.kept)
				{
					Object.Destroy(go);
				}
			}
			if (!levels.Contains(name))
			{
				levels.Add(name);
			}
			loadedLevelName = name;
			Time.timeSinceLevelLoad = 0;
		}

		public static void LoadLevel(int index)
		{
			LoadLevel(levels[index]);
		}

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			quitRequested = true;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("Application.OpenURL " + url);
			lastURL = url;
		}

		internal static void Restart()
		{
			levels.RemoveRange(1, levels.Count - 1);
			loadedLevelName = "";
			targetFrameRate = -1;
			quitRequested = false;
			lastURL = null;
		}
	}

	/// <summary>One in-memory store for the process. A key read as another type than it was saved as gives the default.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> store = new Dictionary<string, object>();

		static T Get<T>(string key, T defaultValue)
		{
			object value;
			return store.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { store[key] = value; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static void SetFloat(string key, float value) { store[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { store[key] = value; }
		public static bool HasKey(string key) { return store.ContainsKey(key); }
		public static void DeleteKey(string key) { store.Remove(key); }
		public static void DeleteAll() { store.Clear(); }
		public static void Save() { }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>min to max-1, and min when max &lt;= min.</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}

		public static float value
		{
			get { return (float)random.NextDouble(); }
		}
	}

	public static class Mathf
	{
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message, Object context) { Console.Error.WriteLine(message); }
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen { get; private set; }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	/// <summary>There is no keyboard here: axes and buttons answer what the host set with Set.</summary>
	public static class Input
	{
		internal static readonly Dictionary<string, float> values = new Dictionary<string, float>();

		public static void Set(string name, float value) { values[name] = value; }

		public static float GetAxis(string name)
		{
			float value;
			return values.TryGetValue(name, out value) ? value : 0f;
		}

		public static bool GetButton(string name) { return GetAxis(name) != 0f; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class Physics
	{
		public static int solverIterationCount = 6;
	}

	public class SerializeField : Attribute { }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}
}
