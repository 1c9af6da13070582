// Stand-in for DOTween (DG.Tweening): the blendable rotation that the clock icon uses, turned frame by
// frame by the engine's frame loop, with linear ease and yoyo loops, and DOKill, which stops a
// transform's tweens.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        internal Transform target;
        internal Vector3 by;
        internal float duration;
        internal float elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        int direction = 1;

        internal Tween(Transform target, Vector3 by, float duration)
        {
            this.target = target;
            this.by = by;
            this.duration = duration;
            running.Add(this);
        }

        internal static int Kill(Transform target)
        {
            return running.RemoveAll(tween => tween.target == target);
        }

        internal static void UpdateAll(float dt)
        {
            foreach (Tween tween in running.ToArray())
            {
                tween.Update(dt);
            }
        }

        void Update(float dt)
        {
            if (target == null)
            {
                running.Remove(this);
                return;
            }
            float step = System.Math.Min(dt, duration - elapsed);
            target.localRotation.eulerAngles += by * (direction * step / duration);
            elapsed += step;
            if (elapsed < duration)
            {
                return;
            }
            elapsed = 0;
            if (loops > 0 && --loops == 0)
            {
                running.Remove(this);
            }
            if (loopType == LoopType.Yoyo)
            {
                direction = -direction;
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(Transform target, Vector3 by, float duration) : base(target, by, duration)
        {
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOBlendableRotateBy(this Transform target, Vector3 byValue, float duration)
        {
            return new Tweener(target, byValue, duration);
        }

        /// <summary>
        /// DOTween's DOKill also takes a complete flag that can jump tweens to their end; here
        /// killed tweens always stop where they are.
        /// </summary>
        public static int DOKill(this Component target)
        {
            return Tween.Kill(target.transform);
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// The ease is ignored in this stub, so every tween here moves at a steady rate, unlike
        /// DOTween, which applies the given curve and uses OutQuad when none is set.
        /// </summary>
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            return tween;
        }

        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            tween.loops = loops;
            tween.loopType = loopType;
            return tween;
        }
    }
}
