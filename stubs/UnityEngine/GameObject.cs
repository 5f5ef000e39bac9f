// Stand-in for the Unity engine: GameObject (components, activation, messages, find).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool dontDestroyOnLoad;
		bool selfActive = true;
		Transform tr;

		/// <summary>
		/// Any string is accepted as a tag here; Unity throws when a tag not defined in the project
		/// is assigned.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform => tr;
		public GameObject gameObject => this;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true, false) { }
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool active, bool rect)
		{
			this.name = name;
			selfActive = active;
			tr = rect ? new RectTransform() : new Transform();
			tr.Attach(this);
			components.Add(tr);
			Engine.gameObjects.Add(this);
		}

		// ---- activation ----
		public bool activeSelf => selfActive;
		public bool activeInHierarchy => !destroyed && selfActive && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
		public bool active { get => activeInHierarchy; set => SetActive(value); }
		public bool CompareTag(string t) => tag == t;

		public void SetActive(bool value)
		{
			// A destroyed object silently ignores SetActive here, where Unity throws a
			// MissingReferenceException.
			if (destroyed || selfActive == value) return;
			bool before = activeInHierarchy;
			selfActive = value;
			bool after = activeInHierarchy;
			if (before != after)
			{
				if (after) HierarchyActivated(); else HierarchyDeactivated();
			}
		}

		// Awake/OnEnable for every script in this now-active subtree (parents before children).
		internal void HierarchyActivated()
		{
			foreach (Component c in components.ToArray())
				if (c is Behaviour b && !b.destroyed && activeInHierarchy) b.Activated();
			foreach (Transform child in tr.children.ToArray())
				if (child.gameObject.selfActive && activeInHierarchy) child.gameObject.HierarchyActivated();
		}

		// OnDisable for every script in the subtree that just left the active hierarchy.
		internal void HierarchyDeactivated()
		{
			foreach (Component c in components.ToArray())
				if (c is Behaviour b && !b.destroyed) b.Deactivated();
			foreach (Transform child in tr.children.ToArray())
				if (child.gameObject.selfActive) child.gameObject.HierarchyDeactivated();
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return tr;
			if (type == typeof(RectTransform)) return MakeRectTransform();
			Component c = AddComponentSilently(type);
			if (c is Behaviour b && activeInHierarchy) b.Activated();
			return c;
		}

		// Creates and attaches a component without running its lifecycle.
		internal Component AddComponentSilently(Type type)
		{
			if (typeof(EventSystems.UIBehaviour).IsAssignableFrom(type) || type == typeof(RectTransform))
				MakeRectTransform();
			if (type == typeof(RectTransform)) return tr;
			Component c = (Component)Activator.CreateInstance(type, true);
			FillSerializedDefaults(c);
			c.Attach(this);
			components.Add(c);
			if (c is Behaviour b) Engine.behaviours.Add(b);
			return c;
		}

		// A UI object's Transform becomes a RectTransform that takes its place in the hierarchy.
		RectTransform MakeRectTransform()
		{
			if (tr is RectTransform rt) return rt;
			RectTransform r = new RectTransform();
			r.Attach(this);
			r.ReplaceTransform(tr);
			tr.destroyed = true;
			components[components.IndexOf(tr)] = r;
			tr = r;
			return r;
		}

		internal void RemoveComponent(Component c) => components.Remove(c);

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
		public Component[] GetComponents(Type type) => components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();

		// Unity's default: only active objects are searched.
		public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);
		public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return null;
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in tr.children)
			{
				c = child.gameObject.GetComponentInChildren(type, includeInactive);
				if (c != null) return c;
			}
			return null;
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}
		void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			list.AddRange(GetComponents<T>());
			foreach (Transform child in tr.children)
				child.gameObject.CollectInChildren(list, includeInactive);
		}

		// ---- messages ----
		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed)
						received |= Engine.Message(mb, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ---- find (active objects only) ----
		public static GameObject Find(string name) =>
			Engine.gameObjects.FirstOrDefault(go => !go.destroyed && go.name == name && go.activeInHierarchy);
	}
}
