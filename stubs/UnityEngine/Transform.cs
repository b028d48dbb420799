// Stand-in for the Unity engine: Transform (place, turn and size relative to the parent; the
// hierarchy of children) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 _localPosition;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = Vector3.one;
		internal Transform _parent;
		internal List<Transform> _children = new List<Transform>();

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Vector3 position
		{
			get { return (object)_parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = (object)_parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)_parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = (object)_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 lossyScale { get { return (object)_parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			p = _localRotation * Vector3.Scale(_localScale, p) + _localPosition;
			return (object)_parent == null ? p : _parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if ((object)_parent != null)
				p = _parent.InverseTransformPoint(p);
			p = Quaternion.Inverse(_localRotation) * (p - _localPosition);
			return new Vector3(p.x / _localScale.x, p.y / _localScale.y, p.z / _localScale.z);
		}

		public Transform parent { get { return _parent; } set { SetParent(value, true); } }

		public Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t._parent != null)
					t = t._parent;
				return t;
			}
		}

		/// <summary>
		/// With worldPositionStays (the default, as the parent setter) the world place, turn and
		/// size are kept and the local ones recomputed.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			// Unity refuses, with an error, a new parent that is this transform or one of its
			// children; this stub has no such check, and the loop such a parent makes keeps root
			// and position from returning.
			if (ReferenceEquals(p, _parent))
				return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			GameObject.Reactivate(_go, () => {
				if ((object)_parent != null)
					_parent._children.Remove(this);
				_parent = p;
				if ((object)p != null)
					p._children.Add(this);
			});
			if (!worldPositionStays)
				return;
			position = pos;
			rotation = rot;
			Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
			_localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
		}

		public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }

		/// <summary>
		/// A child by name, or a path of names separated by '/'; inactive children count.
		/// </summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t._children)
				{
					if (c._go._name == part)
					{
						next = c;
						break;
					}
				}
				if ((object)next == null)
					return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string n) { return Find(n); }
	}

	/// <summary>
	/// Empty in this stub, unlike Unity's RectTransform, which adds anchors, a pivot and a size.
	/// </summary>
	public sealed class RectTransform : Transform
	{
	}
}
