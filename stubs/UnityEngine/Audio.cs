// Stand-in for the Unity engine's audio: AudioClip and AudioSource; what plays and stops is
// printed ("[audio] play <clip>"), unless at volume 0.
using System;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		float _length;

		AudioClip()
		{
		}

		public float length { get { return _length; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { _name = name, _length = (float)lengthSamples / frequency };
		}
	}

	public sealed class AudioSource : Behaviour
	{
		[SerializeField]
		AudioClip _clip;
		[SerializeField]
		float _volume = 1f;
		[SerializeField]
		bool _loop;
		bool _playing, _audible;
		double _start;
		int _version;

		public AudioClip clip { get { return _clip; } set { _clip = value; } }
		public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }
		public bool loop { get { return _loop; } set { _loop = value; } }

		/// <summary>
		/// From Play (or PlayDelayed) until the clip's length has passed; a looping clip until Stop.
		/// </summary>
		public bool isPlaying { get { return _playing && _clip != null && (_loop || StubHost.Now < _start + _clip.length); } }

		public void Play()
		{
			_version++;
			_playing = _clip != null && isActiveAndEnabled;
			_start = StubHost.Now;
			_audible = _playing && _volume > 0;
			if (_audible)
				Console.WriteLine("[audio] play " + _clip.name);
		}

		public void PlayDelayed(float delay)
		{
			if (delay <= 0)
			{
				Play();
				return;
			}
			int version = ++_version;
			_playing = _clip != null && isActiveAndEnabled;
			_start = StubHost.Now + delay;
			_audible = false;
			StubHost.AddTimer(null, null, () => { if (version == _version && !_destroyed) Play(); }, delay, 0f);
		}


		public void Stop()
		{
			_version++;
			if (isPlaying && _audible)
				Console.WriteLine("[audio] stop " + _clip.name);
			_playing = false;
		}
	}
}
