// Stand-in for the Unity engine's audio and resources: clips have a name and a length and play silently,
// each start printed as a line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class AudioClip : Object {
		public float length;
	}

	public static class AudioListener {
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop, mute, playOnAwake;
		private float endTime = -1f;

		public bool isPlaying { get { return endTime >= 0f && (loop || Time.realtimeSinceStartup < endTime); } }

		public void Play() { Begin(clip); }
		public void PlayOneShot(AudioClip oneShot) { Begin(oneShot); }
		public void Stop() { endTime = -1f; }

		private void Begin(AudioClip played) {
			endTime = Time.realtimeSinceStartup + played.length;
			bool muted = mute || AudioListener.volume == 0f;
			Console.WriteLine("Sound: " + gameObject.name + " plays " + played.name + (muted ? " (muted)" : " at volume " + AudioListener.volume));
		}
	}

	public static class Resources {
		private static Dictionary<string, Dictionary<string, Object>> assets = new Dictionary<string, Dictionary<string, Object>>();

		/// <summary>
		/// Add has no Unity counterpart. LoadAll here returns only what was added, not assets from
		/// a Resources folder as in Unity.
		/// </summary>
		public static void Add(string path, Object asset) {
			if (!assets.ContainsKey(path)) {
				assets[path] = new Dictionary<string, Object>();
			}
			assets[path][asset.name] = asset;
		}

		public static Object[] LoadAll(string path) {
			return assets.TryGetValue(path, out var found) ? found.Values.ToArray() : new Object[0];
		}
	}
}
