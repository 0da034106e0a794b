// Stand-in for the game engine's runtime services (UnityEngine namespace): simulated time, held
// keys, the application and its level loads, file-backed PlayerPrefs, Resources, real HTTP through
// WWW, the log. Written from the calls in src/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>One simulated frame: 1/30 s (the game lowers its quality below 24 fps).</summary>
		public const float FRAME = 1f / 30f;
		static float sScale = 1f, sDelta;
		public static float timeScale { get { return sScale; } set { sScale = value; } }
		public static float deltaTime { get { return sDelta; } }
		public static float unscaledDeltaTime { get { return FRAME; } }
		public static float time { get; private set; }
		internal static void Advance() { sDelta = FRAME * sScale; time += sDelta; }
		// The clocks keep running across engine resets, as sound overlap windows compare against them.
		internal static void Reset() { sScale = 1f; sDelta = 0; }
	}

	public enum KeyCode { None, A, D, Space, LeftArrow, RightArrow }

	public static class Input
	{
		static readonly HashSet<KeyCode> sHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> sDown = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) { return sHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return sDown.Contains(key); }
		/// <summary>Host: holds a key from the next frame on (GetKeyDown for that frame only).</summary>
		public static void HoldKey(KeyCode key) { if (sHeld.Add(key)) sDown.Add(key); }
		public static void ReleaseKey(KeyCode key) { sHeld.Remove(key); sDown.Remove(key); }
		internal static void EndFrame() { sDown.Clear(); }
		internal static void Reset() { sHeld.Clear(); sDown.Clear(); }
	}

	public static class Application
	{
		internal static string sLoadedLevelName = "";
		/// <summary>Set by the host (tests use a fresh temp folder).</summary>
		public static string persistentDataPath { get; set; } = Path.GetTempPath();
		public static string loadedLevelName { get { return sLoadedLevelName; } }
		public static int targetFrameRate { get; set; }
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void OpenURL(string url) { Debug.Log("[Application.OpenURL] " + url); }
		internal static void Reset() { sLoadedLevelName = ""; }
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class QualitySettings
	{
		public static int level { get; private set; } = 5;
		public static void SetQualityLevel(int index) { level = index; Debug.Log("[QualitySettings] level " + index); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("WARNING: " + message); }
		public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	/// <summary>Kept in a file under persistentDataPath, so settings survive a restart.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> sValues;
		static string sPath;

		static Dictionary<string, string> Values()
		{
			string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
			if (sValues == null || sPath != path)
			{
				sPath = path;
				sValues = new Dictionary<string, string>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) sValues[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
			}
			return sValues;
		}
		public static void SetInt(string key, int value) { Values()[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values()[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			string v;
			int r;
			return Values().TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out r) ? r : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0)
		{
			string v;
			float r;
			return Values().TryGetValue(key, out v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out r) ? r : defaultValue;
		}
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(sPath ?? Path.Combine(Application.persistentDataPath, "x")));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values()) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(sPath, lines);
		}
	}

	public static class Resources
	{
		/// <summary>The folder of placeholder files (Resources/ beside the host's binaries).</summary>
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>A prefab the host registered under that path, else a .wav or .png file, else null.</summary>
		public static Object Load(string path)
		{
			GameObject prefab = Engine.PrefabHandle(path);
			if (prefab != null) return prefab;
			string file = Path.Combine(root, path);
			if (File.Exists(file + ".wav")) return new AudioClip(Path.GetFileName(path));
			if (File.Exists(file + ".png"))
			{
				Texture2D tex = new Texture2D(2, 2);
				tex.name = Path.GetFileName(path);
				tex.LoadImage(File.ReadAllBytes(file + ".png"));
				return tex;
			}
			return null;
		}
		public static void UnloadUnusedAssets() { }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}

	/// <summary>A real HTTP request, completed at once (blocking, short timeout) so runs repeat exactly.</summary>
	public class WWW
	{
		static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };
		byte[] mBytes = new byte[0];
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(mBytes); } }

		public WWW(string url) { Send(new HttpRequestMessage(HttpMethod.Get, url)); }
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
			request.Content = new ByteArrayContent(postData);
			foreach (DictionaryEntry h in headers)
				if (!request.Headers.TryAddWithoutValidation((string)h.Key, (string)h.Value))
					request.Content.Headers.TryAddWithoutValidation((string)h.Key, (string)h.Value);
			Send(request);
		}

		void Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = sClient.Send(request))
				{
					mBytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(mBytes); }
	}
}
