// Stand-in for the Unity engine: sound. Nothing is heard; what would play is recorded.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }

		// Seconds; 0 for a placeholder, which then plays until stopped.
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float volume = 1f;
		public float pitch = 1f;
		public bool playOnAwake = true;
		// Every clip given to PlayOneShot, in order.
		public List<AudioClip> playedOneShots = new List<AudioClip>();

		bool playing;
		double startTime;

		// A clip with a length stops by itself unless it loops.
		public bool isPlaying
		{
			get
			{
				if (playing && !loop && clip != null && clip.length > 0 && pitch != 0
					&& Time.timeAsDouble - startTime >= clip.length / Mathf.Abs(pitch))
					playing = false;
				return playing;
			}
		}

		public void Play()
		{
			if (clip == null || !isActiveAndEnabled) return;
			playing = true;
			startTime = Time.timeAsDouble;
		}

		public void Pause() { playing = false; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (isActiveAndEnabled) playedOneShots.Add(clip);
		}

		void Awake()
		{
			if (playOnAwake && clip != null) Play();
		}

		void OnDisable() { playing = false; }
	}

	public class AudioListener : Behaviour { }
}
