// A small working replacement for DOTween (DG.Tweening), written from its callers: a tween moves
// a transform to a point over the frames of its duration, then calls OnComplete.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        internal Transform target;
        internal Vector3 from, to;
        internal float duration, elapsed;
        internal TweenCallback onComplete;

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }
    }

    public static class DOTween
    {
        private static readonly List<Tweener> tweens = new List<Tweener>();

        static DOTween()
        {
            Engine.FrameUpdated += Update;
        }

        /// <summary>
        /// Empty here; DOTween's Init sets up its engine and default settings.
        /// </summary>
        public static void Init()
        {
        }

        public static int Kill(object target)
        {
            return tweens.RemoveAll(t => ReferenceEquals(t.target, target));
        }

        internal static Tweener Add(Tweener tween)
        {
            tweens.Add(tween);
            return tween;
        }

        private static void Update()
        {
            foreach (Tweener t in tweens.ToArray())
            {
                if (t.target == null)
                {
                    tweens.Remove(t);
                    continue;
                }
                t.elapsed += Time.deltaTime;
                float share = t.duration <= 0f ? 1f : Mathf.Clamp(t.elapsed / t.duration, 0f, 1f);
                // Linear here; DOTween's default ease is OutQuad, which starts fast and slows near
                // the end.
                t.target.position = Vector3.Lerp(t.from, t.to, share);
                if (share < 1f) continue;
                tweens.Remove(t);
                t.onComplete?.Invoke();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener { target = target, from = target.position, to = endValue, duration = duration });
        }
    }
}
