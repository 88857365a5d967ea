// Stands in for DOTween's Tween, Tweener and Sequence: delay, duration on the game clock, loops, callbacks and the sequence timeline.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // Not applied: every tween runs linearly.
    public enum Ease
    {
        Linear, InBack, InCirc, InCubic, InElastic, InOutBack, InOutCirc, InOutCubic, InOutElastic,
        OutBack, OutCirc, OutCubic, OutElastic, OutQuint
    }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, LocalAxisAdd }

    public abstract class Tween
    {
        internal object target, id;
        internal float delay, duration, time;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onStart, onComplete;
        internal bool started, killed;

        // Delay plus all loops; an endless tween counts one loop.
        internal float Length
        {
            get { return delay + duration * Math.Max(loops, 1); }
        }

        // Reads the start value.
        internal abstract void Startup();

        // Sets the value at position p (0..1) of one loop.
        internal abstract void Apply(float p);

        internal virtual void ApplyEnd()
        {
            Apply(loops > 0 && loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1);
        }

        // Moves the tween to t seconds after it began waiting its delay; completes it at its end.
        internal void Goto(float t)
        {
            if (killed || t < delay) return;
            if (!started) Start();
            float run = t - delay;
            if (loops >= 0 && run >= duration * loops)
            {
                Complete();
                return;
            }
            int loop = (int)(run / duration);
            float p = run / duration - loop;
            Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - p : p);
        }

        void Start()
        {
            started = true;
            Startup();
            if (onStart != null) onStart();
        }

        internal void Complete()
        {
            if (killed) return;
            if (!started) Start();
            killed = true;
            ApplyEnd();
            if (onComplete != null) onComplete();
        }
    }

    public class Tweener : Tween
    {
        readonly Action startup;
        readonly Action<float> apply;

        internal Tweener(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
            TweenManager.Add(this);
        }

        internal override void Startup()
        {
            startup();
        }

        internal override void Apply(float p)
        {
            apply(p);
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> parts = new List<Tween>();
        readonly List<float> starts = new List<float>();
        internal float lastStart;

        internal Sequence()
        {
            TweenManager.Add(this);
        }

        // A part plays inside the sequence only, from `at` seconds on.
        internal Sequence Add(float at, Tween part)
        {
            TweenManager.active.Remove(part);
            parts.Add(part);
            starts.Add(at);
            duration = Math.Max(duration, at + part.Length);
            return this;
        }

        internal override void Startup()
        {
        }

        internal override void Apply(float p)
        {
            for (int i = 0; i < parts.Count; i++)
            {
                if (p * duration >= starts[i]) parts[i].Goto(p * duration - starts[i]);
            }
        }

        internal override void ApplyEnd()
        {
            for (int i = 0; i < parts.Count; i++)
            {
                parts[i].Complete();
            }
        }
    }
}
