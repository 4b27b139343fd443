/*
 * Stand-in for the Unity engine's object model (headless, no engine here): Object (Instantiate,
 * Destroy, DontDestroyOnLoad, the destroyed-equals-null rule), GameObject, Component, Behaviour,
 * MonoBehaviour with coroutines, and Transform with a real parent/child hierarchy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string ownname;
		internal bool destroyed;
		public virtual string name { get { return ownname; } set { ownname = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool anull = (object)a == null || a.destroyed, bnull = (object)b == null || b.destroyed;
			if (anull || bnull) return anull && bnull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && this == null; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object o) { if (o is object) Engine.pendingdestroy.Add(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			// DontDestroyOnLoad here marks the root of whatever hierarchy o belongs to, child or
			// not. Unity accepts only root GameObjects or components on them, and for a child it
			// warns and keeps nothing.
			if (go != null) go.transform.root.gameObject.kept = true;
		}

		/// <summary>The components of that type on the scene's active objects and the kept ones.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (GameObject g in Engine.Active()) list.AddRange(g.GetComponents<T>());
			return list.ToArray();
		}
		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public static T Instantiate<T>(T original) where T : Object { return Copy(original, null, false, default(Vector3), default(Quaternion)); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return Copy(original, parent, false, default(Vector3), default(Quaternion)); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Copy(original, null, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Copy(original, null, true, position, rotation); }

		/// <summary>
		/// Copies the whole hierarchy with its components' serialized field values; references into
		/// the copied hierarchy point into the copy. Awake runs on the copy if it is active.
		/// </summary>
		static T Copy<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
		{
			if (!(original is GameObject) && !(original is Component)) return (T)((Object)original).MemberwiseClone();
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyObject(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
			}
			if (parent != null) copy.transform.SetParent(parent, false);
			else Engine.roots.Add(copy);
			if (placed)
			{
				copy.transform.position = position;
				copy.transform.rotation = rotation;
			}
			copy.Wake();
			return (T)map[original];
		}

		static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.tag = source.tag;
			copy.activeself = source.activeself;
			map[source] = copy;
			Transform t = copy.transform, s = source.transform;
			map[s] = t;
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component n = c.CopyFor(copy);
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in s.children)
			{
				GameObject cc = CopyObject(child.gameObject, map);
				cc.transform.parentt = t;
				t.children.Add(cc.transform);
			}
			return copy;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Engine.Fields(c.GetType()))
			{
				object v = f.GetValue(c);
				if (v is Object o && map.TryGetValue(o, out Object m)) f.SetValue(c, m);
				else if (v is Array a && !a.GetType().GetElementType().IsValueType)
				{
					Array na = (Array)a.Clone();
					for (int i = 0; i < na.Length; i++)
					{
						if (na.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) na.SetValue(me, i);
					}
					f.SetValue(c, na);
				}
				else if (v is Array va) f.SetValue(c, va.Clone());
			}
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeself = true;
		internal bool kept;
		internal bool prefab;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool root)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (root) Engine.roots.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeself; } }
		public bool activeInHierarchy
		{
			get
			{
				Transform root = transform.root;
				if (destroyed || root.gameObject.prefab || !Engine.roots.Contains(root.gameObject)) return false;
				for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.activeself) return false;
				return true;
			}
		}

		/// <summary>Deactivating stops the coroutines in the hierarchy, as in Unity.</summary>
		public void SetActive(bool value)
		{
			activeself = value;
			if (value) Wake();
			else foreach (Component c in Engine.Components(this)) if (c is MonoBehaviour m) m.StopAllCoroutines();
		}

		/// <summary>Active with all its parents, in a scene or in a prefab.</summary>
		internal bool activechain { get { return activeself && (transform.parent == null || transform.parent.gameObject.activechain); } }

		/// <summary>Runs Awake on the components in this hierarchy that have not had it, if active.</summary>
		internal void Wake()
		{
			if (Engine.loading || !activeInHierarchy) return;
			foreach (Component c in Engine.Components(this)) c.Wake();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (!Engine.loading && activeInHierarchy) c.Wake();
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T t && !c.destroyed) list.Add(t);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>()
		{
			foreach (Component c in Engine.Components(this))
			{
				if (c is T && c.gameObject.activechain) return (T)(object)c;
			}
			return default(T);
		}
		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in Engine.Components(this)) if (c is T t && c.gameObject.activechain) list.Add(t);
			return list.ToArray();
		}

		public static GameObject Find(string name)
		{
			// A path with slashes is cut to its last name and matched among Engine.Active(), so
			// "A/B" finds any object named B. Unity instead follows the path down the hierarchy.
			if (name.Contains("/")) name = name.Substring(name.LastIndexOf('/') + 1);
			foreach (GameObject g in Engine.Active()) if (g.name == name) return g;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// Any tag is accepted, and one that matches nothing gives null. Unity throws for a tag
			// that is not defined in the project.
			foreach (GameObject g in Engine.Active()) if (g.tag == tag) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject g in Engine.Active()) if (g.tag == tag) list.Add(g);
			return list.ToArray();
		}
		public bool CompareTag(string t) { return tag == t; }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		internal bool awoken;

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

		/// <summary>The stand-in's own components copy all their state; the game's only serialized fields.</summary>
		internal virtual Component CopyFor(GameObject owner)
		{
			Component n = (Component)MemberwiseClone();
			n.gameObject = owner;
			n.awoken = false;
			return n;
		}

		internal void Wake()
		{
			if (awoken) return;
			awoken = true;
			Engine.Fill(this);
			Engine.Call(this, "Awake");
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class Coroutine : YieldInstruction
	{
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitfor;
		internal bool done;
		internal int frame;
		internal float until;
		internal MonoBehaviour owner;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal List<Coroutine> routines = new List<Coroutine>();

		internal override Component CopyFor(GameObject owner)
		{
			if (GetType().Assembly == typeof(MonoBehaviour).Assembly)
			{
				MonoBehaviour m = (MonoBehaviour)base.CopyFor(owner);
				m.started = false;
				m.routines = new List<Coroutine>();
				return m;
			}
			MonoBehaviour n = (MonoBehaviour)Activator.CreateInstance(GetType());
			n.gameObject = owner;
			n.enabled = enabled;
			foreach (FieldInfo f in Engine.Fields(GetType())) f.SetValue(n, f.GetValue(this));
			return n;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this };
			c.stack.Push(routine);
			routines.Add(c);
			Engine.Step(c);
			return c;
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in routines) c.done = true;
			routines.Clear();
		}
		public void StopCoroutine(Coroutine c) { if (c != null) { c.done = true; routines.Remove(c); } }
		/// <summary>
		/// Always false in this stub, which has no Invoke. Unity reports whether Invoke calls are
		/// pending on this behaviour.
		/// </summary>
		public bool IsInvoking() { return false; }
	}

	public enum Space { World, Self }

	public class Transform : Component
	{
		internal Transform parentt;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal override Component CopyFor(GameObject owner) { throw new InvalidOperationException(); }

		public Transform parent
		{
			get { return parentt; }
			set { SetParent(value, true); }
		}
		public Transform root { get { return parentt == null ? this : parentt.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }

		public Vector3 position
		{
			get { return parentt == null ? localPosition : parentt.TransformPoint(localPosition); }
			set { localPosition = parentt == null ? value : parentt.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentt == null ? localRotation : parentt.rotation * localRotation; }
			set { localRotation = parentt == null ? value : Quaternion.Inverse(parentt.rotation) * value; }
		}
		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}
		public Vector3 lossyScale { get { return parentt == null ? localScale : Vector3.Scale(parentt.lossyScale, localScale); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return parentt == null ? v : parentt.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = parentt == null ? p : parentt.InverseTransformPoint(p);
			v = Quaternion.Inverse(localRotation) * (v - localPosition);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if (parentt != null) parentt.children.Remove(this);
			else Engine.roots.Remove(gameObject);
			parentt = p;
			if (p != null) p.children.Add(this);
			else Engine.roots.Add(gameObject);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
			gameObject.Wake();
		}

		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}
		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.Self ? rotation * translation : translation);
		}
	}
}
