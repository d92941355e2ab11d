// Stand-in for the Unity engine (UnityEngine): Debug (to the console), PlayerPrefs (in memory),
// Time, Resources, SystemInfo and the Android bridge.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			object value;
			return prefs.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object value;
			return prefs.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}
	}

	// Set by the frame loop (FrameLoop.Frame) as Unity's player loop sets it.
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1f;
		public static float maximumDeltaTime = 1f / 3f;
	}

	// Assets are files in a Resources folder beside the program: name.json holds the asset's
	// public fields. A missing file loads as null, as a missing asset does in Unity.
	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file)) return null;
			JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
			Object asset = (Object)JsonSerializer.Deserialize(File.ReadAllText(file), systemTypeInstance, options);
			asset.name = Path.GetFileName(path);
			return asset;
		}

		// Load keeps no asset in memory, so there is nothing to unload.
		public static void UnloadUnusedAssets()
		{
		}
	}

	public static class SystemInfo
	{
		// A stable id for this machine, as Unity gives one for the device.
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}

	// The Android bridge answers java.util.Locale from the process's culture; any other call
	// fails, as it does off an Android player.
	public class AndroidJavaObject
	{
		readonly CultureInfo locale;

		internal AndroidJavaObject(CultureInfo locale)
		{
			this.locale = locale;
		}

		public T Call<T>(string methodName, params object[] args)
		{
			if (locale != null && methodName == "getLanguage") return (T)(object)locale.TwoLetterISOLanguageName;
			throw new NotSupportedException("No Java method " + methodName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		readonly string className;

		public AndroidJavaClass(string className) : base(null)
		{
			this.className = className;
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (className == "java/util/Locale" && methodName == "getDefault") return (T)(object)new AndroidJavaObject(CultureInfo.CurrentCulture);
			throw new NotSupportedException("No Java method " + className + "." + methodName);
		}
	}
}
