/*
 * Plays a playlist through the attached AudioSource, starting the next clip in order or at random
 * whenever the source stops, but only while canPlay is set. StartPlay and StopPlay toggle that
 * flag. With dontDestroy set, a single copy is kept across scenes.
 */
using System;
using UnityEngine;

	[RequireComponent(typeof(AudioSource))]
	public class MusicPlayer : MonoBehaviour {
    	public static MusicPlayer Instance;

		public MusicPlayerMode musicPlayerMode = MusicPlayerMode.NormalPlay;

		public bool dontDestroy = false;

		public AudioClip[] playlist;

		private AudioSource audioSource;
		private int lastTrackID;
		private int randomTrackID;
		private bool canPlay = false;

		void Awake() {
			// A later copy destroys itself, so the kept instance stays the only one.
			if (dontDestroy) {
				if (Instance != null)
				{
					Destroy(gameObject);
				}
				else
				{
					Instance = this;
				}
			} else {
					Instance = this;
			}
		}
		
		void Start () {
			audioSource = GetComponent<AudioSource>();
			// DontDestroyOnLoad works only on root objects, so the object is unparented first.
			transform.parent = null;
			if (dontDestroy) {
				DontDestroyOnLoad(gameObject);
			}
			if (isEmpty()) {
				canPlay = false;
			} else if (audioSource.playOnAwake) {
				canPlay = true;
			}
		}
		
		void Update () {
			if (canPlay) {
				switch (musicPlayerMode) {
					case MusicPlayerMode.NormalPlay:
						NormalPlay();
					break;
					case MusicPlayerMode.RandomPlay:
						RandomPlay();
					break;
				}
			}
		}
		
		private void RandomPlay() {
			randomTrackID = UnityEngine.Random.Range(0, playlist.Length);
			// Rerolls once when the pick matches the last track; the second roll can still repeat
			// it.
			if (randomTrackID == lastTrackID) {
				randomTrackID = UnityEngine.Random.Range (0, playlist.Length);
			}
			if (!audioSource.isPlaying) {
				lastTrackID = randomTrackID;
				PlayNewTrack(randomTrackID);
			}
		}
		
		private void NormalPlay() {
			if (!audioSource.isPlaying) {
				// Starts from index 0, so the first advance plays index 1 and wraps to 0 past the
				// end.
				lastTrackID++;
				if (lastTrackID == playlist.Length) {
					lastTrackID = 0;
				}
				PlayNewTrack(lastTrackID);
			}
		}
		
		private void PlayNewTrack(int trackID) {
			audioSource.clip = playlist[trackID];
			if (canPlay) {
				audioSource.Play();
			}
		}

		public void StopPlay() {
			canPlay = false;
			audioSource.Stop();
		}

		public void StartPlay() {
			canPlay = !isEmpty();
			audioSource.Play();
		}

		private bool isEmpty() {
			if (playlist.Length > 0) {
				return false;
			}
			return true;
		}
}
