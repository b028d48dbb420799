// Stand-in for the Unity engine: 2D colliders (BoxCollider2D, a box from the transform's place
// and size) and Physics2D.OverlapPoint over the active, enabled ones.
using System;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		[SerializeField]
		Vector2 _offset;

		public Vector2 offset { get { return _offset; } set { _offset = value; } }
		public abstract bool OverlapPoint(Vector2 point);
	}

	public sealed class BoxCollider2D : Collider2D
	{
		[SerializeField]
		Vector2 _size = Vector2.one;

		public Vector2 size { get { return _size; } set { _size = value; } }

		/// <summary>
		/// The box is centred on the world position plus the scaled offset, sized by the lossy scale
		/// (turns are not taken into account).
		/// </summary>
		public override bool OverlapPoint(Vector2 point)
		{
			Vector3 s = transform.lossyScale, p = transform.position;
			return Math.Abs(point.x - p.x - offset.x * s.x) <= Math.Abs(_size.x * s.x) / 2
				&& Math.Abs(point.y - p.y - offset.y * s.y) <= Math.Abs(_size.y * s.y) / 2;
		}
	}

	public static class Physics2D
	{
		/// <summary>
		/// Of several colliders at the point, the one with the lowest z.
		/// </summary>
		public static Collider2D OverlapPoint(Vector2 point)
		{
			Collider2D best = null;
			float z = 0;
			foreach (GameObject g in StubHost._gameObjects)
			{
				if (g._destroyed || !g.activeInHierarchy)
					continue;
				foreach (Component c in g._components)
				{
					Collider2D col = c as Collider2D;
					if ((object)col == null || !col._enabled || !col.OverlapPoint(point))
						continue;
					float cz = g._transform.position.z;
					if ((object)best == null || cz < z)
					{
						best = col;
						z = cz;
					}
				}
			}
			return best;
		}
	}
}
