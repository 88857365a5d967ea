/*
 * Plays the boss-screen effects. Each punch plays the matching Hit_ animation and spawns a pooled
 * hit flash and smack label, which fly toward one of three spots, fade out and return to their
 * pools. The finishing effect pops two transforms in with an elastic punch; removing it shrinks
 * them away and fires a one-second candy particle burst. The pools are built in Awake, so effects
 * can be requested only after it has run.
 */
using System.Collections.Generic;
using UnityEngine;
using SYBEFEN.Core;
using DG.Tweening;
using UnityEngine.UI;

public class BossEffects : MonoBehaviour {

	[Header("BossFinishHimEffects")]
	public List<Transform> frontAndBackFinishTransforms;

	[Header("BossHitEffects")]
	public RectTransform objectHolder;
	public GameObject smackLabel;
	public GameObject hitEffect;

	/// <summary>
	/// Pooled instances are created under objectHolder with worldPositionStays false, so they keep
	/// their local layout.
	/// </summary>
	ObjectPool<GameObject> smackLabels;
	ObjectPool<GameObject> hitEffects;

	public GameObject ParticleHolder;

	void Awake() 
	{
		smackLabels = new ObjectPool<GameObject> (() => 
		{
			return Instantiate (smackLabel, objectHolder, false);
		});
		
		hitEffects = new ObjectPool<GameObject> (() => 
		{
			return Instantiate (hitEffect, objectHolder, false);
		});
	}

	public void PlayFinishHimEffect()
	{
		Transform frontT = frontAndBackFinishTransforms [0];
		Transform backT = frontAndBackFinishTransforms [1];
		// The back transform lags the front by 0.2 seconds in both punch and scale, which gives a
		// staggered pop.
		frontT.DOPunchPosition (new Vector3 (10f, 10f, 0f), 2f, 30, 1f, false).SetDelay(0f).SetEase(Ease.OutElastic);
		backT.DOPunchPosition (new Vector3 (10f, 10f, 0f), 2f, 30, 1f, false).SetDelay(0.2f).SetEase(Ease.OutElastic);

		frontT.DOScale(Vector2.one, 0.5f).SetDelay(0f).SetEase(Ease.OutElastic);
		backT.DOScale(Vector2.one, 0.5f).SetDelay(0.2f).SetEase(Ease.OutElastic);		
	}

	void ActivateCandyExplosion()
	{
		ParticleHolder.SetActive (true);
		for (int i = 0; i < ParticleHolder.transform.childCount; i++)
		{
			ParticleSystem.EmissionModule em = ParticleHolder.transform.GetChild (i).GetComponent<ParticleSystem> ().emission;
			// Turns on emission for every child particle system; DisableCandyExplosion sets it
			// back to zero but leaves the holder active, so particles already emitted finish
			// normally.
			em.rate = new ParticleSystem.MinMaxCurve(25, 1f);
		}
	}

	void DisableCandyExplosion()
	{
		for (int i = 0; i < ParticleHolder.transform.childCount; i++)
		{
			ParticleSystem.EmissionModule em = ParticleHolder.transform.GetChild (i).GetComponent<ParticleSystem> ().emission;
			em.rate = new ParticleSystem.MinMaxCurve(0, 0f);
		}
	}

	public void RemoveFinishHimEffect()
	{
		Transform frontT = frontAndBackFinishTransforms[0];
		Transform backT = frontAndBackFinishTransforms[1];
		// Killing the tweens first stops a still-running pop-in from fighting the shrink.
		frontT.DOKill ();
		backT.DOKill ();
		frontT.DOScale(Vector2.zero, 0.15f).SetDelay(0f).SetEase(Ease.InElastic);
		backT.DOScale(Vector2.zero, 0.15f).SetDelay(0f).SetEase(Ease.InElastic);

		ActivateCandyExplosion ();
		// Invoke finds DisableCandyExplosion by its string name, so renaming that method means
		// updating this string too.
		Invoke ("DisableCandyExplosion", 1f);
	}

	public void RecycleSmack(GameObject smack)
	{
		// Objects are deactivated before they return to the pool and stay hidden until
		// PlayBossHitEffect activates them again.
		smack.gameObject.SetActive (false);
		smackLabels.ReturnObject (smack);
	}

	public void RecycleHit(GameObject hit)
	{
		hit.gameObject.SetActive (false);
		hitEffects.ReturnObject (hit);
	}

	/// <summary>
	/// The value picks both the Hit_ animation and the direction: 0 sends the flash up-right to
	/// (100,100), 1 straight up to (0,200) and 2 up-left to (-100,100). The smack label lands
	/// farther out and tilts toward the hit side; for value 0 its x is 300–400 and its y is
	/// 200–300. Any other value still plays the effects, but they stay at the centre.
	/// </summary>
	public void PlayBossHitEffect(int value, BossAnimation bossAnimation)
	{
		if (bossAnimation != null)
		{
			bossAnimation.SetAnimation ("Hit_" + value);
			GameObject hit = hitEffects.GetObject ();
			hit.SetActive (true);
			RectTransform hitTransform = hit.GetComponent <RectTransform> ();
			// Every reused object is fully reset, because it still carries the faded, scaled and
			// rotated end state of its last use.
			hitTransform.anchoredPosition = new Vector2 (0f, 0f);
			hitTransform.anchorMin = new Vector2 (0.5f, 0.5f);
			hitTransform.anchorMax = hitTransform.anchorMin;
			hit.GetComponent<RawImage> ().color = Color.white;
			hitTransform.localScale = Vector3.zero;
			hitTransform.localEulerAngles = Vector3.zero;
			hitTransform.DOScale (new Vector3 (2f, 2f, 2f), 0.1f).SetEase(Ease.OutBack);
			hitTransform.DORotate (new Vector3 (0, 0, Random.Range (-180f, 180f)), 0.2f, RotateMode.Fast);
			// The flash lasts 0.2 seconds: it scales to double size in 0.1 seconds, spins to a
			// random angle and fades out, and it is recycled only when the fade completes.
			hit.GetComponent<RawImage> ().DOFade(0f, 0.2f).OnComplete (() => 
			{
				RecycleHit(hit);
			});

			GameObject smack = smackLabels.GetObject ();
			smack.SetActive (true);
			smack.GetComponent<RandomStartingFrame> ().RandomizeFrame ();
			RectTransform smackTransform = smack.GetComponent <RectTransform> ();
			smackTransform.anchoredPosition = new Vector2 (0f, 0f);
			smackTransform.anchorMin = new Vector2 (0.5f, 0.5f);
			smackTransform.anchorMax = hitTransform.anchorMin;
			smackTransform.localEulerAngles = Vector3.zero;
			smackTransform.localScale = Vector3.zero;
			smackTransform.DOScale (new Vector3 (1f, 1f, 1f), 0.2f).SetEase(Ease.OutBack);
			// The label starts at 70% opacity, holds for 0.2 seconds and then fades over 0.2
			// seconds, so it outlasts the flash.
			smack.GetComponent<RawImage> ().color = new Color (1f, 1f, 1f, 0.7f);
			smack.GetComponent<RawImage> ().DOFade(0f, 0.2f).SetDelay(0.2f).OnComplete (() => 
			{
				RecycleSmack(smack);
				});
			if (value == 0)
			{
				hitTransform.DOAnchorPos (new Vector2 (100f, 100f), 0.1f);
				smackTransform.DOAnchorPos (new Vector2 (Random.Range (100f, 200f) + 200f, Random.Range (100f, 200f) + 100f), 0.1f);
				smackTransform.DORotate (new Vector3 (0, 0, Random.Range (-30f, -10f)), 0.2f, RotateMode.Fast); 
			}
			if (value == 1)
			{
				hitTransform.DOAnchorPos (new Vector2 (0f, 200f), 0.1f);
				smackTransform.DOAnchorPos (new Vector2 (Random.Range (100f, 200f) + 100f, Random.Range (100f, 200f) + 300f), 0.1f);
				smackTransform.DORotate (new Vector3 (0, 0, Random.Range (-5f, 5f)), 0.2f, RotateMode.Fast); 
			}
			if (value == 2)
			{
				hitTransform.DOAnchorPos (new Vector2 (-100f, 100f), 0.1f);
				smackTransform.DOAnchorPos (new Vector2 (Random.Range (-200f, -100f) - 200f, Random.Range (100f, 200f) + 100f), 0.1f);
				smackTransform.DORotate (new Vector3 (0, 0, Random.Range (10f, 30f)), 0.2f, RotateMode.Fast); 
			}
		}
	}
}
