// Stands in for DOTween's TweenSettingsExtensions: ease, delay, id, loops, callbacks and building sequences.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Each setting writes straight into the tween's fields and returns the same tween for
    /// chaining. Both SetEase overloads ignore their argument and return the tween unchanged, so
    /// easing has no effect here, unlike DOTween, where the ease type or curve shapes the tween's
    /// progress.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        // loops -1 repeats forever and never completes.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.lastStart = s.duration;
            return s.Add(s.duration, t);
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            return s.Add(s.lastStart, t);
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            return s.Add(atPosition, t);
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.duration += interval;
            return s;
        }

        // A callback is an empty tween of no length that completes at that point.
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            return s.Add(s.duration, new Tweener(null, 0, () => { }, p => { }).OnComplete(callback));
        }
    }
}
