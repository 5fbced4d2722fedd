// Stand-in for the Unity player: runs the game frame by frame and lets a user play it from the
// console with the commands wait, tap, swipe, show, focus and quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class ConsolePlayer
	{
		public static readonly List<string> Log = new List<string>();

		public static void Print(string line)
		{
			Console.WriteLine(line);
			lock (Log) Log.Add(line);
		}

		public static void AddScene(string name, Action build) { World.scenes[name] = build; }

		public static void Start(string scene)
		{
			World.Reset();
			lock (Log) Log.Clear();
			World.Load(scene);
		}

		public static void Frame() { World.Frame(); }

		public static void Wait(float seconds)
		{
			for (int n = (int)Math.Round(seconds / World.frameTime); n > 0; n--) World.Frame();
		}

		static GameObject Find(string name)
		{
			return World.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		static bool Tappable(GameObject go)
		{
			Button button = go.GetComponent<Button>();
			Image image = go.GetComponent<Image>();
			if (button) return button.enabled && button.interactable && (!image || image.raycastTarget);
			GUITexture gui = go.GetComponent<GUITexture>();
			return gui && gui.enabled;
		}

		// Presses the active object: its Button, else the centre of its GUITexture on screen.
		public static bool Tap(string name)
		{
			GameObject go = Find(name);
			if (!go || !Tappable(go)) {
				Print("Nothing to tap named " + name);
				return false;
			}
			Button button = go.GetComponent<Button>();
			if (button) {
				// The click goes straight to onClick with no raycast, so an object drawn over the
				// button does not block it as it would through Unity's EventSystem.
				button.onClick.Invoke();
				World.Frame();
				return true;
			}
			Press(go.GetComponent<GUITexture>().GetScreenRect().center, Vector2.zero);
			return true;
		}

		public static void Swipe(float dx, float dy)
		{
			Press(new Vector2(Screen.width / 2f, Screen.height / 2f), new Vector2(dx, dy));
		}

		static void Press(Vector2 at, Vector2 move)
		{
			Input.mousePosition = at;
			Input.down = true;
			World.Frame();
			Input.mousePosition = new Vector3(at.x + move.x, at.y + move.y, 0);
			Input.up = true;
			World.Frame();
		}

		public static string Show()
		{
			List<string> lines = new List<string> { "Scene: " + World.sceneName };
			List<string> taps = new List<string>();
			foreach (GameObject go in World.objects.Where(g => g.activeInHierarchy)) {
				foreach (Component c in go.components) {
					string text = c is Text ? ((Text)c).text : c is GUIText ? ((GUIText)c).text : c is TextMesh ? ((TextMesh)c).text : null;
					if (text != null && (!(c is Behaviour) || ((Behaviour)c).enabled)) lines.Add("  " + go.name + ": " + text);
				}
				if (Tappable(go)) taps.Add(go.name);
			}
			lines.Add("Tap: " + string.Join(", ", taps));
			string shown = string.Join(Environment.NewLine, lines);
			Print(shown);
			return shown;
		}

		// The app goes away and comes back.
		public static void Focus()
		{
			// Only OnApplicationFocus is sent, false then true, with no frame run between. On a
			// device, Unity also sends OnApplicationPause.
			foreach (bool focus in new[] { false, true })
				foreach (MonoBehaviour b in World.behaviours.Where(b => b.gameObject.activeInHierarchy).ToList())
					b.Call("OnApplicationFocus", focus);
		}

		public static void Run(TextReader input)
		{
			string line;
			while ((line = input.ReadLine()) != null) {
				string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0) continue;
				float a, b;
				switch (words[0]) {
					case "quit":
						return;
					case "wait":
						if (words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out a)) Wait(a);
						else Print("usage: wait SECONDS");
						break;
					case "tap":
						if (words.Length >= 2) Tap(string.Join(" ", words.Skip(1)));
						else Print("usage: tap NAME");
						break;
					case "swipe":
						if (words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out a)
							&& float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out b)) Swipe(a, b);
						else Print("usage: swipe DX DY");
						break;
					case "show":
						Show();
						break;
					case "focus":
						Focus();
						break;
					default:
						Print("commands: wait S, tap NAME, swipe DX DY, show, focus, quit");
						break;
				}
			}
		}
	}
}
