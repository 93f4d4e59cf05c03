// Stand-in for Unity's (legacy) Animation: clips by name with a length; a clip "plays" for its length in game time.
// Nothing is animated.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class AnimationClip : Object {
		// Stand-in only: the host makes placeholder clips with a name and a length.
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }

		public float length { get; set; }
	}

	public class AnimationState {
		public string name;
		public AnimationClip clip;
	}

	public class Animation : Behaviour, IEnumerable {
		List<AnimationState> states = new List<AnimationState>();
		AnimationClip playing;
		string playingName;
		float startTime;

		public AnimationClip clip;
		public bool playAutomatically = true;

		// like Unity: the default clip starts when the animation is enabled or its object activated
		void OnEnable() { if (playAutomatically) Play(); }

		public void AddClip(AnimationClip clip, string newName) {
			foreach (AnimationState s in states) if (s.name == newName) { s.clip = clip; return; }
			AnimationState state = new AnimationState();
			state.name = newName;
			state.clip = clip;
			states.Add(state);
		}

		public AnimationClip GetClip(string name) {
			foreach (AnimationState s in states) if (s.name == name) return s.clip;
			return null;
		}

		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

		// plays the default clip
		public bool Play() { return PlayClip(clip, clip != null ? clip.name : null); }
		public bool Play(string animation) { return PlayClip(GetClip(animation), animation); }

		bool PlayClip(AnimationClip playClip, string name) {
			if (playClip == null) return false;
			playing = playClip;
			playingName = name;
			startTime = Time.time;
			return true;
		}

		public void Stop() { playing = null; }
		public void Stop(string name) { if (playing != null && playingName == name) playing = null; }

		public bool isPlaying { get { return playing != null && Time.time - startTime < playing.length; } }
	}
}
