// Stand-in for the engine's audio (UnityEngine and UnityEngine.Audio): no sound is made; a clip
// plays for its length on the unscaled clock, and the mixer keeps its exposed parameters' values.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public readonly float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		// Replaced, never changed in place, so that a copy made by Instantiate plays on its own.
		(AudioClip clip, float end)[] shots = new (AudioClip, float)[0];

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			shots = shots.Append((clip, Time.unscaledTime + clip.length)).ToArray();
		}

		public void Stop()
		{
			shots = new (AudioClip, float)[0];
		}

		public bool isPlaying
		{
			get { return playing.Any(); }
		}

		/// <summary>
		/// The clips still playing.
		/// </summary>
		public IEnumerable<AudioClip> playing
		{
			get { return shots.Where(s => s.end > Time.unscaledTime).Select(s => s.clip); }
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

		/// <summary>
		/// Each exposed parameter starts at 0.
		/// </summary>
		public AudioMixer(params string[] exposedParameters)
		{
			foreach (string parameter in exposedParameters)
			{
				exposed[parameter] = 0f;
			}
		}

		public bool SetFloat(string name, float value)
		{
			if (!exposed.ContainsKey(name))
			{
				return false;
			}
			exposed[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value)
		{
			return exposed.TryGetValue(name, out value);
		}
	}
}
