/*
 * The engine stand-in's own side, which the host program drives (no Unity here): the registered
 * scenes and their loading, the frame loop (Awake, Start, Update, coroutines, LateUpdate, OnGUI,
 * destroying at the end of the frame), the blank objects for public fields a scene leaves null,
 * and the lines that reach the world outside.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		public const float step = 1f / 30f;
		public static TextWriter output = Console.Out;
		public static bool quit;
		public static bool mouse;
		public static string key = "";
		internal static bool mousedown;
		internal static bool prevmouse;
		internal static int frame;
		internal static float realtime;
		internal static bool loading;
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Object> pendingdestroy = new List<Object>();
		internal static Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		internal static int current = -1;
		internal static int next = -1;
		internal static AsyncOperation pending;

		/// <summary>A line that reaches the world outside (url, ad, social, store, share, analytics).</summary>
		public static void Report(string line) { output.WriteLine(line); }

		/// <summary>Starts afresh on a data folder: no objects, no scenes, prefs read from the folder.</summary>
		public static void Reset(string datafolder)
		{
			roots.Clear();
			pendingdestroy.Clear();
			scenes.Clear();
			current = next = -1;
			pending = null;
			quit = mouse = mousedown = prevmouse = false;
			key = "";
			frame = 0;
			realtime = 0f;
			Time.timeScale = 1f;
			Time.time = 0f;
			Application.dataPath = Application.persistentDataPath = datafolder;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			PlayerPrefs.Load();
		}

		public static void AddScene(int index, string name, Action setup) { scenes[index] = new KeyValuePair<string, Action>(name, setup); }
		public static int scene { get { return current; } }
		public static string SceneName(int index) { return scenes[index].Key; }

		/// <summary>A template outside the scene; what is parented under it belongs to it.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject g = new GameObject(name);
			g.prefab = true;
			return g;
		}

		/// <summary>Unloads the scene (all but the kept objects), runs the new one's setup, then Awake.</summary>
		public static void Load(int index)
		{
			foreach (GameObject g in roots.ToList()) if (!g.kept) Kill(g);
			current = index;
			next = -1;
			if (pending != null) pending.isDone = true;
			pending = null;
			loading = true;
			try { scenes[index].Value(); }
			finally { loading = false; }
			foreach (GameObject g in Active().ToList()) g.Wake();
		}

		/// <summary>The active objects of the scene and the kept ones, depth first.</summary>
		public static List<GameObject> Active()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject g in roots.ToList()) if (!g.prefab && !g.destroyed) AddActive(g, list);
			return list;
		}
		static void AddActive(GameObject g, List<GameObject> list)
		{
			if (!g.activeself || g.destroyed) return;
			list.Add(g);
			foreach (Transform t in g.transform.children.ToList()) AddActive(t.gameObject, list);
		}

		/// <summary>The components of an object and its children, depth first.</summary>
		internal static List<Component> Components(GameObject g)
		{
			List<Component> list = new List<Component>(g.components);
			foreach (Transform t in g.transform.children) list.AddRange(Components(t.gameObject));
			return list;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in Active()) foreach (Component c in g.components) if (c is MonoBehaviour m && c.awoken) list.Add(m);
			return list;
		}

		public static void Frames(int n) { for (int i = 0; i < n && !quit; i++) Frame(); }

		public static void Frame()
		{
			frame++;
			mousedown = mouse && !prevmouse;
			prevmouse = mouse;
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			realtime += step;
			List<MonoBehaviour> list = Behaviours();
			foreach (MonoBehaviour m in list)
			{
				if (!m.started && m.enabled && Alive(m))
				{
					m.started = true;
					if (Call(m, "Start") is IEnumerator e) m.StartCoroutine(e);
				}
			}
			Each(list, "Update");
			foreach (MonoBehaviour m in Behaviours())
			{
				foreach (Coroutine c in m.routines.ToList()) if (!c.done && Ready(c) && Alive(m)) Step(c);
			}
			Each(Behaviours(), "LateUpdate");
			Each(Behaviours(), "OnGUI");
			foreach (Object o in pendingdestroy.ToList())
			{
				if (o is GameObject g) Kill(g);
				else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
				else o.destroyed = true;
			}
			pendingdestroy.Clear();
			if (pending != null && pending.allowSceneActivation)
			{
				if (pending.seen) next = pending.index;
				pending.seen = true;
			}
			if (next >= 0) Load(next);
		}

		static bool Alive(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy; }

		static void Each(List<MonoBehaviour> list, string method)
		{
			foreach (MonoBehaviour m in list) if (m.started && m.enabled && Alive(m)) Call(m, method);
		}

		static void Kill(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
			foreach (Transform t in g.transform.children.ToList()) Kill(t.gameObject);
			if (g.transform.parentt != null) g.transform.parentt.children.Remove(g.transform);
			roots.Remove(g);
		}

		static bool Ready(Coroutine c)
		{
			if (c.waitfor is Coroutine inner) return inner.done;
			if (c.waitfor is AsyncOperation op) return op.isDone;
			if (c.waitfor is WaitForSeconds w) return Time.time >= c.until - 1e-4f && frame > c.frame;
			return frame > c.frame;
		}

		/// <summary>Runs a coroutine to its next yield; a nested IEnumerator runs at once, inside it.</summary>
		internal static void Step(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				if (!top.MoveNext())
				{
					c.stack.Pop();
					if (c.stack.Count == 0)
					{
						c.done = true;
						c.owner.routines.Remove(c);
					}
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator e)
				{
					c.stack.Push(e);
					continue;
				}
				c.waitfor = y;
				c.frame = frame;
				if (y is WaitForSeconds w) c.until = Time.time + w.seconds;
				return;
			}
		}

		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static object Call(Component c, string name)
		{
			string k = c.GetType().FullName + "." + name;
			if (!methods.TryGetValue(k, out MethodInfo mi))
			{
				for (Type t = c.GetType(); t != null && mi == null; t = t.BaseType)
				{
					mi = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[k] = mi;
			}
			if (mi == null) return null;
			try { return mi.Invoke(c, null); }
			catch (TargetInvocationException ex) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); return null; }
		}

		/// <summary>The serialized fields of a component type: public or [SerializeField], not the engine's base ones.</summary>
		internal static List<FieldInfo> Fields(Type type)
		{
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
				}
			}
			return list;
		}

		/// <summary>
		/// Fills an engine-typed public field that a game component leaves null with a blank one named
		/// after the field, as if the scene held it (components on a child object of that name).
		/// </summary>
		internal static void Fill(Component c)
		{
			if (c.GetType().Assembly == typeof(Engine).Assembly) return;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type t = f.FieldType;
				if (!typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t.Assembly != typeof(Engine).Assembly || (object)f.GetValue(c) != null) continue;
				if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
				{
					GameObject g = new GameObject(f.Name, false);
					g.transform.parentt = c.transform;
					c.transform.children.Add(g.transform);
					Component n = t == typeof(GameObject) || t == typeof(Transform) ? g.transform : g.AddComponent(t);
					n.awoken = true;
					f.SetValue(c, t == typeof(GameObject) ? g : (object)n);
				}
				else
				{
					Object o = (Object)Activator.CreateInstance(t, true);
					o.name = f.Name;
					f.SetValue(c, o);
				}
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class YieldInstruction { }
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int index;
		internal bool seen;
		public bool allowSceneActivation = true;
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1f : 0.9f; } }
	}
}
