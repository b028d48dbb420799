// Stand-in for the Unity engine's animation: Animator records the state played and its
// parameters, and calls OnStateEnter/OnStateExit of the StateMachineBehaviours attached to it
// (the host attaches them with AddBehaviour); no clip is animated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		string _name;

		internal AnimatorStateInfo(string name)
		{
			_name = name;
		}

	}

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public sealed class Animator : Behaviour
	{
		[Serializable]
		class Binding
		{
			public StateMachineBehaviour _behaviour;
			public string _state;
		}

		[SerializeField]
		List<Binding> _bindings = new List<Binding>();
		Dictionary<string, object> _parameters = new Dictionary<string, object>();
		string _state;

		/// <summary>
		/// Stand-in only: the state last played (null before any).
		/// </summary>
		public string CurrentState { get { return _state; } }

		/// <summary>
		/// Stand-in only: attaches a behaviour to a state, or to every state when state is null.
		/// </summary>
		public void AddBehaviour(StateMachineBehaviour behaviour, string state = null)
		{
			_bindings.Add(new Binding { _behaviour = behaviour, _state = state });
		}

		/// <summary>
		/// Leaves the current state and enters the new one; the state already playing is kept.
		/// </summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			if (stateName == _state)
				return;
			if (_state != null)
				Notify(_state, false);
			_state = stateName;
			Notify(stateName, true);
		}

		void Notify(string state, bool enter)
		{
			foreach (Binding b in _bindings.ToArray())
			{
				if (b._state != null && b._state != state)
					continue;
				try
				{
					if (enter)
						b._behaviour.OnStateEnter(this, new AnimatorStateInfo(state), 0);
					else
						b._behaviour.OnStateExit(this, new AnimatorStateInfo(state), 0);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		public void SetTrigger(string name) { _parameters[name] = true; }
		public void SetBool(string name, bool value) { _parameters[name] = value; }

	}
}
