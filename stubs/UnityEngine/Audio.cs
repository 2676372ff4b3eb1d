// Stand-in for Unity's audio types: sources keep their clip, volume and play state; no sound is made.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
		public int channels { get; set; } = 2;
		public int frequency { get; set; } = 44100;
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		bool paused;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float time { get; set; }

		/// <summary>Playing from Play until Stop (or while not paused); nothing ends on its own, the clips are blank.</summary>
		public bool isPlaying { get { return playing && !paused && enabled && gameObject.activeInHierarchy && clip != null; } }

		public void Play() { playing = true; paused = false; time = 0f; }
		public void Play(ulong delay) { Play(); }
		public void Stop() { playing = false; paused = false; time = 0f; }
		public void Pause() { paused = true; }
		public void UnPause() { paused = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}
}
