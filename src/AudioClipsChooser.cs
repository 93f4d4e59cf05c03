/*
 * Picks clips for an AudioSource. In random mode, each ChooseClip(true) call sets a clip that
 * differs from the previous one. In playlist mode (random off), the object persists across scenes
 * as a single instance, shuffles its clips once, and SmartUpdate checks each second whether the
 * current clip has ended before advancing to the next one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioClipsChooser : MonoBehaviour {
	
	public AudioClip[] audioClips;
	public AudioSource audioSource;
	
	float audioTimer;
	float timerOffset;
	
	public bool random = true;
	
	static AudioClipsChooser instance;
	
	void Awake() {
		// Only playlist mode is a singleton: a later copy destroys itself so the music is not
		// played twice.
		if (!random) {
			if (instance) {
				Destroy(gameObject);	
			} else {
				instance = this;
				DontDestroyOnLoad(gameObject);
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		if (audioClips.Length > 0) {
			if (audioSource == null) audioSource = gameObject.AddComponent<AudioSource>();
			
			if (!random) { // NOT RANDOM - can shuffle the audio clips at the start of the playlist
				audioClips = ShuffleAudioClips(audioClips);
			}
			
			ChooseClip(true);
			
			audioSource.playOnAwake = false;
			audioSource.loop = false;
			
			// SmartUpdate runs once a second, starting one second after Start, and only when at
			// least one clip exists.
			InvokeRepeating("SmartUpdate", 1, 1);
		}
	}
	
	public AudioClip ChooseClip(bool _random) { // selects a new clip
		AudioClip previousClip = audioSource.clip;
		
		// A random pick from a single clip could never differ from the previous one, so that case
		// falls through to clip 0.
		if (audioClips.Length > 1 || !_random) {
			if (_random) {			
				do {
				 	int index = Random.Range(0, audioClips.Length);
				 	audioSource.clip = audioClips[index];
				} while (audioSource.clip == previousClip);
			} else { // NOT RANDOM
				if (GameManager.instance.MusicEnabled) {
					for (int i = 0; i < audioClips.Length; i ++) {
						if (audioClips[i] == previousClip) {
							// The index wraps to the start, so with three clips the one after
							// index 2 is index 0.
							int index = (i + 1) % audioClips.Length;
							audioSource.clip = audioClips[index];
						}
					}
					// The clip length and start time tell SmartUpdate when this clip has finished.
					timerOffset = audioSource.clip.length;
					audioTimer = Time.time;
					audioSource.Play();
				}
			}
		} else {
			audioSource.clip = audioClips[0];
		}
		
		return audioSource.clip;
	}
	
	public void ChooseClip(int number) {
		// This only sets the clip and does not start playback.
		if (audioClips[number] != null) {
			audioSource.clip = audioClips[number];
		} else Debug.Log("clip selection not valid");
	}
	
	
	AudioClip[] ShuffleAudioClips(AudioClip[] clips) {
		SortedList<int, AudioClip> tempSortedList = new SortedList<int, AudioClip>();

	    foreach (AudioClip clip in clips) {
			int key;
			do {
				// Keys are redrawn until unused, and reading the SortedList back in key order
				// gives a random order of the clips.
				key = Random.Range(0, 1000);
			} while (tempSortedList.ContainsKey(key));
	        tempSortedList.Add(key, clip);
		}
	
		AudioClip[] tempShuffledClips = new AudioClip[clips.Length];
		int i = 0;
	    foreach (KeyValuePair<int, AudioClip> pair in tempSortedList) {
	        tempShuffledClips[i] = pair.Value;
			i++;
	    }
		
		return tempShuffledClips;		
	}
	
	void SmartUpdate() {
		if (gameObject.active && !random) {
			if (audioTimer + timerOffset < Time.time) {
				ChooseClip(false);
			}
		}
	}
}
