// Stand-in for the Unity engine: Component (a part of a GameObject), Behaviour (a component
// that can be enabled and disabled) and the exception for a destroyed one.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _go;

		/// <summary>
		/// As in Unity, reading it from a destroyed component throws.
		/// </summary>
		public GameObject gameObject { get { if (_destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it."); return _go; } }
		public Transform transform { get { return _go._transform; } }
		public string tag { get { return _go.tag; } set { _go.tag = value; } }
		public bool CompareTag(string tag) { return _go.CompareTag(tag); }
		public T GetComponent<T>() { return _go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _go.GetComponent(type); }
		public T[] GetComponents<T>() { return _go.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return _go.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false) { return _go.GetComponentInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _go.GetComponentsInChildren<T>(includeInactive); }
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}

	public class Behaviour : Component
	{
		[SerializeField]
		internal bool _enabled = true;

		/// <summary>
		/// Turning it on or off sends OnEnable/OnDisable to an awake behaviour on an active object.
		/// </summary>
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				MonoBehaviour b = this as MonoBehaviour;
				if ((object)b != null && b._awoken && !b._destroyed && _go.activeInHierarchy)
					b.Send(value ? Msg.OnEnable : Msg.OnDisable);
			}
		}

		public bool isActiveAndEnabled { get { return _enabled && _go.activeInHierarchy; } }
	}
}
