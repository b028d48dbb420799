// Stand-in for the Unity engine: GameObject (name, tag, active state, components, the Find
// functions), plus MakePrefab/isPrefab, the stand-in's way to hold inert prefab templates.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal Transform _transform;
		internal List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _keep;
		internal bool _prefab;
		internal string _tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			_name = name;
			_transform = new Transform();
			Attach(_transform);
			StubHost._gameObjects.Add(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get { return _tag; } set { _tag = value; } }
		public bool CompareTag(string tag) { return _tag == tag; }
		public bool activeSelf { get { return _activeSelf; } }

		/// <summary>
		/// False when this object or a parent is inactive, or when it belongs to a prefab.
		/// </summary>
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = _transform; (object)t != null; t = t._parent)
				{
					if (!t._go._activeSelf || t._go._prefab)
						return false;
				}
				return true;
			}
		}

		public bool isPrefab
		{
			get
			{
				for (Transform t = _transform; (object)t != null; t = t._parent)
				{
					if (t._go._prefab)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Stand-in only: makes this object and its children an inert template (no Awake, Start,
		/// Update, not found by the Find functions or Physics2D, kept through scene switches) for
		/// Instantiate; clones are ordinary live objects.
		/// </summary>
		public GameObject MakePrefab()
		{
			Reactivate(this, () => _prefab = true);
			return this;
		}

		public void SetActive(bool value)
		{
			if (_activeSelf != value)
				Reactivate(this, () => _activeSelf = value);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>
		/// Awake (and OnEnable) run at once on an active object, except while the host builds a
		/// scene: then they run when the scene is built.
		/// </summary>
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
				return SwapTransform(type);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			MonoBehaviour b = c as MonoBehaviour;
			if ((object)b != null && !StubHost._loading && activeInHierarchy)
				b.Wake();
			return c;
		}

		internal void Attach(Component c)
		{
			c._go = this;
			_components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if ((object)b != null)
				StubHost._behaviours.Add(b);
		}

		/// <summary>
		/// Adding a RectTransform replaces the Transform, as Unity does.
		/// </summary>
		Transform SwapTransform(Type type)
		{
			Transform o = _transform;
			if (type.IsInstanceOfType(o))
				return o;
			Transform n = (Transform)Activator.CreateInstance(type, true);
			n._go = this;
			n._localPosition = o._localPosition;
			n._localRotation = o._localRotation;
			n._localScale = o._localScale;
			n._parent = o._parent;
			n._children = o._children;
			foreach (Transform c in n._children)
				c._parent = n;
			if ((object)n._parent != null)
				n._parent._children[n._parent._children.IndexOf(o)] = n;
			_components[0] = n;
			_transform = n;
			o._destroyed = true;
			return n;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in _components)
			{
				if (type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in _components)
			{
				if (c is T)
					list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

		/// <summary>
		/// Depth first, this object first; inactive objects are skipped unless includeInactive.
		/// </summary>
		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			if (!includeInactive && !activeInHierarchy)
				return null;
			Component c = GetComponent(type);
			if ((object)c != null)
				return c;
			foreach (Transform t in _transform._children)
			{
				c = t._go.GetComponentInChildren(type, includeInactive);
				if ((object)c != null)
					return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<GameObject> all = new List<GameObject>();
			Collect(all);
			List<T> list = new List<T>();
			foreach (GameObject g in all)
			{
				if (includeInactive || g.activeInHierarchy)
					list.AddRange(g.GetComponents<T>());
			}
			return list.ToArray();
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject g in StubHost._gameObjects)
			{
				if (!g._destroyed && g._name == name && g.activeInHierarchy)
					return g;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in StubHost._gameObjects)
			{
				if (!g._destroyed && g._tag == tag && g.activeInHierarchy)
					return g;
			}
			return null;
		}


		internal void Collect(List<GameObject> list)
		{
			list.Add(this);
			foreach (Transform t in _transform._children)
				t._go.Collect(list);
		}

		/// <summary>
		/// Applies a change to the hierarchy, then sends Awake/OnEnable or OnDisable to the
		/// behaviours whose activeInHierarchy it turned (deactivation also stops coroutines).
		/// </summary>
		internal static void Reactivate(GameObject root, Action change)
		{
			List<GameObject> all = new List<GameObject>();
			root.Collect(all);
			bool[] was = new bool[all.Count];
			for (int i = 0; i < all.Count; i++)
				was[i] = all[i].activeInHierarchy;
			change();
			for (int i = 0; i < all.Count; i++)
			{
				if (!all[i]._destroyed && all[i].activeInHierarchy != was[i])
					all[i].ActiveChanged(!was[i]);
			}
		}

		void ActiveChanged(bool active)
		{
			foreach (Component c in _components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if ((object)b == null || b._destroyed)
					continue;
				if (!active)
				{
					StubHost.StopCoroutines(b);
					if (b._awoken && b._enabled)
						b.Send(Msg.OnDisable);
				}
				else if (!b._awoken)
				{
					if (!StubHost._loading)
						b.Wake();
				}
				else if (b._enabled)
					b.Send(Msg.OnEnable);
			}
		}
	}
}
