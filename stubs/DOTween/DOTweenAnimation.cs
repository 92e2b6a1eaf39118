// Stand-in for DOTween Pro's DOTweenAnimation component: it makes its tween in Awake from its
// inspector fields and kills it when destroyed.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public enum AnimationType
        {
            Move,
            Scale,
            PunchScale
        }

        public AnimationType animationType;
        public string id = "";
        /// <summary>The end position or scale, or the punch, for the Vector3 kinds.</summary>
        public Vector3 endValueV3;
        public float duration = 1f;
        public bool autoPlay = true;
        public bool autoKill = true;

        public Tween tween;

        void Awake()
        {
            switch (animationType)
            {
                case AnimationType.Move:
                    tween = transform.DOMove(endValueV3, duration);
                    break;
                case AnimationType.Scale:
                    tween = transform.DOScale(endValueV3, duration);
                    break;
                case AnimationType.PunchScale:
                    tween = transform.DOPunchScale(endValueV3, duration);
                    break;
            }
            tween.id = id;
            tween.autoKill = autoKill;
            if (!autoPlay)
                tween.Pause();
        }

        void OnDestroy() => tween?.Kill();

        public void DOPlay() => tween.Play();

        public void DOPlayForward() => tween.PlayForward();

        public void DOPlayBackwards() => tween.PlayBackwards();
    }
}
