// Stand-in for the Unity engine: time, logging, saved settings, application, screen, input,
// resources, random numbers, web requests, scene loading and the Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, unscaledTime, deltaTime, timeScale = 1;
	}

	public static class Debug
	{
		public static void Log(object message) { ConsolePlayer.Print(message + string.Empty); }
		public static void LogError(object message) { ConsolePlayer.Print("Error: " + message); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath) {
					loadedFrom = FilePath;
					values = File.Exists(loadedFrom)
						? File.ReadAllLines(loadedFrom).Where(l => l.Contains('=')).ToDictionary(l => Uri.UnescapeDataString(l.Remove(l.IndexOf('='))), l => Uri.UnescapeDataString(l.Substring(l.IndexOf('=') + 1)))
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			// The whole file is rewritten on every Set, unlike Unity, which keeps changes in
			// memory until PlayerPrefs.Save is called or the game quits.
			File.WriteAllLines(loadedFrom, values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
		}

		public static int GetInt(string key) { string v; int i; return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : 0; }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static string GetString(string key) { string v; return Values.TryGetValue(key, out v) ? v : string.Empty; }
		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }
	}

	public static class Application
	{
		/// <summary>
		/// This is fixed at false here; Unity gives true when running inside the Editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.CurrentDirectory, "gamedata");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static void OpenURL(string url) { ConsolePlayer.Print("OpenURL " + url); }
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is a fixed 800 by 1280, whereas Unity reports the real window or display
		/// size.
		/// </summary>
		public static int width { get { return 800; } }
		public static int height { get { return 1280; } }
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool down, up;
		/// <summary>
		/// Only button 0 ever reads as pressed; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		internal static void EndFrame() { down = up = false; }
		internal static void Clear() { EndFrame(); mousePosition = Vector3.zero; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static Object Load(string path) { Object o; return assets.TryGetValue(path, out o) ? o : null; }
		public static void Register(string path, GameObject prefab)
		{
			prefab.asset = true;
			assets[path] = prefab;
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	// A real HTTP GET or form POST; WWW_SERVER, when set, replaces the scheme and host of every address.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		internal static readonly List<WWW> pending = new List<WWW>();
		// Requests are answered one after another, in the order they were made.
		static Task queue = Task.CompletedTask;
		readonly Task task;
		public string text = string.Empty;
		public string error;
		public string url;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			string server = Environment.GetEnvironmentVariable("WWW_SERVER");
			Uri target;
			if (!Uri.TryCreate(url, UriKind.Absolute, out target)) {
				error = "Malformed URL";
				task = Task.CompletedTask;
				return;
			}
			if (!string.IsNullOrEmpty(server)) target = new Uri(server.TrimEnd('/') + target.PathAndQuery);
			task = queue = Fetch(target, form, queue);
			pending.Add(this);
		}

		async Task Fetch(Uri target, WWWForm form, Task before)
		{
			await before;
			try {
				HttpResponseMessage response = form == null
					? await client.GetAsync(target)
					: await client.PostAsync(target, new FormUrlEncodedContent(form.fields));
				byte[] bytes = await response.Content.ReadAsByteArrayAsync();
				if (response.IsSuccessStatusCode) text = System.Text.Encoding.UTF8.GetString(bytes);
				else error = (int)response.StatusCode + " " + response.ReasonPhrase;
			} catch (Exception e) {
				error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		public bool isDone { get { return task.IsCompleted; } }
		public string data { get { return text; } }
		/// <summary>
		/// Each read makes a new blank 64 by 64 texture named after the address, whatever was
		/// downloaded; Unity decodes the downloaded image instead.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(64, 64) { name = Path.GetFileNameWithoutExtension(url) }; } }

		// The player finishes every request in flight before a frame's scripts run.
		internal static void CompleteAll()
		{
			foreach (WWW w in pending.ToList()) w.task.Wait(TimeSpan.FromSeconds(15));
			pending.RemoveAll(w => w.isDone);
		}
	}

	// The device's Java side: each call is printed and answered with a default value.
	public class AndroidJavaObject
	{
		protected readonly string className;
		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			ConsolePlayer.Print("Android: new " + className + "(" + string.Join(", ", args) + ")");
		}
		protected AndroidJavaObject(string className, bool quiet) { this.className = className; }

		static T Answer<T>(string name)
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name, true) : default(T);
		}
		void Tell(string what, string method, object[] args)
		{
			ConsolePlayer.Print("Android: " + className + what + method + "(" + string.Join(", ", args) + ")");
		}
		public void Call(string method, params object[] args) { Tell(".", method, args); }
		public T Call<T>(string method, params object[] args) { Tell(".", method, args); return Answer<T>(method); }
		public void CallStatic(string method, params object[] args) { Tell(".", method, args); }
		public T CallStatic<T>(string method, params object[] args) { Tell(".", method, args); return Answer<T>(method); }
		public T GetStatic<T>(string field) { Tell(".", field, new object[0]); return Answer<T>(field); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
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
		public static void LoadScene(string sceneName) { World.pendingScene = sceneName; }
		public static Scene GetActiveScene() { return new Scene { name = World.sceneName }; }
	}
}
