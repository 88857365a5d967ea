// Stands in for DOTween's static DOTween class and its tween manager: tweens advance on UnityEngine.Host.Frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return TweenManager.To(null, getter, setter, a => endValue, TweenManager.Lerp, duration);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return TweenManager.To(null, getter, setter, a => endValue, TweenManager.Lerp, duration);
        }

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return TweenManager.To(null, getter, setter, a => new Color(a.r, a.g, a.b, endValue), TweenManager.Lerp, duration);
        }

        // Stops every tween whose target or id equals targetOrId; with complete they first jump to their end and call OnComplete.
        public static int Kill(object targetOrId, bool complete = false)
        {
            return TweenManager.Kill(targetOrId, complete, true);
        }

        // Drops every tween (for the host between runs; the game does not call it).
        public static void KillAll()
        {
            foreach (Tween t in TweenManager.active)
            {
                t.killed = true;
            }
            TweenManager.active.Clear();
        }
    }

    internal static class TweenManager
    {
        internal static readonly List<Tween> active = new List<Tween>();

        // Host.Reset drops the Frame listeners, so each new tween subscribes again (once).
        internal static void Add(Tween t)
        {
            Host.Frame -= Update;
            Host.Frame += Update;
            active.Add(t);
        }

        static void Update(float deltaTime)
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.killed) continue;
                // A tween whose Unity target was destroyed is dropped silently.
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.killed = true;
                }
                else
                {
                    t.time += deltaTime;
                    t.Goto(t.time);
                }
                if (t.killed) active.Remove(t);
            }
        }

        internal static int Kill(object targetOrId, bool complete, bool byId)
        {
            int count = 0;
            foreach (Tween t in active.ToArray())
            {
                if (t.killed || targetOrId == null || !(Equals(t.target, targetOrId) || byId && Equals(t.id, targetOrId))) continue;
                if (complete) t.Complete();
                t.killed = true;
                active.Remove(t);
                count++;
            }
            return count;
        }

        // A tween from the getter's value at its start to end(start value).
        internal static Tweener To<T>(object target, DOGetter<T> getter, DOSetter<T> setter, Func<T, T> end, Func<T, T, float, T> lerp, float duration)
        {
            T from = default(T), to = default(T);
            return new Tweener(target, duration, () => { from = getter(); to = end(from); }, p => setter(lerp(from, to, p)));
        }

        internal static float Lerp(float a, float b, float p)
        {
            return a + (b - a) * p;
        }

        internal static Vector2 Lerp(Vector2 a, Vector2 b, float p)
        {
            return new Vector2(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p));
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float p)
        {
            return new Vector3(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p), Lerp(a.z, b.z, p));
        }

        internal static Color Lerp(Color a, Color b, float p)
        {
            return new Color(Lerp(a.r, b.r, p), Lerp(a.g, b.g, p), Lerp(a.b, b.b, p), Lerp(a.a, b.a, p));
        }

        // Shake that dies out and is zero at both ends, so a punch ends where it started.
        internal static float Punch(float p, int vibrato)
        {
            return (float)(Math.Sin(p * Math.PI * vibrato) * (1 - p));
        }
    }
}
