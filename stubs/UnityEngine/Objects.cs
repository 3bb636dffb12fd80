// Stand-in for the Unity engine (not Unity): objects, components, scripts and the transform tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyedSelf;
		string objectName = string.Empty;
		public virtual string name { get { return objectName; } set { objectName = value; } }
		internal virtual bool isDestroyed { get { return destroyedSelf; } }

		static bool IsNull(Object o) { return (object)o == null || o.isDestroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override string ToString() { return name; }

		/// <summary>Takes effect at the end of the frame; a GameObject takes its children with it.</summary>
		public static void Destroy(Object obj) { if ((object)obj != null) Host.destroyQueue.Add(obj); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T copy = Instantiate(original);
			Transform t = copy is GameObject ? ((GameObject)(object)copy).transform : ((Component)(object)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		/// <summary>A prefab: an asset, not part of the scene; it is only copied.</summary>
		internal bool isAsset;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObjectRef = this;
			components.Add(transform);
			Host.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy { get { return activeSelfValue && !isDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Turning the object on only queues OnEnable for the next Host.Step, and turning it off
		/// sends nothing. Unity calls OnEnable, and Awake if it has not yet run, during SetActive
		/// itself, and it calls OnDisable when the object is deactivated.
		/// </summary>
		public void SetActive(bool value)
		{
			if (value == activeSelfValue) return;
			bool wasActive = activeInHierarchy;
			activeSelfValue = value;
			if (!wasActive && activeInHierarchy) MarkEnabled(transform);
		}

		static void MarkEnabled(Transform t)
		{
			if (!t.gameObject.activeSelfValue) return;
			foreach (Component c in t.gameObject.components)
				if (c is MonoBehaviour) ((MonoBehaviour)c).needsEnable = true;
			foreach (Transform child in t.children) MarkEnabled(child);
		}

		/// <summary>
		/// The new script's Awake, OnEnable and Start wait for the next Host.Step, while Unity runs
		/// Awake and OnEnable inside AddComponent when the object is active.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObjectRef = this;
			components.Add(c);
			return c;
		}

		/// <summary>The first component that is a T.</summary>
		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T && !c.destroyedSelf) return (T)c;
			return null;
		}

		/// <summary>Calls the named method, at any access level, on every script of this object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			// Unity sends no message to an object that is not active in the hierarchy.
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour && !c.destroyedSelf)
						received |= Messages.Call(c, methodName, value, true);
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal void SendMessageIfAny(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.isDestroyed) Messages.Call(c, methodName, value, value != null);
		}

		/// <summary>Active objects only.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Host.objects)
				if (g.name == name && !g.isAsset && g.activeInHierarchy) return g;
			return null;
		}

		/// <summary>
		/// A tag that no object carries gives null here, but Unity throws for a tag that is not
		/// defined in the project's tag list.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in Host.objects)
				if (g.tag == tag && !g.isAsset && g.activeInHierarchy) return g;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject gameObjectRef;
		public GameObject gameObject { get { return gameObjectRef; } }
		public Transform transform { get { return gameObjectRef.transform; } }
		public override string name { get { return gameObjectRef.name; } set { gameObjectRef.name = value; } }
		public string tag { get { return gameObjectRef.tag; } set { gameObjectRef.tag = value; } }
		internal override bool isDestroyed { get { return destroyedSelf || gameObjectRef.isDestroyed; } }
		public T GetComponent<T>() where T : Component { return gameObjectRef.GetComponent<T>(); }
		public void SendMessage(string methodName, object value = null) { gameObjectRef.SendMessage(methodName, value); }
		internal virtual void AfterClone() { }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field, so disabling sends no OnDisable and re-enabling sends no second
		/// OnEnable, while Unity's enabled property sends both.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, needsEnable = true;

		public void Invoke(string methodName, float time)
		{
			Host.invokes.Add(new Host.PendingInvoke { target = this, method = methodName, time = Time.time + time });
		}

		public void CancelInvoke(string methodName)
		{
			Host.invokes.RemoveAll(i => i.target == this && i.method == methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Host.coroutines.Add(c);
			c.Advance();
			return c;
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeTime = float.MinValue;
		internal bool finished;

		internal void Advance()
		{
			if (!routine.MoveNext()) { finished = true; return; }
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			// Only WaitForSeconds delays the routine, and any other yielded value, a nested
			// Coroutine included, resumes it next frame, whereas Unity waits for a yielded
			// Coroutine to finish.
			resumeTime = wait != null ? Time.time + wait.seconds : float.MinValue;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		internal Transform parentRef;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentRef; }
			set
			{
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				if (parentRef != null) parentRef.children.Remove(this);
				parentRef = value;
				if (value != null) value.children.Add(this);
				position = pos;
				rotation = rot;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentRef == null ? local : parentRef.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentRef != null) p = parentRef.InverseTransformPoint(p);
			Vector3 r = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(r.x / localScale.x, r.y / localScale.y, r.z / localScale.z);
		}

		public Vector3 position
		{
			get { return parentRef == null ? localPosition : parentRef.TransformPoint(localPosition); }
			set { localPosition = parentRef == null ? value : parentRef.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentRef == null ? localRotation : parentRef.rotation * localRotation; }
			set { localRotation = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
		}

		public Vector3 lossyScale { get { return parentRef == null ? localScale : Vector3.Scale(parentRef.lossyScale, localScale); } }

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>Direct children only, inactive ones too.</summary>
		public Transform FindChild(string name)
		{
			// A name that holds slashes is compared whole here, while Unity's Transform.Find
			// follows it as a path.
			foreach (Transform child in children)
				if (child.name == name && !child.isDestroyed) return child;
			return null;
		}

		/// <summary>Turns about the axis in local space.</summary>
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
	}

	/// <summary>Finds and calls script messages by name, at any access level.</summary>
	internal static class Messages
	{
		static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

		static MethodInfo Find(Type type, string name, bool withValue)
		{
			string key = type.FullName + ":" + name + ":" + withValue;
			MethodInfo found;
			if (cache.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo fallback = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.GetParameters().Length > 1) continue;
					if ((m.GetParameters().Length == 1) == withValue) { found = m; break; }
					fallback = m;
				}
				if (found == null) found = fallback;
			}
			cache[key] = found;
			return found;
		}

		/// <summary>Calls the method if the script has it; a method with no parameter is called even when a value is given.</summary>
		internal static bool Call(Component target, string name, object value, bool withValue)
		{
			MethodInfo m = Find(target.GetType(), name, withValue);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { value ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			return true;
		}
	}

	/// <summary>Copies a GameObject with its children and its components' field values.</summary>
	internal static class Cloner
	{
		internal static Object Clone(Object original)
		{
			GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component) { CopyFields((Component)pair.Key, (Component)pair.Value, map); ((Component)pair.Value).AfterClone(); }
			Transform t = copy.transform;
			t.localPosition = source.transform.position;
			t.localRotation = source.transform.rotation;
			t.localScale = source.transform.lossyScale;
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.activeSelfValue = source.activeSelfValue;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null) { parent.children.Add(copy.transform); copy.transform.parentRef = parent; }
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyedSelf) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObjectRef = copy;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool engine = from.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "parentRef" || f.Name == "children" || (t == typeof(MonoBehaviour))) continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
			Array a = value as Array;
			// Lists and other reference values that are not Objects or arrays end up shared by the
			// original and the copy, while Unity's Instantiate gives the copy its own serialized
			// lists and Serializable objects.
			if (a == null) return value;
			Array copy = (Array)a.Clone();
			for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
			return copy;
		}
	}
}
