// Stands in for the Unity engine's audio: clips with a name and length, sources playing them on the game clock.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; }

		public bool LoadAudioData() { return true; }

		public bool UnloadAudioData() { return true; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1;
		public float volume = 1;
		internal bool playing;
		internal float startedAt;
		internal float offset;

		float Elapsed { get { return offset + (Time.time - startedAt) * pitch; } }

		float Length { get { return clip == null ? 0 : clip.length; } }

		public bool isPlaying
		{
			get
			{
				if (playing && !loop && Elapsed >= Length)
				{
					playing = false;
					offset = 0;
				}
				return playing;
			}
		}

		// the play position in seconds, advancing with Time.time while playing
		public float time
		{
			set
			{
				offset = value;
				startedAt = Time.time;
			}
		}

		public void Play()
		{
			if (isPlaying)
			{
				offset = 0;
			}
			playing = true;
			startedAt = Time.time;
		}

		public void Stop()
		{
			playing = false;
			offset = 0;
		}

		public void PlayOneShot(AudioClip oneShot, float volumeScale = 1) { }
	}
}
