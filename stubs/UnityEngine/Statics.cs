// Stand-in for the Unity engine: time, input, screen, log, application, PlayerPrefs and Social.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
	}

	// The host presses and releases Fire1 over a point.
	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool down, up;

		public static bool GetButtonDown(string buttonName) { return down && buttonName == "Fire1"; }
		public static bool GetButtonUp(string buttonName) { return up && buttonName == "Fire1"; }
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed sizes here; Unity reports the real screen.
		/// </summary>
		public static int width = 480;
		public static int height = 800;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application
	{
		public static int loadedLevel { get { return Host.loaded; } }

		public static void LoadLevel(int index) { Host.pending = index; }
		/// <summary>
		/// An unknown name gives -1, which leaves nothing pending, so no level loads; Unity logs an
		/// error instead.
		/// </summary>
		public static void LoadLevel(string name) { Host.pending = Array.IndexOf(Host.names, name); }
		public static void Quit() { Host.quit = true; }
		public static void OpenURL(string url) { Console.WriteLine("open " + url); }
	}

	// Kept in a small text file, read at first use and written at each change.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt"; } }

		static Dictionary<string, string> Values()
		{
			if (values == null)
			{
				values = new Dictionary<string, string>();
				if (File.Exists(path))
				{
					foreach (string line in File.ReadAllLines(path))
					{
						string[] pair = line.Split('\t');
						values[pair[0]] = pair[1];
					}
				}
			}
			return values;
		}

		static string Get(string key)
		{
			string value;
			Values().TryGetValue(key, out value);
			return value;
		}

		static void Set(string key, string value)
		{
			Values()[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values)
			{
				lines.Add(pair.Key + "\t" + pair.Value);
			}
			File.WriteAllLines(path, lines);
		}

		public static int GetInt(string key)
		{
			int value;
			int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
			return value;
		}

		public static float GetFloat(string key)
		{
			float value;
			float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
			return value;
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }

		public static void DeleteAll()
		{
			Values().Clear();
			File.WriteAllLines(path, new string[0]);
		}
	}

	// Hands on to the active social platform.
	public static class Social
	{
		public static ISocialPlatform Active;

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}
