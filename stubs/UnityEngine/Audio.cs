// Stand-in for Unity's AudioSource and AudioClip: a clip "plays" for its length in game time (a looping one until
// stopped). No sound is made.
using System.Collections.Generic;

namespace UnityEngine {
	public class AudioClip : Object {
		// Stand-in only: the host makes placeholder clips with a name and a length.
		public AudioClip(string name, float length) { this.name = name; this.length = length; }

		public float length { get; set; }
	}

	public class AudioSource : Behaviour {
		float sourceVolume = 1f;
		bool playing;
		float startTime;
		float oneShotEnd = float.NegativeInfinity;

		// Stand-in only: the clips started since the host last cleared this list (the host's speaker).
		public static readonly List<string> started = new List<string>();

		public AudioClip clip;
		public float pitch = 1f;
		public bool mute;
		public bool loop;
		public bool playOnAwake = true;

		// 0 to 1, as in Unity
		public float volume { get { return sourceVolume; } set { sourceVolume = Mathf.Clamp01(value); } }

		// like Unity: with playOnAwake the clip starts when the source is enabled or its object activated
		void OnEnable() { if (playOnAwake) Play(); }

		public void Play() {
			if (clip == null) return;
			started.Add(clip.name);
			playing = true;
			startTime = Time.time;
		}

		public void Stop() {
			playing = false;
			oneShotEnd = float.NegativeInfinity;
		}

		public void PlayOneShot(AudioClip clip) {
			if (clip == null) return;
			started.Add(clip.name);
			oneShotEnd = Mathf.Max(oneShotEnd, Time.time + clip.length);
		}

		public bool isPlaying {
			get {
				if (playing && (clip == null || (!loop && Time.time - startTime >= clip.length))) playing = false;
				return playing || Time.time < oneShotEnd;
			}
		}

		// seconds into the clip
		public float time {
			get {
				if (!isPlaying || !playing) return 0f;
				float t = Time.time - startTime;
				return loop && clip.length > 0f ? t % clip.length : t;
			}
		}
	}
}
