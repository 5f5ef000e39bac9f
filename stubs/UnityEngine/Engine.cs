// Stand-in for the Unity engine: the frame loop (Engine), Time and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	// What Unity's player loop does, driven by the start and the tests.
	public static class Engine
	{
		public static int frameCount { get; private set; }
		// Exceptions thrown by scripts; like Unity, the engine logs them and carries on.
		public static readonly List<Exception> exceptions = new List<Exception>();

		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Behaviour> pendingStarts = new List<Behaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(MonoBehaviour target, string method, double time)> invokes = new List<(MonoBehaviour, string, double)>();
		static readonly List<(Object obj, double time)> destroys = new List<(Object, double)>();

		public static GameObject[] AllGameObjects() => gameObjects.Where(go => !go.destroyed).ToArray();

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) Frame();
		}
		public static void RunSeconds(float seconds) => Run((int)Math.Ceiling(seconds / Time.step - 1e-4));

		// One frame: Starts, Updates, coroutines, Invokes, triggers, destroys, then a pending scene load.
		public static void Frame()
		{
			frameCount++;
			Time.Advance();
			Input.BeginFrame();
			while (pendingStarts.Count > 0)
			{
				Behaviour[] starts = pendingStarts.ToArray();
				pendingStarts.Clear();
				foreach (Behaviour b in starts)
					if (!b.started && b.isActiveAndEnabled)
					{
						b.started = true;
						Call(b, "Start");
					}
			}
			foreach (Behaviour b in behaviours.ToArray())
				if (b.started && b.isActiveAndEnabled) Call(b, "Update");
			foreach (Coroutine c in coroutines.ToArray())
				c.Resume();
			RunInvokes();
			// Trigger messages are checked here once per rendered frame, after Update and the
			// coroutines, whereas Unity sends them from its fixed-step physics phase before
			// Update.
			Physics.CheckTriggers();
			RunDestroys();
			SceneManager.RunPendingLoad();
			behaviours.RemoveAll(b => b.destroyed);
		}

		static void RunInvokes()
		{
			var due = invokes.Where(i => i.time <= Time.timeAsDouble + 1e-6).ToList();
			invokes.RemoveAll(due.Contains);
			foreach (var i in due)
				if (!i.target.destroyed)
				{
					MethodInfo m = FindMethod(i.target.GetType(), i.method, null, out object[] args);
					if (m == null) Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
					else Invoke(i.target, m, args);
				}
		}

		// ---- destroying ----
		internal static void ScheduleDestroy(Object obj, double time) => destroys.Add((obj, time));

		static void RunDestroys()
		{
			while (true)
			{
				var due = destroys.Where(d => d.time <= Time.timeAsDouble + 1e-6).ToList();
				if (due.Count == 0) return;
				destroys.RemoveAll(due.Contains);
				foreach (var d in due) DestroyNow(d.obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) go.HierarchyDeactivated();
				CallOnDestroy(go);
				go.transform.Detach();
				MarkDestroyed(go);
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component c)
			{
				if (c is Behaviour b)
				{
					b.Disable();
					if (b.awoken) Call(b, "OnDestroy");
					(b as MonoBehaviour)?.StopAllCoroutines();
				}
				c.destroyed = true;
				c.gameObject.RemoveComponent(c);
			}
			else
				obj.destroyed = true;
		}

		static void CallOnDestroy(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour b && b.awoken && !b.destroyed) Call(b, "OnDestroy");
			foreach (Transform child in go.transform.children.ToArray())
				CallOnDestroy(child.gameObject);
		}

		static void MarkDestroyed(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray())
				MarkDestroyed(child.gameObject);
			foreach (Component c in go.components)
			{
				(c as MonoBehaviour)?.StopAllCoroutines();
				c.destroyed = true;
			}
			go.destroyed = true;
			gameObjects.Remove(go);
		}

		// Clears every object (no callbacks), time, input, prefs, logs and pending work.
		public static void Reset()
		{
			foreach (GameObject go in gameObjects)
			{
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			gameObjects.Clear();
			behaviours.Clear();
			pendingStarts.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			exceptions.Clear();
			frameCount = 0;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.DeleteAll();
			Physics.Reset();
			SceneManager.Reset();
			Debug.logs.Clear();
			Application.openedURLs.Clear();
			Screen.ResetDefaults();
			Application.ResetPlatformDefaults();
			Random.ResetDefaults();
		}

		// ---- calling scripts by name ----
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		// Methods of that name, any visibility, most derived first.
		static MethodInfo[] Methods(Type type, string name)
		{
			if (!methodCache.TryGetValue((type, name), out MethodInfo[] found))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
				methodCache[(type, name)] = found = list.ToArray();
			}
			return found;
		}

		internal static MethodInfo FindMethod(Type type, string name, object value, out object[] args)
		{
			MethodInfo zero = null, one = null;
			foreach (MethodInfo m in Methods(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) zero ??= m;
				else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)) one ??= m;
			}
			args = one != null && (value != null || zero == null) ? new[] { value } : null;
			return args != null ? one : zero;
		}

		// A lifecycle message (no argument).
		static readonly Dictionary<(Type, string), MethodInfo> callCache = new Dictionary<(Type, string), MethodInfo>();
		internal static void Call(Behaviour b, string name)
		{
			if (!callCache.TryGetValue((b.GetType(), name), out MethodInfo m))
				callCache[(b.GetType(), name)] = m = Methods(b.GetType(), name).FirstOrDefault(c => c.GetParameters().Length == 0);
			if (m != null) Invoke(b, m, null);
		}

		// A message with an optional argument (SendMessage, OnTriggerEnter); false if no such method.
		internal static bool Message(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, value, out object[] args);
			if (m == null) return false;
			Invoke(mb, m, args);
			return true;
		}

		static void Invoke(Behaviour b, MethodInfo m, object[] args)
		{
			object result;
			try { result = m.Invoke(b, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); return; }
			// Any message method that returns an enumerator is run as a coroutine here; Unity
			// allows that for Start and the trigger and collision messages but not for Awake or
			// Update.
			if (result is IEnumerator routine && b is MonoBehaviour mb && !mb.destroyed)
				mb.StartCoroutine(routine);
		}

		internal static void Report(Exception e)
		{
			exceptions.Add(e);
			Debug.LogException(e);
		}
	}

	public static class Time
	{
		/// <summary>
		/// Every frame lasts exactly a sixtieth of a second (times timeScale), while Unity's
		/// deltaTime is the measured length of the previous frame.
		/// </summary>
		internal const double step = 1.0 / 60;
		static double gameTime, realTime;
		static float scale = 1;

		public static float timeScale { get => scale; set => scale = Math.Max(0, value); }
		public static float time => (float)gameTime;
		internal static double timeAsDouble => gameTime;
		public static float deltaTime => (float)(step * scale);
		/// <summary>
		/// This advances by the same fixed step each frame, unlike Unity, where it follows
		/// wall-clock time.
		/// </summary>
		public static float realtimeSinceStartup => (float)realTime;
		public static int frameCount => Engine.frameCount;

		internal static void Advance()
		{
			gameTime += step * scale;
			realTime += step;
		}
		internal static void Reset()
		{
			gameTime = realTime = 0;
			scale = 1;
		}
	}

	public static class Debug
	{
		// Every Log/LogWarning/LogError/print line, in order.
		public static readonly List<string> logs = new List<string>();

		public static void Log(object message) => Write(message, "");
		public static void Log(object message, Object context) => Write(message, "");
		public static void LogWarning(object message) => Write(message, "Warning: ");
		public static void LogWarning(object message, Object context) => Write(message, "Warning: ");
		public static void LogError(object message) => Write(message, "Error: ");
		public static void LogError(object message, Object context) => Write(message, "Error: ");
		public static void LogException(Exception e) => Write(e, "Error: ");

		static void Write(object message, string prefix)
		{
			string text = message == null ? "Null" : message.ToString();
			logs.Add(text);
			Console.WriteLine(prefix + text);
		}
	}
}
