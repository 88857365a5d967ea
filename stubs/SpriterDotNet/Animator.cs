// Stands in for SpriterDotNet's Animator and SpriterAnimation: named animations of given lengths played on the game clock.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SpriterDotNet
{
    [Serializable]
    public class SpriterAnimation
    {
        public string Name;
        public float Length; // seconds
    }

    public class Animator<TSprite, TSound>
    {
        readonly List<SpriterAnimation> animations;
        float time;

        // Called with the animation's name each time it reaches its end; it then plays again from the start.
        public event Action<string> AnimationFinished;
        public float Speed = 1;
        public SpriterAnimation CurrentAnimation { get; private set; }

        public Animator(IEnumerable<SpriterAnimation> animations)
        {
            this.animations = animations.ToList();
            CurrentAnimation = this.animations.FirstOrDefault();
        }

        public float Progress
        {
            set { time = value * CurrentAnimation.Length; }
        }

        public IEnumerable<string> GetAnimations()
        {
            return animations.Select(a => a.Name);
        }

        public void Play(string name)
        {
            CurrentAnimation = animations.First(a => a.Name == name);
            time = 0;
        }

        public void Step(float deltaTime)
        {
            time += deltaTime * Speed;
            if (time < CurrentAnimation.Length) return;
            time -= CurrentAnimation.Length;
            if (AnimationFinished != null) AnimationFinished(CurrentAnimation.Name);
        }
    }
}
