// Stand-in for the Unity engine: Object (null rule, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value ?? ""; }

		// Unity's null rule: a destroyed object equals null and is false.
		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

		// ---- Instantiate ----
		public static Object Instantiate(Object original) => Clone(original, null, false, null);
		public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Clone(original, parent, instantiateInWorldSpace, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, (position, rotation));
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, true, (position, rotation));
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, (position, rotation));
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, true, (position, rotation));

		static Object Clone(Object original, Transform parent, bool worldStays, (Vector3, Quaternion)? pose)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (srcRoot == null)
			{
				// A plain asset (material, texture...): a field-by-field copy.
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(srcRoot, map);
			root.name = srcRoot.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component sc && !(sc is Transform))
					CopyFields(sc, (Component)pair.Value, map);
			Transform t = root.transform, st = srcRoot.transform;
			if (parent != null)
				t.SetParent(parent, false);
			if (pose.HasValue)
			{
				t.position = pose.Value.Item1;
				t.rotation = pose.Value.Item2;
			}
			else if (parent == null || worldStays)
			{
				t.position = st.position;
				t.rotation = st.rotation;
			}
			if (root.activeInHierarchy)
				root.HierarchyActivated();
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name, src.activeSelf, src.transform is RectTransform);
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.CopyLocalFrom(src.transform);
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component nc = go.AddComponentSilently(c.GetType());
				map[c] = nc;
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cc = CopyTree(child.gameObject, map);
				cc.transform.AttachTo(go.transform);
			}
			return go;
		}

		// The engine's own base types keep their state themselves; everything below them is copied.
		static readonly HashSet<Type> coreTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform) };

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Behaviour sb)
				((Behaviour)dst).SetEnabledSilently(sb.enabled);
			// Every instance field below the engine base types is copied, private ones included,
			// unless it is readonly or marked NonSerialized. Unity's clone carries only public or
			// [SerializeField] fields, so a plain private field there keeps the value its own
			// initializer gave the new object.
			for (Type t = src.GetType(); t != null && !coreTypes.Contains(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly)
						f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		// References into the original's hierarchy are re-pointed at the copy; arrays, lists and
		// [Serializable] plain classes are copied as Unity's serializer would; anything else is shared.
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType)
				return v;
			if (v is Object)
				return map.TryGetValue(v, out object mapped) ? mapped : v;
			if (map.TryGetValue(v, out object done))
				return done;
			// A listener wired to a script inside the hierarchy (as the inspector wires a Button) calls the copy.
			if (v is Delegate d && d.Target != null && map.TryGetValue(d.Target, out object target))
				return Delegate.CreateDelegate(d.GetType(), target, d.Method);
			Type t = v.GetType();
			if (v is Array a)
			{
				Array na = (Array)a.Clone();
				map[v] = na;
				for (int i = 0; i < a.Length; i++)
					na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (object e in (IList)v)
					nl.Add(CopyValue(e, map));
				return nl;
			}
			if (IsPlainSerializable(t))
			{
				object n = Activator.CreateInstance(t, true);
				map[v] = n;
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsDefined(typeof(NonSerializedAttribute), false))
							f.SetValue(n, CopyValue(f.GetValue(v), map));
				return n;
			}
			// Any other reference, such as a Dictionary or a class without [Serializable], ends up
			// shared by the original and the clone. Unity skips such fields, so its clone keeps
			// the value its own initializer made.
			return v;
		}

		// A [Serializable] class of the game's own (not an engine object, delegate or .NET type).
		static bool IsPlainSerializable(Type t) =>
			t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
			&& !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System") && t.GetConstructor(Type.EmptyTypes) != null;

		// As Unity's serializer does for a new script: serialized string, array, List and
		// [Serializable] class fields that are null start as "", empty, or a new instance.
		internal static void FillSerializedDefaults(object o, int depth = 0)
		{
			Type type = o.GetType();
			if (depth > 7 || type.Assembly == typeof(Object).Assembly) return;
			for (Type t = type; t != null && !coreTypes.Contains(t) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(o) != null) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(o, "");
					else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
					else if (IsPlainSerializable(ft))
					{
						object n = Activator.CreateInstance(ft);
						FillSerializedDefaults(n, depth + 1);
						f.SetValue(o, n);
					}
				}
		}

		// ---- Destroy ----
		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, Time.timeAsDouble + t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// Given a child object, this stub marks that child's whole root hierarchy to survive
			// loading; Unity applies DontDestroyOnLoad only to root objects and logs a warning for
			// a child.
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		// ---- Find (active objects only, as Unity does) ----
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.gameObjects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}
}
