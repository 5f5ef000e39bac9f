// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour and UIBehaviour.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		GameObject owner;
		internal void Attach(GameObject go) => owner = go;

		public GameObject gameObject => owner;
		public Transform transform => owner?.transform;
		public override string name { get => owner != null ? owner.name : base.name; set { if (owner != null) owner.name = value; else base.name = value; } }
		public string tag { get => owner.tag; set => owner.tag = value; }
		public bool CompareTag(string t) => owner.tag == t;

		public T GetComponent<T>() => owner.GetComponent<T>();
		public Component GetComponent(Type type) => owner.GetComponent(type);
		public T[] GetComponents<T>() => owner.GetComponents<T>();
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
		public Component GetComponentInChildren(Type type) => owner.GetComponentInChildren(type);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);

		public void SendMessage(string methodName) => owner.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => owner.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => owner.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => owner.SendMessage(methodName, value, options);
	}

	// Any Behaviour (scripts and the engine's own behaviours) gets Awake, OnEnable, Start, Update,
	// OnDisable and OnDestroy by name, at any visibility.
	public class Behaviour : Component
	{
		bool isEnabled = true;
		bool onEnableCalled;
		internal bool awoken, started;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (!awoken || destroyed || !gameObject.activeInHierarchy) return;
				if (value) Enable(); else Disable();
			}
		}
		public bool isActiveAndEnabled => !destroyed && isEnabled && gameObject.activeInHierarchy;
		internal void SetEnabledSilently(bool value) => isEnabled = value;

		// The object is (or became) active in the hierarchy.
		internal void Activated()
		{
			if (!awoken)
			{
				awoken = true;
				// Unity itself sends Awake and the other lifecycle messages only to MonoBehaviour
				// scripts, not to engine behaviours such as AudioSource, which get them here.
				Engine.Call(this, "Awake");
			}
			if (isEnabled && !destroyed && gameObject.activeInHierarchy) Enable();
		}

		internal void Deactivated()
		{
			Disable();
			(this as MonoBehaviour)?.StopAllCoroutines();
		}

		void Enable()
		{
			if (onEnableCalled) return;
			onEnableCalled = true;
			Engine.Call(this, "OnEnable");
			if (!started) Engine.pendingStarts.Add(this);
		}

		internal void Disable()
		{
			if (!onEnableCalled) return;
			onEnableCalled = false;
			Engine.Call(this, "OnDisable");
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value, out object[] args);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutine((IEnumerator)m.Invoke(this, args), methodName);
		}

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!gameObject.activeInHierarchy || destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, methodName);
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == (object)this && c.root == routine).ToArray()) c.Stop();
		}
		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == (object)this) routine.Stop();
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == (object)this && c.methodName == methodName).ToArray()) c.Stop();
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == (object)this).ToArray()) c.Stop();
		}

		// Runs the method by name after `time` seconds of game time.
		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.timeAsDouble + time));
	}
}

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		public virtual bool IsActive() => isActiveAndEnabled;
	}
}
