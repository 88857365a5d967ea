// Stands in for SpriterDotNetUnity's SpriterDotNetBehaviour and UnitySpriterAnimator: the animator steps each Update while the behaviour is enabled.
using System.Collections.Generic;
using SpriterDotNet;
using UnityEngine;

namespace SpriterDotNetUnity
{
    public class UnitySpriterAnimator : Animator<Sprite, AudioClip>
    {
        public UnitySpriterAnimator(IEnumerable<SpriterAnimation> animations) : base(animations)
        {
        }
    }

    public class SpriterDotNetBehaviour : MonoBehaviour
    {
        // What the Spriter file would hold, set by whoever builds the scene; the first one plays at the start.
        public List<SpriterAnimation> Animations = new List<SpriterAnimation>();

        private UnitySpriterAnimator animator;

        public UnitySpriterAnimator Animator
        {
            get
            {
                if (animator == null) animator = new UnitySpriterAnimator(Animations);
                return animator;
            }
        }

        void Update()
        {
            Animator.Step(Time.deltaTime);
        }
    }
}
