// Stand-in for the maker's EduUtils framework: the sound manager. No audio device: a clip that plays prints "sound: NAME".
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Sound
{
    public class SoundManager
    {
        private static SoundManager instance;

        private readonly List<SoundLayer> layers = new List<SoundLayer>();

        // A game starts with a fresh manager: no layers, no clips.
        public static void reset() => instance = new SoundManager();

        public static SoundManager getInstance() => instance ?? (instance = new SoundManager());

        public SoundClip addSound(AudioClip clip, string layer)
        {
            var sound = new SoundClip(this, clip);
            getLayerByName(layer).clips.Add(sound);
            return sound;
        }

        public List<SoundClip> addSounds(AudioClip[] clips, string layer)
        {
            var sounds = new List<SoundClip>();
            foreach (var clip in clips ?? new AudioClip[0])
            {
                sounds.Add(addSound(clip, layer));
            }
            return sounds;
        }

        // The layer of that name, made empty if there was none.
        public SoundLayer getLayerByName(string name)
        {
            var layer = layers.Find(l => l.name == name);
            if (layer == null)
            {
                layers.Add(layer = new SoundLayer(name));
            }
            return layer;
        }

        public void Play(SoundClip sound)
        {
            if (sound != null)
            {
                sound.startedAt = Time.time;
                sound.playing = true;
                Debug.Log("sound: " + sound.name);
            }
        }

        // True for the clip's length after it started, unless stopped.
        public bool IsPlaying(SoundClip sound) => sound != null && sound.playing && Time.time < sound.startedAt + sound.Length;

        public void StopAll() => layers.ForEach(l => l.clips.ForEach(s => s.playing = false));

        // Lets go of the clips that have finished.
        public void CleanUp() => layers.ForEach(l => l.clips.ForEach(s => s.playing = IsPlaying(s)));
    }

    public class SoundLayer
    {
        public readonly string name;
        public readonly List<SoundClip> clips = new List<SoundClip>();

        public SoundLayer(string name)
        {
            this.name = name;
        }

        // The clip of that name (case aside) in this layer, or null.
        public SoundClip getSoundByName(string clipName) => clips.Find(s => string.Equals(s.name, clipName, StringComparison.OrdinalIgnoreCase));
    }

    public class SoundClip
    {
        public readonly string name;
        public readonly AudioClip clip;
        internal float startedAt;
        internal bool playing;
        private readonly SoundManager manager;

        public SoundClip(SoundManager manager, AudioClip clip)
        {
            this.manager = manager;
            this.clip = clip;
            name = clip != null ? clip.name : "";
        }

        // Seconds the clip lasts.
        public float Length => clip != null ? clip.length : 0f;

        public void Play() => manager.Play(this);
    }
}
