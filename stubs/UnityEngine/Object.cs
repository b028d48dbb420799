// Stand-in for the Unity engine: Object, the base of every engine object, with Unity's null rules
// (a destroyed object equals null and reads false), Instantiate (a clone of the whole hierarchy),
// Destroy and DontDestroyOnLoad; also ScriptableObject and the SerializeField attribute.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public class Object
	{
		static int _nextId;
		static readonly Dictionary<Type, FieldInfo[]> _serialized = new Dictionary<Type, FieldInfo[]>();

		int _id = ++_nextId;
		internal bool _destroyed;
		internal string _name = "";

		public string name
		{
			get { Component c = this as Component; return (object)c != null && (object)c._go != null ? c._go._name : _name; }
			set { Component c = this as Component; if ((object)c != null && (object)c._go != null) c._go._name = value; else _name = value; }
		}

		public override int GetHashCode() { return _id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
				return false;
			return Same(this, (Object)other);
		}

		/// <summary>
		/// Unity's comparison: null and a destroyed object are equal; two live objects only when
		/// they are the same.
		/// </summary>
		static bool Same(Object a, Object b)
		{
			bool aNull = (object)a == null, bNull = (object)b == null;
			if (aNull && bNull)
				return true;
			if (bNull)
				return a._destroyed;
			if (aNull)
				return b._destroyed;
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object a, Object b) { return Same(a, b); }
		public static bool operator !=(Object a, Object b) { return !Same(a, b); }
		public static implicit operator bool(Object o) { return !Same(o, null); }

		public static Object Instantiate(Object original) { return Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, position, rotation); }

		/// <summary>
		/// Takes effect at the end of the frame (or t seconds later); until then the object still
		/// compares unequal to null.
		/// </summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if ((object)obj != null)
				StubHost.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if ((object)obj != null)
				StubHost.DestroyNow(obj);
		}

		/// <summary>
		/// Keeps a root object (and its children) through scene switches.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?._go;
			if ((object)g != null)
				g._keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject g in StubHost._gameObjects)
			{
				if (g._destroyed || !g.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(g))
					return g;
				Component c = g.GetComponent(type);
				if ((object)c != null)
					return c;
			}
			return null;
		}

		/// <summary>
		/// Clones the hierarchy of a GameObject (or of a component's GameObject): new objects and
		/// component instances (their field initialisers run), serialized fields copied with the
		/// references inside the hierarchy pointing at the clone's counterparts, then Awake.
		/// </summary>
		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?._go;
			if ((object)src == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy._id = ++_nextId;
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> made = new List<GameObject>();
			GameObject root = CloneTree(src, null, map, made);
			root._name = src._name + "(Clone)";
			root._transform._localPosition = position ?? src._transform.position;
			root._transform._localRotation = rotation ?? src._transform.rotation;
			foreach (KeyValuePair<Object, Object> p in map)
			{
				if (p.Key is Component && !(p.Key is Transform))
					foreach (FieldInfo f in SerializedFields(p.Key.GetType()))
						f.SetValue(p.Value, CopyValue(f.GetValue(p.Key), map));
			}
			foreach (GameObject g in made)
				StubHost.Wake(g);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
		{
			GameObject g = new GameObject(src._name);
			made.Add(g);
			g._tag = src._tag;
			g._activeSelf = src._activeSelf;
			Transform s = src._transform, t = (Transform)g.AddComponent(s.GetType());
			t._localPosition = s._localPosition;
			t._localRotation = s._localRotation;
			t._localScale = s._localScale;
			if ((object)parent != null)
			{
				t._parent = parent;
				parent._children.Add(t);
			}
			map[src] = g;
			map[s] = t;
			foreach (Component c in src._components)
			{
				if (c is Transform)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in s._children)
				CloneTree(child._go, t, map, made);
			return g;
		}

		/// <summary>
		/// The fields Unity would serialize: public or [SerializeField], not [NonSerialized], of a
		/// type it can store (values, strings, engine objects, [Serializable] classes, arrays and
		/// lists of those).
		/// </summary>
		internal static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] fields;
			if (_serialized.TryGetValue(type, out fields))
				return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.IsPublic && !f.IsInitOnly && !f.IsNotSerialized || f.IsDefined(typeof(SerializeField), true)) && Storable(f.FieldType))
						list.Add(f);
				}
			}
			return _serialized[type] = list.ToArray();
		}

		static bool Storable(Type t)
		{
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Storable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Storable(t.GetGenericArguments()[0]);
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType)
				return v;
			Object o = v as Object;
			if ((object)o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = v.GetType();
			Array a = v as Array;
			if (a != null)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			IList l = v as IList;
			if (l != null)
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in l)
					n.Add(CopyValue(e, map));
				return n;
			}
			object c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			foreach (FieldInfo f in SerializedFields(t))
				f.SetValue(c, CopyValue(f.GetValue(v), map));
			return c;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
	}
}
