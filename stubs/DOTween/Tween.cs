// Stand-in for DOTween (DG.Tweening): tweens that run in game time, ticked once a frame by the
// engine stand-in, with delay, eases, OnComplete, autoKill and the play controls the scripts call.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        OutExpo,
        InOutExpo
    }

    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public abstract class Tween
    {
        internal object target;
        internal object id;
        internal float duration, delay, delayElapsed, elapsed;
        internal Ease ease = Ease.Unset;
        internal bool autoKill = true, playing = true, backwards, initialized, killed;
        internal TweenCallback onComplete;

        protected Tween(object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            DOTween.Register(this);
        }

        protected abstract void Init();
        protected abstract void Apply(float easedTime);

        bool AtEnd => initialized && elapsed >= duration;

        internal void Update(float deltaTime)
        {
            if (killed || !playing)
                return;
            if (target is UnityEngine.Object o && o == null)
            {
                // Safe mode: a tween whose target was destroyed is killed silently.
                killed = true;
                return;
            }
            if (backwards)
            {
                elapsed = Math.Max(0f, elapsed - deltaTime);
                Goto();
                playing = elapsed > 0f;
                return;
            }
            if (delayElapsed < delay)
            {
                delayElapsed += deltaTime;
                if (delayElapsed < delay)
                    return;
                deltaTime = delayElapsed - delay;
                delayElapsed = delay;
            }
            ForceInit();
            elapsed = Math.Min(duration, elapsed + deltaTime);
            Goto();
            if (AtEnd)
                Complete();
        }

        void Goto() => Apply(Evaluate(ease, duration > 0f ? elapsed / duration : 1f));

        void Complete()
        {
            playing = false;
            try
            {
                onComplete?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            killed |= autoKill;
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutExpo:
                    return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t >= 1f)
                        return 1f;
                    return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1f - 0.5f * (float)Math.Pow(2, -20 * t + 10);
                default:
                    return -t * (t - 2f);
            }
        }

        public void ForceInit()
        {
            if (initialized)
                return;
            initialized = true;
            Init();
        }

        public Tween Play()
        {
            if (!killed && !(backwards ? !initialized || elapsed <= 0f : AtEnd))
                playing = true;
            return this;
        }

        public Tween Pause()
        {
            playing = false;
            return this;
        }

        public void PlayForward()
        {
            backwards = false;
            Play();
        }

        public void PlayBackwards()
        {
            backwards = true;
            Play();
        }

        /// <summary>Goes back to the start values and pauses.</summary>
        public void Rewind(bool includeDelay = true)
        {
            // includeDelay is ignored and the delay always starts over, whereas in DOTween
            // includeDelay false skips the delay.
            playing = false;
            ForceInit();
            elapsed = 0f;
            Goto();
            delayElapsed = 0f;
        }

        internal void Kill()
        {
            killed = true;
        }

        public bool IsPlaying() => !killed && playing;
    }

    public class Tweener : Tween
    {
        readonly Action init;
        readonly Action<float> apply;
        internal bool lookAt;

        internal Tweener(object target, float duration, Action init, Action<float> apply) : base(target, duration)
        {
            this.init = init;
            this.apply = apply;
        }

        protected override void Init() => init();
        protected override void Apply(float easedTime) => apply(easedTime);
    }

    /// <summary>
    /// Kill here ignores complete and only marks the tween killed, whereas DOTween's Kill(true)
    /// first completes the tween, sending it to its end values and calling OnComplete.
    /// </summary>
    public static class TweenExtensions
    {
        /// <summary>An extension, as in DOTween, so that killing a null tween does nothing.</summary>
        public static void Kill(this Tween t, bool complete = false) => t?.Kill();
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>Replaces the callback called when the tween reaches its end going forward.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>A path tween turns its target, about z, toward where it is heading.</summary>
        public static Tweener SetLookAt(this Tweener t, float lookAhead)
        {
            // lookAhead is ignored; in DOTween it sets how far ahead on the path the target looks.
            t.lookAt = true;
            return t;
        }
    }
}
