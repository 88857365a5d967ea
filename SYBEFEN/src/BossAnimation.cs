/*
 * Drives the boss sprite: it plays named Spriter animations, plays a random hit sound or the
 * laughter clip to match, and returns to Default when a hit, start, fail or block animation ends.
 * OnInstantiated must run first, because it wires up the audio source, animator, finish event and
 * state-change subscription. When defeated is set, it also freezes the boss on the last frame of
 * Death_0. Once Death_0 is current, SetAnimation ignores all later requests.
 */
using System.Linq;
using DG.Tweening;
using SpriterDotNet;
using SpriterDotNetUnity;
using UnityEngine;
using UnityEngine.UI;

public class BossAnimation : MonoBehaviour
{
    private UnitySpriterAnimator animator;
    public float defaultSpeed = 1f;
    public string currentAnimation;
    public bool blocking;
    public bool defeated;

    [SerializeField]
    private AudioClip[] hitSounds;

    [SerializeField]
    private AudioClip laughter;

    AudioSource audioSource;

    // Use this for initialization
    void Start()
    {

    }

    public void OnInstantiated()
    {
        audioSource = GetComponent<AudioSource>();
        animator = gameObject.GetComponent<SpriterDotNetBehaviour>().Animator;
        animator.AnimationFinished += OnAnimationFinished;
        currentAnimation = animator.CurrentAnimation.Name;
        UIStateManager.OnStateChange += StateChanged;
        animator.Speed = defaultSpeed;
        if (defeated)
        {
            // SetAnimation switches to Death_0, and progress 1 then jumps to that animation's end
            // pose.
            SetAnimation("Death_0");
            SetAnimationProgress(1f);
        }
        gameObject.GetComponent<SpriterDotNetBehaviour>().enabled = false;
    }

    void OnDestroy()
    {
        UIStateManager.OnStateChange -= StateChanged;
        animator.AnimationFinished -= OnAnimationFinished;
    }

    private void StateChanged(State changedState)
    {
    }

    void SwitchAnimation(int offset)
    {
        animator.Play(GetAnimation(animator, offset));
    }

    /// <summary>
    /// Same wrap-around lookup as the animation handler: an offset that runs past either end of the
    /// list lands on the opposite end.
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
        if (currentAnimation == "Death_0") return;

        // Only Default plays at defaultSpeed; every other animation plays at speed 1.
        if (animation == "Default" && animator != null)
            animator.Speed = defaultSpeed;
        else if (animator != null)
        {
            animator.Speed = 1f;
        }

        if (animator != null)
            animator.Play(animation);
        // Hit sounds play only while the Boss state is current, at volume 0.3. The integer
        // Random.Range excludes its upper bound, so with 3 clips the index is 0, 1 or 2. Fail_
        // animations play the laughter at 0.6 in any state.
        if (animation.Contains("Hit_") && UIStateManager.instance.CurrentState == State.Boss)
        {
            audioSource.clip = hitSounds[UnityEngine.Random.Range(0, hitSounds.Length)];
            audioSource.PlayOneShot(audioSource.clip, 0.3f);
        }
        else if (animation.Contains("Fail_"))
        {
            audioSource.clip = laughter;
            audioSource.PlayOneShot(audioSource.clip, 0.6f);
        }

        currentAnimation = animation;

    }

    public void SetAnimationProgress(float newProgress)
    {
        animator.Progress = newProgress;
    }

    private void OnAnimationFinished(string animation)
    {
        // These animations play once and then fall back to Default; a finished Block also clears
        // the blocking flag.
        if (animation.Contains("Hit_") || animation.Contains("Start") || animation.Contains("Fail") || animation.Contains("Block"))
        {
            SetAnimation("Default");
            currentAnimation = "Default";
           
        }

        if (animation.Contains("Block"))
        {
            blocking = false;
        }
    }
}
