// Stand-in for the Unity engine: what is drawn (Renderer, SpriteRenderer, Sprite, Texture2D
// (blank), TextMesh, Canvas) and how the screen maps to the world (Camera, Screen 700x1200).
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField]
		bool _enabled = true;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public sealed class SpriteRenderer : Renderer
	{
		[SerializeField]
		Sprite _sprite;
		[SerializeField]
		Color _color = Color.white;

		public Sprite sprite { get { return _sprite; } set { _sprite = value; } }
		public Color color { get { return _color; } set { _color = value; } }

		/// <summary>
		/// The sprite's box in the world: its size times the lossy scale.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				if (_sprite == null)
					return base.bounds;
				Bounds b = _sprite.bounds;
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(b.center), new Vector3(Math.Abs(b.size.x * s.x), Math.Abs(b.size.y * s.y), Math.Abs(b.size.z * s.z)));
			}
		}
	}

	public sealed class Sprite : Object
	{
		Texture2D _texture;
		Rect _rect;
		Vector2 _pivot;
		float _pixelsPerUnit;

		Sprite()
		{
		}

		/// <summary>
		/// pivot is normalised (0.5, 0.5 = centre); the sprite is rect's size / pixelsPerUnit units.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { _texture = texture, _rect = rect, _pivot = pivot, _pixelsPerUnit = pixelsPerUnit };
		}

		public Texture2D texture { get { return _texture; } }
		public Rect rect { get { return _rect; } }

		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(_rect.width / _pixelsPerUnit, _rect.height / _pixelsPerUnit, 0);
				return new Bounds(new Vector3((0.5f - _pivot.x) * size.x, (0.5f - _pivot.y) * size.y, 0), size);
			}
		}
	}

	public class Texture : Object
	{
		internal int _width, _height;

		public int width { get { return _width; } }
		public int height { get { return _height; } }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			_width = width;
			_height = height;
		}
	}

	public sealed class TextMesh : Component
	{
		[SerializeField]
		string _text = "";
		[SerializeField]
		Color _color = Color.white;
		[SerializeField]
		int _fontSize;

		public string text { get { return _text; } set { _text = value; } }
		public Color color { get { return _color; } set { _color = value; } }
		public int fontSize { get { return _fontSize; } set { _fontSize = value; } }
	}

	public sealed class Canvas : Behaviour
	{
	}

	public sealed class Camera : Behaviour
	{
		[SerializeField]
		bool _orthographic = true;
		[SerializeField]
		float _orthographicSize = 5f;

		public bool orthographic { get { return _orthographic; } set { _orthographic = value; } }
		public float orthographicSize { get { return _orthographicSize; } set { _orthographicSize = value; } }

		/// <summary>
		/// The enabled camera of the first active object tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject g in StubHost._gameObjects)
				{
					if (g._destroyed || g._tag != "MainCamera" || !g.activeInHierarchy)
						continue;
					Camera c = g.GetComponent<Camera>();
					if ((object)c != null && c._enabled)
						return c;
				}
				return null;
			}
		}

		float UnitsPerPixel { get { return 2 * _orthographicSize / Screen.height; } }

		/// <summary>
		/// Orthographic: the screen's centre is the camera's place; z is the distance ahead.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - Screen.width / 2f) * UnitsPerPixel + c.x, (p.y - Screen.height / 2f) * UnitsPerPixel + c.y, p.z + c.z);
		}

	}

	public static class Screen
	{
		public static int width { get { return 700; } }
		public static int height { get { return 1200; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
