// Stand-in for DOTween (DG.Tweening): the tween list ticked by the engine, DOTween.To, KillAll,
// TweensById, and the shortcuts the scripts call on Transform, SpriteRenderer and Component.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum PathType
    {
        Linear,
        CatmullRom
    }

    public enum PathMode
    {
        Full3D,
        TopDown2D
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.FrameUpdated += Tick;
            Engine.WorldReset += () => KillAll();
        }

        internal static void Register(Tween tween) => tweens.Add(tween);

        static void Tick()
        {
            foreach (var tween in tweens.ToList())
                tween.Update(Time.deltaTime);
            tweens.RemoveAll(t => t.killed);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(null, duration, () => start = getter(), e => setter(start + (endValue - start) * e));
        }

        /// <summary>
        /// The complete argument is ignored here, so tweens are only killed; DOTween itself first
        /// sends them to their end values when complete is true.
        /// </summary>
        public static int KillAll(bool complete = false) => Kill(t => true);

        /// <summary>The live tweens with this id, in the order they were made.</summary>
        public static List<Tween> TweensById(object id) =>
            tweens.Where(t => !t.killed && Equals(t.id, id)).ToList();

        internal static int Kill(Func<Tween, bool> match)
        {
            var killing = tweens.Where(t => !t.killed && match(t)).ToList();
            killing.ForEach(t => t.Kill());
            return killing.Count;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Here complete is ignored and the target's tweens are only killed, where DOTween sends
        /// them to their end values first when it is true.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) =>
            DOTween.Kill(t => ReferenceEquals(t.target, target));

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = default;
            return new Tweener(target, duration, () => start = target.position,
                               e => target.position = Snap(Vector3.LerpUnclamped(start, endValue, e), snapping));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.position.x, e =>
            {
                Vector3 p = target.position;
                target.position = new Vector3(Snap(start + (endValue - start) * e, snapping), p.y, p.z);
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.position.y, e =>
            {
                Vector3 p = target.position;
                target.position = new Vector3(p.x, Snap(start + (endValue - start) * e, snapping), p.z);
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.localPosition.x, e =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(start + (endValue - start) * e, p.y, p.z);
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = default;
            return new Tweener(target, duration, () => start = target.localScale,
                               e => target.localScale = Vector3.LerpUnclamped(start, endValue, e));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(Vector3.one * endValue, duration);

        /// <summary>Turns the shortest way to the end angles.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = default, change = default;
            return new Tweener(target, duration, () =>
            {
                start = target.rotation.eulerAngles;
                Vector3 d = endValue - start;
                change = new Vector3(Wrap(d.x), Wrap(d.y), Wrap(d.z));
            }, e => target.rotation = Quaternion.Euler(start + change * e));
        }

        public static Tweener DOPath(this Transform target, Vector3[] path, float duration,
                                     PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
        {
            Vector3[] points = null;
            Tweener tween = null;
            tween = new Tweener(target, duration, () => points = new[] { target.position }.Concat(path).ToArray(), e =>
            {
                Vector3 position = PathPoint(points, pathType, e);
                if (tween.lookAt)
                {
                    Vector3 heading = PathPoint(points, pathType, Math.Min(1f, e + 0.01f)) - PathPoint(points, pathType, Math.Max(0f, e - 0.01f));
                    if (heading.magnitude > 0f)
                        target.rotation = Quaternion.Euler(new Vector3(0, 0, (float)Math.Atan2(heading.y, heading.x) * Mathf.Rad2Deg));
                }
                target.position = position;
            });
            return tween;
        }

        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 start = default;
            return new Tweener(target, duration, () => start = target.position, e =>
            {
                Vector3 p = Vector3.LerpUnclamped(start, endValue, e);
                p.y += jumpPower * Math.Abs(Mathf.Sin(e * Mathf.PI * numJumps));
                target.position = Snap(p, snapping);
            });
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = target.color.a, e =>
            {
                Color c = target.color;
                c.a = start + (endValue - start) * e;
                target.color = c;
            });
        }

        /// <summary>Shakes the scale by punch, dying down, and ends where it began.</summary>
        internal static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration)
        {
            Vector3 start = default;
            return new Tweener(target, duration, () => start = target.localScale,
                               e => target.localScale = start + punch * (Mathf.Sin(e * Mathf.PI * 4f) * (1f - e)));
        }

        static float Wrap(float degrees) => ((degrees % 360f) + 540f) % 360f - 180f;

        static float Snap(float value, bool snapping) => snapping ? (float)Math.Round(value) : value;

        static Vector3 Snap(Vector3 v, bool snapping) => new Vector3(Snap(v.x, snapping), Snap(v.y, snapping), Snap(v.z, snapping));

        /// <summary>The point at t (0..1) along the path, spaced by the length of its segments.</summary>
        static Vector3 PathPoint(Vector3[] points, PathType type, float t)
        {
            var lengths = Enumerable.Range(0, points.Length - 1).Select(i => (points[i + 1] - points[i]).magnitude).ToArray();
            float distance = t * lengths.Sum();
            int s = 0;
            while (s < lengths.Length - 1 && distance > lengths[s])
                distance -= lengths[s++];
            float u = Math.Min(1f, distance / lengths[s]);
            if (type == PathType.Linear)
                return Vector3.LerpUnclamped(points[s], points[s + 1], u);
            Vector3 p0 = points[Math.Max(s - 1, 0)], p1 = points[s], p2 = points[s + 1], p3 = points[Math.Min(s + 2, points.Length - 1)];
            return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
        }
    }
}
