// Stand-in for Unity's built-in components that the scripts touch: SpriteRenderer and Sprite (nothing
// is drawn), Collider2D/BoxCollider2D with world-space bounds, Rigidbody2D (mass only), AudioClip and
// AudioSource (the speaker prints the clip's name and plays it for its length in game time), and
// ParticleSystem (alive for its main duration from when it becomes active).
using System;

namespace UnityEngine
{
    public enum SpriteMaskInteraction
    {
        None,
        VisibleInsideMask,
        VisibleOutsideMask
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
        public bool flipX;
        public SpriteMaskInteraction maskInteraction;
    }

    public abstract class Collider2D : Behaviour
    {
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 scaled = new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y));
                return new Bounds(transform.position, scaled);
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1f;
    }

    public class AudioClip : Object
    {
        [SerializeField] float clipLength;

        public float length => clipLength;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, clipLength = lengthSamples / (float)frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float endTime = -1f;

        public bool isPlaying => Time.time < endTime;

        public void Play()
        {
            endTime = Time.time + clip.length;
            Console.WriteLine("[sound] " + clip.name);
        }

        public void Stop() => endTime = -1f;
    }

    public class ParticleSystem : Component
    {
        [SerializeField] float duration = 1f;
        float startTime;

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) => this.system = system;

            public float duration { set => system.duration = value; }
        }

        public MainModule main => new MainModule(this);

        public bool IsAlive() => Time.time < startTime + duration;

        internal override void OnActivated() => startTime = Time.time;
    }
}
