// Stand-in for Unity's Object, GameObject, Component, Behaviour and MonoBehaviour, with scene registry, Instantiate, Destroy and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	public class Object
	{
		string m_Name = string.Empty;
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		static bool IsNull(Object o) { return o is null || o.m_Destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, false, default(Vector3), default(Quaternion)); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, true, position, rotation); }

		public static void Destroy(Object obj, float t = 0f)
		{
			if (!IsNull(obj)) PlayerLoop.destroys.Add((obj, Time.time + t));
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj)) PlayerLoop.DestroyNow(obj);
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in PlayerLoop.objects.ToArray()) {
				if (!go.activeInHierarchy || go.isAsset) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool asset;
		bool m_Active = true;
		Transform m_Transform;

		/// <summary>
		/// Any string is accepted as a tag and any int as a layer here, unlike Unity, which reports
		/// an error for a tag not defined in the tag manager and for a layer outside 0 to 31.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			PlayerLoop.objects.Add(this);
			m_Transform = new Transform();
			Attach(m_Transform);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_Active; } }

		public bool activeInHierarchy
		{
			get {
				for (Transform t = m_Transform; !(t is null); t = t.parent) if (!t.gameObject.m_Active) return false;
				return true;
			}
		}

		internal bool isAsset { get { return m_Transform.root.gameObject.asset; } }

		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			m_Active = value;
			PlayerLoop.Refresh(this);
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b) PlayerLoop.behaviours.Add(b);
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) is null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			if (c is MonoBehaviour b) PlayerLoop.Refresh(b);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T t) return t;
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			T own = GetComponent<T>();
			if (own != null) return own;
			for (int i = 0; i < transform.childCount; i++) {
				T found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components) if (c is T t) list.Add(t);
			for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.CollectInChildren(list, includeInactive);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		bool Broadcast(string methodName, object parameter)
		{
			bool received = Messages.Send(this, methodName, parameter);
			var children = new List<GameObject>();
			for (int i = 0; i < transform.childCount; i++) children.Add(transform.GetChild(i).gameObject);
			foreach (GameObject child in children)
				if (child && child.m_Active) received |= child.Broadcast(methodName, parameter);
			return received;
		}

		/// <summary>
		/// Only an object whose whole name equals the argument is found here, unlike Unity, which
		/// also reads a name containing '/' as a path through parent objects.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in PlayerLoop.objects.ToArray())
				if (go.name == name && !go.m_Destroyed && go.activeInHierarchy && !go.isAsset) return go;
			return null;
		}

		/// <summary>
		/// A tag that no object carries, defined or not, gives null in this stub, unlike Unity,
		/// which throws for a tag not defined in the tag manager.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in PlayerLoop.objects.ToArray())
				if (go.tag == tag && !go.m_Destroyed && go.activeInHierarchy && !go.isAsset) return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { m_GameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set {
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour b) PlayerLoop.Refresh(b);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnabled, started, live;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy || gameObject.isAsset) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine.Start(this, routine);
		}

		public void StopCoroutine(string methodName) { Coroutine.Stop(this, methodName); }

		public void StopAllCoroutines() { Coroutine.Stop(this, null); }

		public static void print(object message) { Debug.Log(message); }
	}

	// Finds and calls script methods by name (lifecycle and messages), private ones too; the lookups are cached per type.
	static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
			return cache[(type, name)] = list.ToArray();
		}

		static readonly Dictionary<(Type, string), MethodInfo> callbacks = new Dictionary<(Type, string), MethodInfo>();

		// Lifecycle callback without parameters.
		internal static void Call(MonoBehaviour b, string name)
		{
			if (!callbacks.TryGetValue((b.GetType(), name), out MethodInfo found))
				callbacks[(b.GetType(), name)] = found = Array.Find(Methods(b.GetType(), name), m => m.GetParameters().Length == 0);
			if (found != null) Invoke(b, found, null);
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray()) {
				if (!(c is MonoBehaviour b) || b.m_Destroyed) continue;
				MethodInfo zero = null, one = null;
				foreach (MethodInfo m in Methods(b.GetType(), name)) {
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0) zero ??= m;
					else if (value == null ? !ps[0].ParameterType.IsValueType || ps[0].HasDefaultValue : ps[0].ParameterType.IsInstanceOfType(value)) one ??= m;
				}
				MethodInfo pick = value != null ? one ?? zero : zero ?? one;
				if (pick == null) continue;
				received = true;
				if (pick.GetParameters().Length == 0) Invoke(b, pick, null);
				else Invoke(b, pick, new object[] { value ?? (pick.GetParameters()[0].HasDefaultValue ? pick.GetParameters()[0].DefaultValue : null) });
			}
			return received;
		}

		static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try {
				object result = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
				if (result is IEnumerator routine) b.StartCoroutine(routine);
			} catch (Exception e) {
				Debug.LogException(e);
			}
		}
	}

	// Instantiate: clones a GameObject hierarchy, copying serialized fields deeply and remapping references inside the hierarchy.
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly engine = typeof(Object).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		internal static int building;

		internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (original is null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source is null) {
				Object copy = (Object)CopyAny(original, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone;
			building++;
			try {
				clone = CloneObject(source, map);
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Key is Component c && !(c is Transform)) CopyComponent(c, (Component)pair.Value, map);
			} finally {
				building--;
			}
			clone.name = source.name + "(Clone)";
			clone.transform.position = placed ? position : source.transform.position;
			clone.transform.rotation = placed ? rotation : source.transform.rotation;
			clone.transform.localScale = source.transform.localScale;
			PlayerLoop.Refresh(clone);
			return (Object)map[original];
		}

		static GameObject CloneObject(GameObject source, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name);
			go.SetActive(source.activeSelf);
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType());
				go.Attach(copy);
				if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
				map[c] = copy;
			}
			for (int i = 0; i < source.transform.childCount; i++) {
				Transform child = source.transform.GetChild(i);
				GameObject childCopy = CloneObject(child.gameObject, map);
				childCopy.transform.SetParent(go.transform, false);
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localRotation = child.localRotation;
				childCopy.transform.localScale = child.localScale;
			}
			return go;
		}

		static void CopyComponent(Component source, Component target, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				bool engineType = t.Assembly == engine;
				foreach (FieldInfo f in FieldsOf(t)) {
					if (engineType) {
						if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(target, CopyAny(f.GetValue(source), map, false));
					} else if (IsSerializedField(f)) {
						f.SetValue(target, CopySerialized(f.GetValue(source), map, 0));
					}
				}
			}
		}

		static FieldInfo[] FieldsOf(Type t)
		{
			if (!fieldCache.TryGetValue(t, out FieldInfo[] fields)) fieldCache[t] = fields = t.GetFields(Fields);
			return fields;
		}

		static bool IsSerializedField(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
			return IsSerializable(f.FieldType, true);
		}

		static bool IsSerializable(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.Assembly == engine) return !typeof(Delegate).IsAssignableFrom(t);
			if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowCollection && IsSerializable(t.GetGenericArguments()[0], false);
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType && t.Assembly != typeof(object).Assembly;
		}

		// Unity's serializer: values copied by field, no shared references kept, depth limited to 7.
		static object CopySerialized(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string) return value;
			if (t.Assembly == engine) return CopyAny(value, map, false);
			if (value is Array array) {
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopySerialized(array.GetValue(i), map, depth), i);
				return copy;
			}
			if (value is IList list && t.IsGenericType) {
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list) copy.Add(CopySerialized(item, map, depth));
				return copy;
			}
			if (depth >= 7) return null;
			bool ctor = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
			object result = ctor ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
				foreach (FieldInfo f in FieldsOf(bt))
					if (IsSerializedField(f)) f.SetValue(result, CopySerialized(f.GetValue(value), map, depth + 1));
			return result;
		}

		// Engine components' own state: every field copied deeply (engine classes, arrays and collections), cycles kept.
		static object CopyAny(object value, Dictionary<object, object> map, bool forceClone)
		{
			if (value == null) return null;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || value is Delegate || value is Type) return value;
			if (value is Object o && !forceClone) return map.TryGetValue(o, out object mapped) ? mapped : o;
			if (!t.IsValueType && map.TryGetValue(value, out object done)) return done;
			if (value is Array array) {
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				map[value] = copy;
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyAny(array.GetValue(i), map, false), i);
				return copy;
			}
			bool deep = t.IsValueType || t.Assembly == engine || (t.Namespace ?? "").StartsWith("System.Collections");
			if (!deep) return value;
			object result = t.IsValueType ? value : RuntimeHelpers.GetUninitializedObject(t);
			if (!t.IsValueType) map[value] = result;
			for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
				foreach (FieldInfo f in FieldsOf(bt))
					if (!f.IsStatic && !f.IsLiteral) f.SetValue(result, CopyAny(f.GetValue(value), map, false));
			return result;
		}
	}
}
