// Stand-in for the Unity engine: the player loop (frames, Awake/Start/Update, coroutines, Invoke,
// physics, scene loads and destruction).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class World
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string sceneName, pendingScene;
		internal static bool building;
		internal static int frame;
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
		internal const float frameTime = 1f / 60f;

		internal static void Add(GameObject go) { objects.Add(go); }

		internal static void Added(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			behaviours.Add(b);
			if (!building && c.gameObject.activeInHierarchy) Awake(b);
		}

		static void Awake(MonoBehaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			b.Call("Awake");
		}

		// Wakes every behaviour that is now active and not yet awake, in creation order.
		internal static void AwakeActive()
		{
			if (building) return;
			foreach (MonoBehaviour b in behaviours.ToList())
				if (!b.awoken && b.gameObject.activeInHierarchy) Awake(b);
		}

		internal static void Reset()
		{
			foreach (GameObject go in objects.Where(g => !g.asset).ToList()) Kill(go);
			coroutines.Clear();
			invokes.Clear();
			doomed.Clear();
			Time.time = Time.unscaledTime = 0;
			Time.timeScale = 1;
			AudioListener.volume = 1;
			Input.Clear();
			Physics.Clear();
			WWW.pending.Clear();
			pendingScene = null;
		}

		internal static void Load(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) {
				Debug.LogError("Scene '" + name + "' couldn't be loaded");
				return;
			}
			foreach (GameObject go in objects.Where(g => !g.asset && !g.transform.root.gameObject.keep).ToList()) Kill(go);
			sceneName = name;
			building = true;
			try { build(); } finally { building = false; }
			AwakeActive();
		}

		internal static void Frame()
		{
			frame++;
			Time.unscaledTime += frameTime;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			WWW.CompleteAll();
			foreach (MonoBehaviour b in Live()) {
				if (b.started) continue;
				b.started = true;
				b.Call("Start");
			}
			if (Time.timeScale > 0) Physics.Step(Time.deltaTime);
			// The frame calls Start and Update, then the due Invoke targets and the coroutines; it
			// never sends FixedUpdate or LateUpdate, which Unity also calls.
			foreach (MonoBehaviour b in Live()) if (b.started && b) b.Call("Update");
			foreach (var inv in invokes.Where(i => i.due <= Time.time).ToList()) {
				invokes.Remove(inv);
				if (inv.owner) inv.owner.Call(inv.method);
			}
			ResumeCoroutines(false);
			ResumeCoroutines(true);
			foreach (var d in doomed.Where(d => d.due <= Time.time).ToList()) {
				doomed.Remove(d);
				if (d.obj is GameObject) Kill((GameObject)d.obj);
				else if (d.obj is Component) Remove((Component)d.obj);
				else d.obj.destroyed = true;
			}
			if (pendingScene != null) {
				string name = pendingScene;
				pendingScene = null;
				Load(name);
			}
			Input.EndFrame();
		}

		static List<MonoBehaviour> Live()
		{
			return behaviours.Where(b => b.enabled && b.awoken && b.gameObject.activeInHierarchy).ToList();
		}

		internal static void DestroyLater(Object obj, float t) { doomed.Add((obj, Time.time + t)); }

		static void Kill(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform c in go.transform.children.ToList()) Kill(c.gameObject);
			go.destroyed = go.transform.destroyed = true;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			foreach (Component c in go.components.Skip(1).ToList()) Remove(c);
			objects.Remove(go);
		}

		static void Remove(Component c)
		{
			c.destroyed = true;
			// The component is removed without an OnDestroy message, which Unity sends to each
			// MonoBehaviour it destroys.
			c.gameObject.components.Remove(c);
			if (c is MonoBehaviour) {
				behaviours.Remove((MonoBehaviour)c);
				StopCoroutines((MonoBehaviour)c);
			}
		}

		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasBuilding = building;
			building = true;
			GameObject copy = CloneTree(original, null, map);
			copy.transform.position = original.transform.position;
			copy.transform.rotation = original.transform.rotation;
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			building = wasBuilding;
			AwakeActive();
			return copy;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name) { active = source.active, tag = source.tag };
			map[source] = go;
			Transform t = source.transform is RectTransform ? go.transform.ToRect() : go.transform;
			if (t is RectTransform) {
				((RectTransform)t).anchoredPosition = ((RectTransform)source.transform).anchoredPosition;
				((RectTransform)t).sizeDelta = ((RectTransform)source.transform).sizeDelta;
			}
			t.SetParent(parent, false);
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			// The top of the copy takes the original's world scale as its local scale, whereas
			// Unity's Instantiate keeps the original's localScale.
			t.localScale = parent == null ? source.transform.lossyScale : source.transform.localScale;
			map[source.transform] = t;
			foreach (Component c in source.components.Skip(1))
				map[c] = go.AddComponent(c.GetType());
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, t, map);
			return go;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
			// Every instance field, public or private, is copied, whereas Unity's Instantiate
			// copies only serialized fields and leaves the rest as a new instance has them.
			for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
					| System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)) {
					if (f.DeclaringType == typeof(MonoBehaviour)) continue;
					object v = f.GetValue(from);
					Object o = v as Object;
					if (!ReferenceEquals(o, null) && map.ContainsKey(o)) v = map[o];
					else if (v is Object[]) {
						Object[] a = (Object[])((Object[])v).Clone();
						for (int i = 0; i < a.Length; i++) if (!ReferenceEquals(a[i], null) && map.ContainsKey(a[i])) a[i] = map[a[i]];
						v = a;
					} else if (v is Events.UnityEvent) v = ((Events.UnityEvent)v).Copy();
					f.SetValue(to, v);
				}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner)) c.done = true;
		}

		static void Step(Coroutine c)
		{
			if (c.done) return;
			bool more = false;
			try { more = c.routine.MoveNext(); } catch (Exception e) { Report(e); }
			if (!more) {
				c.done = true;
				return;
			}
			c.wait = c.routine.Current;
			c.frame = frame;
			c.since = Time.time;
		}

		static bool Ready(Coroutine c)
		{
			if (c.frame >= frame) return false;
			if (c.wait is WaitForSeconds) return Time.time - c.since >= ((WaitForSeconds)c.wait).seconds - 1e-4f;
			if (c.wait is WWW) return ((WWW)c.wait).isDone;
			if (c.wait is Coroutine) return ((Coroutine)c.wait).done;
			return true;
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToList()) {
				if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy) {
					c.done = true;
					coroutines.Remove(c);
					continue;
				}
				if ((c.wait is WaitForEndOfFrame) != endOfFrame) continue;
				if (!endOfFrame && !Ready(c)) continue;
				Step(c);
			}
		}

		// As the engine does, a script's exception is logged and the game goes on.
		internal static void Report(Exception e) { ConsolePlayer.Print(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim()); }

		internal static void Invoke(MonoBehaviour owner, string method, float time) { invokes.Add((owner, method, Time.time + time)); }
	}
}
