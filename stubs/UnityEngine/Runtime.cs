/*
 * Stand-in for the Unity engine's runtime services (headless, no engine or device here): Time,
 * Application, Screen, Input (set by the host), PlayerPrefs kept in a file in the data folder,
 * Resources (blank placeholder sprites), SceneManager over the host's registered scenes, Social
 * forwarding to Social.Active, and AndroidJavaClass / AndroidJavaObject, which only record calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1f;
	}

	public enum RuntimePlatform { WindowsPlayer, LinuxPlayer, Android }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string dataPath = ".";
		public static string persistentDataPath = ".";
		/// <summary>
		/// Fixed to LinuxPlayer, and isEditor to false, whatever machine runs it. Unity reports the
		/// platform actually in use.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static void OpenURL(string url) { Engine.Report("url " + url); }
		public static void Quit() { Engine.quit = true; }
		/// <summary>A blank PNG of the screen's size, named relative to the data folder.</summary>
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new Texture2D(Screen.width, Screen.height).EncodeToPNG());
		}
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		/// <summary>
		/// Only button 0 can read as pressed here, while Unity reports each mouse button.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && Engine.mouse; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.mousedown; }
		public static bool GetKeyDown(string name) { return Engine.key == name; }
	}

	/// <summary>Kept in the data folder's "prefs" file, one "key=type:value" line each.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		static string file { get { return Path.Combine(Application.persistentDataPath, "prefs"); } }

		internal static void Load()
		{
			prefs.Clear();
			if (!File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file))
			{
				int eq = line.IndexOf('=');
				string v = line.Substring(eq + 3);
				prefs[line.Substring(0, eq)] = line[eq + 1] == 'i' ? int.Parse(v) : (object)v;
			}
		}
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> p in prefs) lines.Add(p.Key + "=" + (p.Value is int ? "i:" : "s:") + p.Value);
			File.WriteAllLines(file, lines);
		}
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteAll() { prefs.Clear(); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static int GetInt(string key) { return prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static string GetString(string key) { return prefs.TryGetValue(key, out object v) && v is string s ? s : ""; }
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			// Any path gives a new blank object named after its last segment. Unity returns null
			// when no asset exists at the path.
			T o = (T)Activator.CreateInstance(typeof(T), true);
			o.name = path.Substring(path.LastIndexOf('/') + 1);
			return o;
		}
	}

	public static class Social
	{
		public static ISocialPlatform Active;
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string id, double progress, Action<bool> callback) { Active.ReportProgress(id, progress, callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}

	/// <summary>No Android device here: calls are recorded; starting an activity with a send intent prints the share.</summary>
	public class AndroidJavaObject
	{
		internal string classname;
		internal Dictionary<string, object> extras = new Dictionary<string, object>();
		public AndroidJavaObject(string classname, params object[] args) { this.classname = classname; }

		public void Call(string method, params object[] args)
		{
			if (method == "startActivity" && args[0] is AndroidJavaObject chooser && chooser.extras.TryGetValue("intent", out object i))
			{
				AndroidJavaObject intent = (AndroidJavaObject)i;
				Engine.Report("share " + intent.extras["android.intent.extra.TEXT"] + " [" + ((AndroidJavaObject)intent.extras["android.intent.extra.STREAM"]).extras["uri"] + "]");
			}
		}
		public T Call<T>(string method, params object[] args)
		{
			if (method == "putExtra") extras[(string)args[0]] = args[1];
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string classname) : base(classname) { }
		public T GetStatic<T>(string field)
		{
			object v = field == "currentActivity" ? new AndroidJavaObject("android.app.Activity") : (object)("android.intent." + (field.StartsWith("EXTRA") ? "extra." + field.Substring(6) : "action." + field.Substring(7)));
			return (T)v;
		}
		public T CallStatic<T>(string method, params object[] args)
		{
			AndroidJavaObject o = new AndroidJavaObject(classname);
			o.extras[method == "parse" ? "uri" : "intent"] = args[0];
			return (T)(object)o;
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string id, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static void LoadScene(int index) { Engine.next = index; }
		public static AsyncOperation LoadSceneAsync(int index)
		{
			Engine.pending = new AsyncOperation { index = index };
			return Engine.pending;
		}
		public static Scene GetActiveScene() { return new Scene { name = Engine.SceneName(Engine.scene) }; }
	}
}
