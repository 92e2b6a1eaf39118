using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Sound
{
    /// <summary>
    /// The one sound player: clips are added into named layers such as "SFX" and "VOICE", and each
    /// sound plays through an AudioSource on the manager's own object.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        static SoundManager instance;

        readonly List<SoundLayer> layers = new List<SoundLayer>();
        readonly List<AudibleSound> sounds = new List<AudibleSound>();

        /// <summary>
        /// Drops the current manager with its layers and sounds; the next getInstance makes a new one.
        /// </summary>
        public static void reset()
        {
            if (instance != null)
            {
                Destroy(instance.gameObject);
            }
            instance = null;
        }

        public static SoundManager getInstance()
        {
            if (instance == null)
            {
                instance = new GameObject("SoundManager").AddComponent<SoundManager>();
            }
            return instance;
        }

        public SoundClip addSound(AudioClip clip, string layerName)
        {
            SoundLayer layer = getLayerByName(layerName);
            if (layer == null)
            {
                layer = new SoundLayer(layerName);
                layers.Add(layer);
            }
            SoundClip sound = new SoundClip(clip);
            layer.sounds.Add(sound);
            return sound;
        }

        public List<SoundClip> addSounds(AudioClip[] clips, string layerName)
        {
            return clips.Select(clip => addSound(clip, layerName)).ToList();
        }

        public SoundLayer getLayerByName(string layerName)
        {
            return layers.FirstOrDefault(layer => layer.name == layerName);
        }

        public AudibleSound Play(SoundClip clip)
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = clip.Clip;
            AudibleSound sound = new AudibleSound(clip, source);
            sounds.Add(sound);
            source.Play();
            return sound;
        }

        public bool IsPlaying(SoundClip clip)
        {
            return sounds.Any(sound => sound.clip == clip && sound.isPlaying);
        }

        public void StopAll()
        {
            sounds.ForEach(sound => sound.Stop());
        }

        /// <summary>
        /// Removes the sounds that have ended, with their AudioSources.
        /// </summary>
        public void CleanUp()
        {
            foreach (AudibleSound sound in sounds.Where(s => !s.isPlaying).ToList())
            {
                sounds.Remove(sound);
                Destroy(sound.source);
            }
        }

        void Update()
        {
            foreach (AudibleSound sound in sounds.ToList())
            {
                sound.CheckComplete();
            }
        }
    }

    public class SoundLayer
    {
        public readonly string name;
        internal readonly List<SoundClip> sounds = new List<SoundClip>();

        internal SoundLayer(string name)
        {
            this.name = name;
        }

        public SoundClip getSoundByName(string soundName)
        {
            return sounds.FirstOrDefault(sound => sound.Name == soundName);
        }
    }

    /// <summary>
    /// A clip known to the SoundManager.
    /// </summary>
    public class SoundClip
    {
        public AudioClip Clip { get; }
        public string Name { get { return Clip.name; } }
        public float Length { get { return Clip.length; } }

        internal SoundClip(AudioClip clip)
        {
            Clip = clip;
        }

        public AudibleSound Play()
        {
            return SoundManager.getInstance().Play(this);
        }
    }

    /// <summary>
    /// One playing of a SoundClip; SoundComplete is raised when it plays to its end.
    /// </summary>
    public class AudibleSound
    {
        internal readonly SoundClip clip;
        internal readonly AudioSource source;
        bool ended;

        public event UnityAction<AudibleSound> SoundComplete;

        internal AudibleSound(SoundClip clip, AudioSource source)
        {
            this.clip = clip;
            this.source = source;
        }

        internal bool isPlaying
        {
            get { return !ended && source != null && source.isPlaying; }
        }

        /// <summary>
        /// Stops the sound; a stopped sound raises no SoundComplete.
        /// </summary>
        public void Stop()
        {
            ended = true;
            if (source != null)
            {
                source.Stop();
            }
        }

        internal void CheckComplete()
        {
            if (!ended && !isPlaying)
            {
                ended = true;
                SoundComplete?.Invoke(this);
            }
        }
    }
}
