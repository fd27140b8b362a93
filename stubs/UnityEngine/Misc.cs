// Stand-in for the Unity engine (UnityEngine): time, screen, input, logging, application, player prefs, resources, assets and IMGUI.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time => (float)Host.now;
		public static float deltaTime => Host.step;
	}

	public static class Screen
	{
		public static int width { get; set; } = 480;
		public static int height { get; set; } = 852;
		public static Resolution currentResolution => new Resolution { width = width, height = height };
	}

	public static class Input
	{
		static bool down, held, up, nextDown, nextHeld, nextUp;
		static Vector3 position, nextPosition;

		internal static void Touch(Vector2 screen, bool press, bool release)
		{
			nextPosition = screen;
			nextDown |= press;
			nextUp |= release;
			nextHeld = press || !release && nextHeld;
		}

		internal static void BeginFrame()
		{
			down = nextDown;
			up = nextUp;
			held = nextHeld;
			position = nextPosition;
			nextDown = nextUp = false;
		}

		internal static void Clear()
		{
			down = held = up = nextDown = nextHeld = nextUp = false;
			position = nextPosition = Vector3.zero;
		}

		public static Vector3 mousePosition => position;
		/// <summary>
		/// Only button 0 is tracked here, and any other button reads false, whereas Unity also
		/// reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public enum SystemLanguage { Belarusian = 3, English = 10, Russian = 30, Ukrainian = 38 }

	public static class Application
	{
		static string dataPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static bool isMobilePlatform { get; set; } = true;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		/// <summary>
		/// Always true in this stub, while Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying => true;

		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; }
		}

		/// <summary>
		/// Only logs the URL, whereas Unity opens it.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("open url: " + url);
		public static void LoadLevel(string name) => Host.pendingLevel = name;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string loadedFrom;

		static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

		static Dictionary<string, string> Values
		{
			get
			{
				string path = FilePath;
				if (path != loadedFrom)
				{
					loadedFrom = path;
					values = File.Exists(path)
						? File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 2)
							.ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1]))
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			// Writes the whole file on every set, while Unity keeps changes in memory until
			// PlayerPrefs.Save or application quit.
			Save();
		}

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value.ToString());
		static void Save() =>
			File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(TextAsset))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
				string dir = Path.GetDirectoryName(file);
				if (!File.Exists(file))
					file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*").OrderBy(f => f).FirstOrDefault() : null;
				return file == null ? null : (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			// Sprite, AudioClip and Texture2D each give a cached 1x1 placeholder per type and
			// path, and any other type gives null. Unity, by contrast, loads the real asset.
			if (typeof(T) != typeof(Sprite) && typeof(T) != typeof(AudioClip) && typeof(T) != typeof(Texture2D)) return null;
			string key = typeof(T).Name + ":" + path;
			if (!placeholders.TryGetValue(key, out Object asset))
			{
				var texture = new Texture2D(1, 1);
				asset = typeof(T) == typeof(Sprite) ? Sprite.Create(texture, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f))
					: typeof(T) == typeof(AudioClip) ? new AudioClip() : (Object)texture;
				asset.name = path;
				placeholders[key] = asset;
			}
			return (T)asset;
		}
	}

	public sealed class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
	}

	public sealed class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}

	public sealed class Material : Object { }

	public sealed class AudioClip : Object { }

	public sealed class WWW : IDisposable
	{
		/// <summary>
		/// The URL is ignored and nothing is downloaded. Each read of texture gives a new 1x1
		/// texture.
		/// </summary>
		public WWW(string url) { }

		public Texture2D texture => new Texture2D(1, 1);

		public void Dispose() { }
	}

	public static class SystemInfo
	{
		public static string deviceModel = "Stand-in Device";
		public static string deviceUniqueIdentifier = "standin-device-0001";
		public static string operatingSystem = "Android OS (stand-in)";
	}

	public class AndroidJavaClass { }

	public enum TextAnchor { MiddleCenter }

	public sealed class GUIStyleState
	{
		public Color textColor;
	}

	public sealed class GUIStyle
	{
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			alignment = other.alignment;
			normal.textColor = other.normal.textColor;
		}
	}

	public sealed class GUISkin
	{
		public GUIStyle box = new GUIStyle();
	}

	public static class GUI
	{
		public static GUISkin skin { get; } = new GUISkin();

		/// <summary>
		/// Draws nothing and records only the text, unlike Unity, which draws the box.
		/// </summary>
		public static void Box(Rect position, string text, GUIStyle style) => Host.guiBoxes.Add(text);
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
