// Stand-in for the Unity engine (UnityEngine): in-memory object model (GameObject, components, messages), no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	#region Attributes

	public sealed class SerializeField : Attribute
	{
	}

	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public sealed class SpaceAttribute : Attribute
	{
	}

	#endregion

	#region Object

	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; } = "";

		/// <summary> Unity's null check: false for null and for a destroyed object, which also == null. </summary>
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

		public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);

		public static bool operator !=(Object a, Object b) => !(a == b);

		public override string ToString() => name + " (" + GetType().Name + ")";

		/// <summary>
		/// Destroys at once, so the object compares equal to null right after the call; Unity waits
		/// until the end of the current frame. Destroying a Transform is ignored here, while Unity
		/// logs an error.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (!obj)
				return;
			if (obj is GameObject go)
				go.Destroy();
			else if (obj is Component c)
			{
				if (!(c is Transform))
					c.gameObject.Remove(c);
			}
			else
				obj.destroyed = true;
		}

		/// <summary>
		/// Empty body: nothing here loads scenes, while Unity moves the target to a scene that
		/// survives scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		/// <summary> Copies the object (a component's or GameObject's whole hierarchy); fields are set before Awake. </summary>
		public static T Instantiate<T>(T original, Transform parent = null) where T : Object
		{
			return (T)Serializer.Instantiate(original, parent);
		}
	}

	public class ScriptableObject : Object
	{
		internal void Load()
		{
			Messages.Send(this, "Awake");
			Messages.Send(this, "OnEnable");
		}
	}

	#endregion

	#region GameObject

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> live = new List<GameObject>();

		internal readonly List<Component> components = new List<Component>();
		internal readonly bool inScene;
		public string tag = "Untagged";

		public GameObject(string name = "GameObject") : this(name, true)
		{
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			// Every GameObject gets a RectTransform as its transform here; Unity gives a plain
			// Transform unless the object is made for UI.
			components.Add(new RectTransform { gameObject = this });
			if (inScene)
				live.Add(this);
		}

		public Transform transform => (Transform)components[0];

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public bool CompareTag(string tag) => this.tag == tag;

		public void SetActive(bool value)
		{
			activeSelf = value;
			Refresh();
		}

		internal void Refresh()
		{
			foreach (var c in components.ToArray())
				(c as MonoBehaviour)?.Sync();
			foreach (var child in transform.children.ToArray())
				child.gameObject.Refresh();
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = Create(type);
			Serializer.FillBlanks(c);
			(c as MonoBehaviour)?.Sync();
			return c;
		}

		internal Component Create(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb && inScene)
				PlayerLoop.behaviours.Add(mb);
			return c;
		}

		internal void Remove(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				mb.Sync();
				if (mb.awoken)
					Messages.Send(mb, "OnDestroy");
				PlayerLoop.behaviours.Remove(mb);
			}
			components.Remove(c);
		}

		internal void Destroy()
		{
			foreach (var child in transform.children.ToArray())
				child.gameObject.Destroy();
			foreach (var c in components.ToArray())
			{
				if (!(c is Transform))
					Remove(c);
			}
			transform.SetParent(null, false);
			transform.destroyed = destroyed = true;
			live.Remove(this);
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
			{
				if (c is T t)
					return t;
			}
			return default;
		}

		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		private void Collect<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (var c in components)
			{
				if (c is T t)
					list.Add(t);
			}
			foreach (var child in transform.children)
				child.gameObject.Collect(list, includeInactive);
		}
	}

	#endregion

	#region Components

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public bool CompareTag(string tag) => gameObject.CompareTag(tag);

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				isEnabled = value;
				(this as MonoBehaviour)?.Sync();
			}
		}

		public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		private bool isOn;

		internal void Sync()
		{
			bool active = !destroyed && gameObject.inScene && gameObject.activeInHierarchy;
			if (active && !awoken)
			{
				awoken = true;
				Messages.Send(this, "Awake");
			}
			bool on = active && enabled && !destroyed;
			if (on != isOn)
			{
				isOn = on;
				Messages.Send(this, on ? "OnEnable" : "OnDisable");
			}
			if (!active)
				StopAllCoroutines();
		}

		public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.Start(this, routine);

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == this)
				routine.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (var c in PlayerLoop.coroutines)
			{
				if (c.owner == this)
					c.done = true;
			}
		}
	}

	#endregion

	#region Messages

	internal static class Messages
	{
		private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		public static void Send(Object target, string message)
		{
			var key = (target.GetType(), message);
			if (!cache.TryGetValue(key, out var method))
			{
				for (var t = key.Item1; t != null && method == null; t = t.BaseType)
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
				cache[key] = method;
			}
			// An exception thrown by the message leaves this call and stops the caller's loop, for
			// example the rest of a frame's Update calls; Unity logs it and goes on to the next
			// behaviour.
			if (method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null) is IEnumerator routine)
				((MonoBehaviour)target).StartCoroutine(routine);
		}
	}

	#endregion
}
