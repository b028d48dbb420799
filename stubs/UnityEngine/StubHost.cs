// Stand-in for the Unity engine's player loop: StubHost is not Unity's; it is how the host (the
// example, the tests) plays Unity's part: it builds scenes, runs frames and feeds input.
//
// Host-facing API:
// - DataPath: Application.persistentDataPath (env WORDGAME_DATA, else <cwd>/data; created on use).
// - BuildScene(index): set by the host, builds the objects of a scene. While it runs, Awake and
//   OnEnable wait (as Unity's scene load does, so the host can fill public fields first); they run
//   for every active object once it returns.
// - ActiveScene, LoadScene(index): immediate switch; every root object not kept by
//   DontDestroyOnLoad and not a prefab is destroyed (OnDisable, OnDestroy), then BuildScene.
// - Frame(): one frame: input of this frame, posted actions, Start (once, before the first
//   Update), Update, coroutines, Invoke timers, LateUpdate, OnGUI, WaitForEndOfFrame coroutines,
//   the Destroy queue, OnApplicationQuit after Application.Quit, then a scene switch asked for by
//   SceneManager.LoadScene (this frame) or Application.LoadLevelAsync (the next frame, so the
//   loading text shows for a frame). Time follows the wall clock.
// - Run(seconds): frames at about 30 a second for that much wall time (stops on quit).
// - Post(action): runs at the start of the next frame.
// - Touch(pos, phase), Key(key): input queues, one event of each queue per frame.
//   A touch also moves the mouse as Unity's touch-to-mouse simulation does.
// - Web: host name -> handler(url, form fields or null for GET) -> text (null: error "404").
// - Reset(): a fresh start in the same process: every object is dropped (no OnDestroy), queues,
//   timers and coroutines are cleared, PlayerPrefs are re-read from the file, ActiveScene = -1.
// - AllObjects: every live GameObject, each followed by its components (prefabs included).
// - Verbose: Debug.Log/LogWarning print only when true; QuitRequested: set by Application.Quit.
// Prefabs: GameObject.MakePrefab() makes an object an inert template (GameObject.isPrefab);
// Instantiate gives live clones. Animator: AddBehaviour(behaviour[, state]) attaches a
// StateMachineBehaviour (to one state or, with none, to all); CurrentState is the state played.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace UnityEngine
{
	public static class StubHost
	{
		public static string DataPath = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("WORDGAME_DATA"))
			? Path.Combine(Directory.GetCurrentDirectory(), "data") : Environment.GetEnvironmentVariable("WORDGAME_DATA");
		public static Action<int> BuildScene;
		public static int ActiveScene = -1;
		public static bool Verbose;
		public static bool QuitRequested;
		public static Dictionary<string, Func<string, Dictionary<string, string>, string>> Web = new Dictionary<string, Func<string, Dictionary<string, string>, string>>();

		internal static List<GameObject> _gameObjects = new List<GameObject>();
		internal static List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> _coroutines = new List<Coroutine>();
		internal static List<Timer> _timers = new List<Timer>();
		internal static bool _loading;
		static List<KeyValuePair<Object, double>> _destroyQueue = new List<KeyValuePair<Object, double>>();
		static List<Action> _posts = new List<Action>();
		static Stopwatch _clock = Stopwatch.StartNew();
		static bool _inFrame, _quitSent;
		static int _nextScene = -1, _sceneDelay;
		static AsyncOperation _sceneOp;
		static long _timerSeq;

		internal static double Now { get { return _clock.Elapsed.TotalSeconds; } }

		public static IEnumerable<Object> AllObjects
		{
			get
			{
				foreach (GameObject g in _gameObjects.ToArray())
				{
					if (g._destroyed)
						continue;
					yield return g;
					foreach (Component c in g._components.ToArray())
						yield return c;
				}
			}
		}

		public static void Post(Action a) { _posts.Add(a); }
		public static void Touch(Vector2 screenPos, TouchPhase phase) { Input._touches.Enqueue(new Touch { position = screenPos, phase = phase }); }
		public static void Key(KeyCode key) { Input._keys.Enqueue(key); }

		public static void LoadScene(int index)
		{
			_nextScene = -1;
			foreach (GameObject g in _gameObjects.ToArray())
			{
				if (!g._destroyed && (object)g._transform._parent == null && !g._keep && !g._prefab)
					DestroyNow(g);
			}
			_gameObjects.RemoveAll(g => g._destroyed);
			ActiveScene = index;
			_loading = true;
			try
			{
				if (BuildScene != null)
					BuildScene(index);
			}
			finally
			{
				_loading = false;
			}
			foreach (MonoBehaviour b in _behaviours.ToArray())
			{
				if (!b._awoken && !b._destroyed && b._go.activeInHierarchy)
					b.Wake();
			}
			if (_sceneOp != null)
				_sceneOp._done = true;
			_sceneOp = null;
		}

		public static void Frame()
		{
			_inFrame = true;
			Time.Advance();
			Input.Next();
			if (_posts.Count > 0)
			{
				Action[] posts = _posts.ToArray();
				_posts.Clear();
				foreach (Action a in posts)
					Try(a);
			}
			_gameObjects.RemoveAll(g => g._destroyed);
			_behaviours.RemoveAll(b => b._destroyed);
			MonoBehaviour[] bs = _behaviours.ToArray();
			foreach (MonoBehaviour b in bs)
			{
				if (!b._started && b.Runs)
				{
					b._started = true;
					b.Send(Msg.Start);
				}
			}
			Send(bs, Msg.Update);
			StepCoroutines(false);
			RunTimers();
			Send(bs, Msg.LateUpdate);
			Send(bs, Msg.OnGUI);
			StepCoroutines(true);
			RunDestroyQueue();
			if (QuitRequested && !_quitSent)
				SendQuit();
			if (_nextScene >= 0 && _sceneDelay-- <= 0)
				LoadScene(_nextScene);
			_inFrame = false;
		}

		public static void Run(double seconds)
		{
			double end = Now + seconds;
			do
			{
				if (QuitRequested)
					return;
				double start = Now;
				Frame();
				int ms = (int)((start + 1.0 / 30 - Now) * 1000);
				if (ms > 0)
					Thread.Sleep(ms);
			} while (Now < end);
		}

		public static void Reset()
		{
			foreach (GameObject g in _gameObjects)
			{
				g._destroyed = true;
				foreach (Component c in g._components)
					c._destroyed = true;
			}
			_gameObjects.Clear();
			_behaviours.Clear();
			_coroutines.Clear();
			_timers.Clear();
			_destroyQueue.Clear();
			_posts.Clear();
			Input.Clear();
			_nextScene = -1;
			_sceneOp = null;
			_loading = _inFrame = _quitSent = QuitRequested = false;
			ActiveScene = -1;
			PlayerPrefs.Reload();
			GUI._last = null;
			_clock.Restart();
			Time.Reset();
		}

		static void Send(MonoBehaviour[] bs, Msg m)
		{
			foreach (MonoBehaviour b in bs)
			{
				if (b._started && b.Has(m) && b.Runs)
					b.Send(m);
			}
		}

		static void Try(Action a)
		{
			try
			{
				a();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		internal static void Wake(GameObject g)
		{
			if (_loading || !g.activeInHierarchy)
				return;
			foreach (Component c in g._components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if ((object)b != null && !b._awoken && !b._destroyed)
					b.Wake();
			}
		}

		internal static AsyncOperation RequestScene(int index, int frameDelay)
		{
			_nextScene = index;
			_sceneDelay = frameDelay;
			return _sceneOp = new AsyncOperation();
		}

		internal static void RequestQuit()
		{
			QuitRequested = true;
			if (!_inFrame)
				SendQuit();
		}

		static void SendQuit()
		{
			_quitSent = true;
			foreach (MonoBehaviour b in _behaviours.ToArray())
			{
				if (b._awoken && !b._destroyed && b._go.activeInHierarchy)
					b.Send(Msg.OnApplicationQuit);
			}
		}

		static void StepCoroutines(bool endOfFrame)
		{
			if (_coroutines.Count == 0)
				return;
			foreach (Coroutine c in _coroutines.ToArray())
			{
				if (!c._done && c._owner._destroyed)
					c._done = true;
				if (!c._done && c.Ready(endOfFrame))
					c.Step();
			}
			_coroutines.RemoveAll(c => c._done);
		}

		internal static void StopCoroutines(MonoBehaviour b)
		{
			foreach (Coroutine c in _coroutines)
			{
				if (ReferenceEquals(c._owner, b))
					c._done = true;
			}
		}

		internal sealed class Timer
		{
			internal MonoBehaviour _owner;
			internal string _method;
			internal Action _action;
			internal double _due;
			internal float _rate;
			internal long _seq;
		}

		internal static void AddTimer(MonoBehaviour owner, string method, Action action, float delay, float rate)
		{
			_timers.Add(new Timer { _owner = owner, _method = method, _action = action, _due = Now + delay, _rate = rate, _seq = ++_timerSeq });
		}

		/// <summary>
		/// Runs the due timers in the order they fall due (equal times: in the order set).
		/// </summary>
		static void RunTimers()
		{
			double now = Now;
			while (true)
			{
				Timer next = null;
				foreach (Timer t in _timers)
				{
					if (t._due <= now && (next == null || t._due < next._due || t._due == next._due && t._seq < next._seq))
						next = t;
				}
				if (next == null)
					return;
				if (next._rate > 0 && !((object)next._owner != null && next._owner._destroyed))
				{
					next._due = Math.Max(next._due + next._rate, now + 1e-6);
					next._seq = ++_timerSeq;
				}
				else
					_timers.Remove(next);
				if ((object)next._owner != null && next._owner._destroyed)
					continue;
				if (next._action != null)
					Try(next._action);
				else
					next._owner.CallByName(next._method);
			}
		}

		internal static void QueueDestroy(Object o, float t)
		{
			_destroyQueue.Add(new KeyValuePair<Object, double>(o, Now + t));
		}

		static void RunDestroyQueue()
		{
			for (int pass = 0; pass < 10 && _destroyQueue.Count > 0; pass++)
			{
				double now = Now;
				List<Object> due = new List<Object>();
				_destroyQueue.RemoveAll(p => { if (p.Value > now) return false; due.Add(p.Key); return true; });
				if (due.Count == 0)
					return;
				foreach (Object o in due)
					DestroyNow(o);
			}
		}

		/// <summary>
		/// A GameObject goes with its children and components; behaviours that were awake get
		/// OnDisable (when enabled and active) and OnDestroy first.
		/// </summary>
		internal static void DestroyNow(Object o)
		{
			if (o._destroyed)
				return;
			GameObject g = o as GameObject;
			if ((object)g != null)
			{
				List<GameObject> all = new List<GameObject>();
				g.Collect(all);
				foreach (GameObject x in all)
				{
					bool active = x.activeInHierarchy;
					foreach (Component c in x._components.ToArray())
						Farewell(c as MonoBehaviour, active);
				}
				Transform p = g._transform._parent;
				if ((object)p != null)
					p._children.Remove(g._transform);
				foreach (GameObject x in all)
				{
					x._destroyed = true;
					foreach (Component c in x._components)
						c._destroyed = true;
				}
				return;
			}
			Component comp = o as Component;
			if ((object)comp != null)
			{
				if (comp is Transform)
					return;
				Farewell(comp as MonoBehaviour, comp._go.activeInHierarchy);
				comp._go._components.Remove(comp);
			}
			o._destroyed = true;
		}

		static void Farewell(MonoBehaviour b, bool active)
		{
			if ((object)b == null || !b._awoken || b._destroyed)
				return;
			if (active && b._enabled)
				b.Send(Msg.OnDisable);
			b.Send(Msg.OnDestroy);
		}
	}
}
