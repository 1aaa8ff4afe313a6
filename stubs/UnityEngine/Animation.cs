// Stand-in for Unity's Animator, ParticleSystem and AudioClip: they keep their values and play nothing; an Animator's state runs on the frame clock.
using System;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
	}

	public enum AnimatorUpdateMode
	{
		Normal = 0,
		UnscaledTime = 2,
	}

	/// <summary>Keeps the last played state; its normalizedTime grows by one a second of the clock times speed.</summary>
	public class Animator : Behaviour
	{
		string _state = "";
		float _baseTime;
		float _startClock = Time.time;
		float _speed = 1f;
		AnimatorUpdateMode _updateMode;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		/// <summary>UnscaledTime runs the state on the unscaled clock.</summary>
		public AnimatorUpdateMode updateMode
		{
			get { return _updateMode; }
			set
			{
				_baseTime = NormalizedTime();
				_updateMode = value;
				_startClock = Clock();
			}
		}

		public float speed
		{
			get { return _speed; }
			set
			{
				_baseTime = NormalizedTime();
				_startClock = Clock();
				_speed = value;
			}
		}

		float Clock()
		{
			return _updateMode == AnimatorUpdateMode.UnscaledTime ? Time.realtimeSinceStartup : Time.time;
		}

		float NormalizedTime()
		{
			return _baseTime + (Clock() - _startClock) * _speed;
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
		{
			_state = stateName;
			_baseTime = normalizedTime;
			_startClock = Clock();
		}

		/// <summary>By hash; the hash 0 plays the current state again from normalizedTime, as in Unity (no other hash is known here).</summary>
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			Play(stateNameHash == 0 ? _state : "", layer, normalizedTime);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(_state, NormalizedTime());
		}

		/// <summary>Setting it jumps the current state to that many seconds (a state lasts one second).</summary>
		public float playbackTime
		{
			get { return NormalizedTime(); }
			set
			{
				_baseTime = value;
				_startClock = Clock();
			}
		}

		/// <summary>No controller parameters exist here: 0.</summary>
		public int GetInteger(string name)
		{
			return 0;
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string _name;

		internal AnimatorStateInfo(string name, float normalizedTime)
		{
			_name = name;
			this.normalizedTime = normalizedTime;
		}

		public float normalizedTime { get; }

		/// <summary>A state plays one second here.</summary>
		public float length
		{
			get { return 1f; }
		}

		public bool IsName(string name)
		{
			return _name == name;
		}
	}

	public class ParticleSystem : Component
	{
		bool _playing;

		public float time { get; set; }

		public bool isStopped
		{
			get { return !_playing; }
		}

		public void Play()
		{
			_playing = true;
		}

		public void Stop()
		{
			_playing = false;
		}
	}

	/// <summary>Sample data kept as given; nothing is played.</summary>
	public class AudioClip : Object
	{
		float[] _data;

		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, _data = new float[lengthSamples * channels] };
		}

		public bool GetData(float[] data, int offsetSamples)
		{
			Array.Copy(_data, offsetSamples * channels, data, 0, Math.Min(data.Length, _data.Length - offsetSamples * channels));
			return true;
		}

		public bool SetData(float[] data, int offsetSamples)
		{
			Array.Copy(data, 0, _data, offsetSamples * channels, Math.Min(data.Length, _data.Length - offsetSamples * channels));
			return true;
		}
	}
}
