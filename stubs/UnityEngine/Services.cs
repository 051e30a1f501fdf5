// Stands in for the Unity engine's services: Time (a fixed step a frame), Application, Screen,
// Input (set by the Player for a frame), Debug (to the console), PlayerPrefs (one file in the
// folder named by GAME_DATA_DIR), Resources (files under the output's Resources/ folder; any other
// path is a blank prefab), Social (handed on to the active platform), AndroidJavaClass (handed on
// to the stand-in class named like the Java class), and the IMGUI calls, which draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine.SocialPlatforms;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Time
	{
		static float s_levelLoad;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeScale = 1f;
		public static float timeSinceLevelLoad { get { return time - s_levelLoad; } }

		internal static void Reset()
		{
			time = deltaTime = s_levelLoad = 0f;
			timeScale = 1f;
		}

		internal static void Advance(float step)
		{
			deltaTime = step * timeScale;
			time += deltaTime;
		}

		internal static void LevelLoaded() { s_levelLoad = time; }
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application
	{
		public static bool isPlaying { get { return true; } }

		/// <summary>
		/// Stays English unless code assigns it; in Unity it is read-only and reports the device's
		/// language.
		/// </summary>
		public static SystemLanguage systemLanguage = SystemLanguage.English;

		/// <summary>This machine's data folder: GAME_DATA_DIR, or a folder in the user's local data.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DigGame");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static void Quit() { Engine.Quit(); }

		public static void LoadLevel(int index) { Engine.LoadLevel(index); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 720 by 1280 here; Unity reports the actual window or display size.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
		static bool s_down, s_up, s_held;

		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// Always zero, since the Player's touch arrives only through SetTouch as mouse input,
		/// while Unity counts touches on a touch screen.
		/// </summary>
		public static int touchCount { get { return 0; } }

		public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }
		/// <summary>
		/// Only button 0 is modelled; any other button reads false.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }
		public static bool GetMouseButton(int button) { return button == 0 && (s_held || s_down); }

		/// <summary>The Player's touch for the next frame: pressed, held or released at a screen point.</summary>
		public static void SetTouch(Vector3 screenPosition, bool down, bool held, bool up)
		{
			mousePosition = screenPosition;
			s_down = down;
			s_held = held;
			s_up = up;
		}

		/// <summary>The Player's key press for the next frame.</summary>
		public static void SetKeyDown(KeyCode key) { s_keysDown.Add(key); }

		internal static void EndFrame()
		{
			s_keysDown.Clear();
			s_down = s_up = false;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[log] " + message); }
		public static void LogWarning(object message) { Console.WriteLine("[warning] " + message); }
		public static void LogError(object message) { Console.WriteLine("[error] " + message); }
	}

	/// <summary>Kept in one file, PlayerPrefs.txt in Application.persistentDataPath, written at the end of each frame that changed it.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> s_values = new Dictionary<string, string>();
		static bool s_dirty;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Load()
		{
			s_values.Clear();
			s_dirty = false;
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) s_values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
			}
		}

		internal static void Flush()
		{
			if (s_dirty) Save();
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in s_values) sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
			File.WriteAllText(FilePath, sb.ToString());
			s_dirty = false;
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		static void Set(string key, string value)
		{
			s_values[key] = value;
			s_dirty = true;
		}

		public static bool HasKey(string key) { return s_values.ContainsKey(key); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v;
			int i;
			// Parses whatever string is stored, so a value set with SetString("k", "5") reads back
			// as 5; Unity keeps ints and strings apart and would return defaultValue.
			return s_values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
		}
		public static void SetInt(string key, int value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			string v;
			return s_values.TryGetValue(key, out v) ? v : defaultValue;
		}
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		internal static void Reset() { s_loaded.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		/// <summary>A file under Resources/ (text as TextAsset); any other path is a blank prefab.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (!s_loaded.TryGetValue(path, out asset))
			{
				string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
				string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
				if (files.Length > 0)
				{
					TextAsset text = new TextAsset();
					// Every matching file is read as text into a TextAsset, whatever its
					// extension; Unity loads images, audio and prefabs as their own asset types.
					text.m_text = File.ReadAllText(files[0]);
					asset = text;
				}
				else
				{
					GameObject prefab = new GameObject(Path.GetFileName(path), true);
					prefab.m_blank = true;
					asset = prefab;
				}
				asset.name = Path.GetFileName(path);
				s_loaded[path] = asset;
			}
			if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
			GameObject go = asset as GameObject;
			return go != null && typeof(Component).IsAssignableFrom(systemTypeInstance) ? go.GetComponent(systemTypeInstance) : null;
		}

		/// <summary>Editor-only in Unity 4: a player build gets null.</summary>
		public static Object LoadAssetAtPath(string assetPath, Type type) { return null; }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public static class Social
	{
		/// <summary>
		/// Starts null here, so any Social call throws until a platform is assigned; in Unity it
		/// starts as the build platform's own implementation.
		/// </summary>
		public static ISocialPlatform Active { get; set; }

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }

		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }

		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}

	public class AndroidJavaObject : IDisposable
	{
		protected Type m_class;

		/// <summary>Calls the public static method of that name on the stand-in Java class.</summary>
		public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }

		public T CallStatic<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }

		object Invoke(string methodName, object[] args)
		{
			MethodInfo m = m_class.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static, null, Array.ConvertAll(args, a => a.GetType()), null);
			return m.Invoke(null, args);
		}

		public void Dispose() { }
	}

	/// <summary>A Java class: the stand-in C# class named after the last part of the Java name.</summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			string name = className.Substring(className.LastIndexOf('.') + 1);
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (AssemblyName reference in a.GetReferencedAssemblies())
					try { Assembly.Load(reference); } catch (Exception) { }
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in a.GetExportedTypes())
					if (t.Name == name) m_class = t;
			// Unity throws AndroidJavaException for a missing class; this throws a plain Exception
			// with the same Java message.
			if (m_class == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
		}
	}

	public sealed class GUILayoutOption { }

	public class GUIStyle { }

	public static class GUILayout
	{
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		/// <summary>
		/// Always false, so no button is ever pressed; in Unity it returns true in the frame the
		/// button is clicked.
		/// </summary>
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Space(float pixels) { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		string id { get; }
		string userName { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
	}
}
