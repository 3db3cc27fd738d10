/*
 * Sound singleton that loads every clip under Resources/Sounds into a name map. It plays one-shot
 * effects on one source and a single looped clip on another, and it mutes a configured set of
 * sources. Requests are looked up by clip name, so a clip passed in plays the loaded copy with
 * that name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

	[RequireComponent(typeof(AudioSource))]
    public class SoundPlayer : MonoBehaviour
    {
        private Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();

        public static SoundPlayer Instance;

        public AudioSource oneShotSoundsSource;
        public AudioSource loopSoundSource;

        public AudioSource[] sources;

		private bool isSoundMuted = false;

        void Awake()
        {
            Instance = this;
            GetAllSounds();
        }

        void Start()
        {
            transform.parent = null;
        }

        void Update()
        {
        }

        void GetAllSounds()
        {
            // Every asset in the folder is cast to AudioClip, so the folder must hold only clips.
            // Dictionary.Add throws if two clips share a name.
            UnityEngine.Object[] objs = Resources.LoadAll("Sounds");
            if (objs.Length > 0)
            {
                foreach (UnityEngine.Object obj in objs)
                {
                    AudioClip audio = (AudioClip)obj;
                    sounds.Add(audio.name, audio);
                }
            }
            else
            {
                Debug.LogWarning("Can't find sounds in dir _assets/Resources/Sounds_!");
            }
        }

        public void PlaySound(string name)
        {
            // Unknown names are ignored silently. A request made while the one-shot source is
            // still playing is dropped, not queued.
            if (sounds.ContainsKey(name) && !oneShotSoundsSource.isPlaying)
            {
                oneShotSoundsSource.PlayOneShot(sounds[name]);
            }
        }

        public void PlaySound(AudioClip clip)
        {
            if (clip)
            {
                // Unlike the string overload, an unknown clip logs a warning.
                if (sounds.ContainsKey(clip.name))
                {
                    if (!oneShotSoundsSource.isPlaying)
                    {
                        oneShotSoundsSource.PlayOneShot(sounds[clip.name]);
                    }
                }
                else
                {
                    Debug.LogWarning("Can't find audioclip with name : " + clip.name);
                }
            }
            else
            {
                Debug.LogWarning("Audioclip not attached to script");
            }
        }

        public void PlayLoopSound(AudioClip clip)
        {
            if (clip)
            {
                if (sounds.ContainsKey(clip.name))
                {
                    // A different clip requested while one is looping is ignored until
                    // StopLoopSound is called.
                    if (!loopSoundSource.isPlaying)
                    {
                        loopSoundSource.clip = sounds[clip.name];
                        loopSoundSource.loop = true;
                        loopSoundSource.Play();
                    }
                }
                else
                {
                    Debug.LogWarning("Can't find audioclip with name : " + clip.name);
                }
            }
            else
            {
                Debug.LogWarning("Audioclip not attached to script");
            }
        }

        public void StopLoopSound()
        {
            loopSoundSource.Stop();
            loopSoundSource.loop = false;
            // Clearing the clip leaves the source idle for the next PlayLoopSound.
            loopSoundSource.clip = null;
        }

        public void MuteSounds(bool flag)
        {
            // Only the sources listed in this array are muted. The one-shot and loop sources are
            // affected only if they are listed there too.
            foreach(AudioSource src in sources) {
                src.mute = flag;
            }
        }
}
