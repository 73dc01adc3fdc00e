// Stand-in for the rest of the Unity API the scripts call (UnityEngine, UnityEngine.UI, UnityEngine.SocialPlatforms,
// UnityEngine.Analytics): log, application, saved preferences, input, camera, renderers, sound, social and analytics.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application
	{
		public static bool quitRequested { get; internal set; }
		/// <summary>
		/// Only sets a flag that the host loop checks, unlike Unity, where Quit ends the player.
		/// </summary>
		public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
		/// <summary>
		/// Only logs the address, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	// a plain text file, a "key<TAB>value" line each: $PLAYERPREFS_FILE, else ~/.bubble_shooter_prefs
	public static class PlayerPrefs
	{
		static Dictionary<string, string> data;

		static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".bubble_shooter_prefs"); }
		}

		static Dictionary<string, string> Data
		{
			get
			{
				if (data == null)
					data = File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				return data;
			}
		}

		internal static void Reload() { data = null; }

		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void SetInt(string key, int value) { Data[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Data[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Data[key] = value; }
		public static int GetInt(string key) { int v; int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v); return v; }
		public static float GetFloat(string key) { float v; float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v); return v; }
		public static string GetString(string key) { string v; return Data.TryGetValue(key, out v) ? v : ""; }
		/// <summary>
		/// Writes the whole file; nothing set is stored until Save runs, while Unity also saves
		/// preferences when the application quits.
		/// </summary>
		public static void Save() { File.WriteAllLines(FilePath, Data.Select(p => p.Key + "\t" + p.Value)); }
		public static void DeleteAll() { Data.Clear(); Save(); }
	}

	public enum KeyCode { None, D, Escape }

	public static class Input
	{
		public static Vector3 mousePosition;
		public static KeyCode keyDown;
		public static bool GetKeyDown(KeyCode key) { return key == keyDown; }
	}

	public static class Screen
	{
		public static int width, height;
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;

		/// <summary>
		/// Any Camera found counts as main here, unlike Unity, which returns the first enabled
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return (Camera)Object.FindObjectOfType(typeof(Camera)); } }

		Vector3 Extent { get { return new Vector3(orthographicSize * 2 * Screen.width / Screen.height, orthographicSize * 2, 1); } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 d = position - transform.position, e = Extent;
			return new Vector3(d.x / e.x + 0.5f, d.y / e.y + 0.5f, d.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 e = Extent;
			return transform.position + new Vector3((position.x / Screen.width - 0.5f) * e.x, (position.y / Screen.height - 0.5f) * e.y, position.z);
		}
	}

	public static class Gizmos
	{
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public struct Bounds
	{
		public Vector3 size;
	}

	public class Sprite
	{
		public Bounds bounds;
	}

	public class SpriteRenderer : Component
	{
		public Color color;
		public Sprite sprite;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Animation : Behaviour
	{
		/// <summary>
		/// Does nothing here, unlike Unity, which plays the named clip.
		/// </summary>
		public void Play(string animation) { }
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Plays no sound here, unlike Unity.
		/// </summary>
		public void Play() { }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public struct Touch { }

	public static class Social
	{
		public static ISocialPlatform Active = new Local();
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }

		// the platform before any other is activated: nobody signed in
		internal class Local : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser { get { return this; } }
			public bool authenticated { get { return false; } }
			public void Authenticate(Action<bool> callback) { callback(false); }
			public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			// Only logs the event, unlike Unity, which sends it to its analytics service.
			Debug.Log("Analytics: " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
		}
	}
}
