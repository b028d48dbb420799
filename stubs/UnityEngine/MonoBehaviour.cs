// Stand-in for the Unity engine: MonoBehaviour (the scripts' base: messages found by name,
// private ones too; Invoke by method name; coroutines) and the things a coroutine yields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal enum Msg { Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, OnApplicationQuit }

	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<Type, MethodInfo[]> _messages = new Dictionary<Type, MethodInfo[]>();
		static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

		internal bool _awoken;
		internal bool _started;
		Action[] _calls;

		/// <summary>
		/// A parameterless instance method of that name, of any access, on the script's own type or
		/// its script bases.
		/// </summary>
		static MethodInfo FindMethod(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null)
					return m;
			}
			return null;
		}

		Action[] Calls()
		{
			if (_calls != null)
				return _calls;
			Type type = GetType();
			MethodInfo[] ms;
			if (!_messages.TryGetValue(type, out ms))
			{
				string[] names = Enum.GetNames(typeof(Msg));
				ms = new MethodInfo[names.Length];
				for (int i = 0; i < names.Length; i++)
					ms[i] = FindMethod(type, names[i]);
				_messages[type] = ms;
			}
			_calls = new Action[ms.Length];
			for (int i = 0; i < ms.Length; i++)
			{
				MethodInfo m = ms[i];
				if (m == null)
					continue;
				if (m.ReturnType == typeof(void))
					_calls[i] = (Action)m.CreateDelegate(typeof(Action), this);
				else
					_calls[i] = () => { IEnumerator e = m.Invoke(this, null) as IEnumerator; if (e != null) StartCoroutine(e); };
			}
			return _calls;
		}

		internal bool Has(Msg m) { return Calls()[(int)m] != null; }

		internal void Send(Msg m)
		{
			Action a = Calls()[(int)m];
			if (a == null)
				return;
			try
			{
				a();
			}
			catch (Exception e)
			{
				Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
			}
		}

		internal void Wake()
		{
			_awoken = true;
			Send(Msg.Awake);
			if (!_destroyed && _enabled && _go.activeInHierarchy)
				Send(Msg.OnEnable);
		}

		internal bool Runs { get { return _awoken && _enabled && !_destroyed && _go.activeInHierarchy; } }

		internal void CallByName(string name)
		{
			string key = GetType().FullName + "." + name;
			MethodInfo m;
			if (!_methods.TryGetValue(key, out m))
				_methods[key] = m = FindMethod(GetType(), name);
			if (m == null)
			{
				Debug.LogError("Trying to Invoke method: " + key + " couldn't be called.");
				return;
			}
			try
			{
				m.Invoke(this, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		public void Invoke(string methodName, float time) { StubHost.AddTimer(this, methodName, null, time, 0f); }
		public void CancelInvoke() { StubHost._timers.RemoveAll(t => t._owner == this); }
		public void CancelInvoke(string methodName) { StubHost._timers.RemoveAll(t => t._owner == this && t._method == methodName); }
		public bool IsInvoking() { return StubHost._timers.Exists(t => t._owner == this); }
		public bool IsInvoking(string methodName) { return StubHost._timers.Exists(t => t._owner == this && t._method == methodName); }

		/// <summary>
		/// Runs the routine to its first yield at once; it goes on as its yields allow, after
		/// Update (WaitForEndOfFrame: at the end of the frame), until it ends, is stopped, or the
		/// object is deactivated or destroyed.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!_go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			StubHost._coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
				routine._done = true;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in StubHost._coroutines)
			{
				if (c._owner == this && c._routine == routine)
					c._done = true;
			}
		}

	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float _seconds;

		public WaitForSeconds(float seconds)
		{
			_seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal IEnumerator _routine;
		internal bool _done;
		Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		object _wait;
		int _frame;
		double _until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			_owner = owner;
			_routine = routine;
			_stack.Push(routine);
		}

		/// <summary>
		/// Runs to the next yield; a yielded IEnumerator runs nested, in place.
		/// </summary>
		internal void Step()
		{
			while (_stack.Count > 0 && !_done)
			{
				IEnumerator e = _stack.Peek();
				bool more;
				try
				{
					more = e.MoveNext();
				}
				catch (Exception x)
				{
					Debug.LogException(x);
					break;
				}
				if (!more)
				{
					_stack.Pop();
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator && !(y is CustomYieldInstruction))
				{
					_stack.Push((IEnumerator)y);
					continue;
				}
				_wait = y;
				_frame = Time.frameCount;
				WaitForSeconds w = y as WaitForSeconds;
				if (w != null)
					_until = StubHost.Now + w._seconds;
				return;
			}
			_done = true;
		}

		/// <summary>
		/// Whether the yield is over: WaitForEndOfFrame only in the end-of-frame pass, anything
		/// else not before the next frame, then by its own condition.
		/// </summary>
		internal bool Ready(bool endOfFrame)
		{
			if (_wait is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame || Time.frameCount <= _frame)
				return false;
			if (_wait is WaitForSeconds)
				return StubHost.Now >= _until;
			Coroutine c = _wait as Coroutine;
			if (c != null)
				return c._done;
			CustomYieldInstruction ci = _wait as CustomYieldInstruction;
			if (ci != null)
				return !ci.keepWaiting;
			AsyncOperation a = _wait as AsyncOperation;
			if (a != null)
				return a.isDone;
			return true;
		}
	}
}
