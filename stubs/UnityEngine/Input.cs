// Stand-in for the Unity engine: Input, read by the scripts during a frame; the host queues the
// touches and keys (StubHost.Touch/Key) and each frame takes the next of each.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static readonly Queue<Touch> _touches = new Queue<Touch>();
		internal static readonly Queue<KeyCode> _keys = new Queue<KeyCode>();
		static readonly Touch[] _none = new Touch[0];
		static Touch[] _touchesNow = _none;
		static Vector3 _mouse;
		static bool _down;
		static KeyCode _key;

		public static int touchCount { get { return _touchesNow.Length; } }
		public static Touch GetTouch(int index) { return _touchesNow[index]; }
		public static Vector3 mousePosition { get { return _mouse; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == _key; }

		/// <summary>
		/// The input of a new frame; a touch also stands for the mouse, as on a device.
		/// </summary>
		internal static void Next()
		{
			_touchesNow = _none;
			_down = false;
			_key = KeyCode.None;
			if (_touches.Count > 0)
			{
				Touch t = _touches.Dequeue();
				_touchesNow = new Touch[] { t };
				_mouse = t.position;
				_down = t.phase == TouchPhase.Began;
			}
			if (_keys.Count > 0)
				_key = _keys.Dequeue();
		}

		internal static void Clear()
		{
			_touches.Clear();
			_keys.Clear();
			Next();
		}
	}
}
