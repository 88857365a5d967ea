/*
 * Wraps a Spriter animator so other code can play named animations, set playback progress and
 * learn when an animation ends. OnInstantiated must be called first: it fetches the animator,
 * subscribes to its finish event and records the starting animation name. Before that call,
 * SetAnimation does nothing, and every other method needs the animator it assigns.
 */
using DG.Tweening;
using SpriterDotNet;
using SpriterDotNetUnity;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BasicAnimationHandler : MonoBehaviour
{
    private UnitySpriterAnimator animator;
    public event Action<string> OnAnimationFinished;
    public string currentAnimation;
    void Start()
    {
    }

    public void OnInstantiated()
    {
        animator = gameObject.GetComponent<SpriterDotNetBehaviour>().Animator;
        animator.AnimationFinished += _OnAnimationFinished;
        currentAnimation = animator.CurrentAnimation.Name;
    }

    void OnDestroy()
    {
        if (animator != null)
            animator.AnimationFinished -= _OnAnimationFinished;
    }

    void SwitchAnimation(int offset)
    {
        animator.Play(GetAnimation(animator, offset));
    }

    /// <summary>
    /// Steps through the animator's animation list by offset and wraps at both ends. With 3
    /// animations, index 2 plus 1 gives 3, which wraps to 0, and index 0 minus 1 gives -1, which
    /// wraps to 2. Larger overshoots jump straight to the first or last entry rather than wrapping
    /// by the remainder.
    /// </summary>
    static string GetAnimation(UnitySpriterAnimator animator, int offset)
    {
        var current = animator.CurrentAnimation.Name;
        var animations = animator.GetAnimations().ToList();
        int index = animations.IndexOf(current);
        index += offset;
        if (index >= animations.Count) index = 0;
        if (index < 0) index = animations.Count - 1;
        return animations[index];
    }

    /// <summary>
    /// Changes boss animation to Default.
    /// </summary>
    public void RestoreAnimation()
    {
        currentAnimation = "Default";
        SetAnimation("Default");
    }

    /// <summary>
    /// Set a specific boss animation to play.
    /// </summary>
    public void SetAnimation(string animation)
    {
        if (animator != null)
        {
            animator.Play(animation);
            currentAnimation = animation;
        }
    }

    public void SetAnimationProgress(float newProgress)
    {
        animator.Progress = newProgress;
    }

    /// <summary>
    /// Relays the animator's finish event to OnAnimationFinished listeners and skips the call when
    /// none are attached.
    /// </summary>
    void _OnAnimationFinished(string animation)
    {
        if (OnAnimationFinished != null)
            OnAnimationFinished(animation);
    }
}
