/*
 * Plays the unlock animation: flashes the background, then shakes the lock and tosses it off
 * screen in an arc before destroying this object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LockBehaviour : MonoBehaviour
{

	public RawImage bg;
	public Transform lockHolder;

	public void Unlock()
	{
		bg.DOFade(.5f, .1f);
		// The delay lets the 0.1-second half fade finish before fading fully out.
		bg.DOFade(0, .5f).SetDelay(.2f);

		lockHolder.DOScale(Vector3.one * .5f, .3f).SetEase(Ease.OutElastic);
		lockHolder.DOPunchRotation(new Vector3(0, 0, 10), .3f).OnComplete(()=>{
			lockHolder.DORotate(new Vector3(0, 0, -50), .6f);
			lockHolder.DOMoveX(3, .6f);
			lockHolder.DOMoveY(1.5f, .15f).SetEase(Ease.OutCirc).OnComplete(()=>{
				lockHolder.DOMoveY(-10, .45f).SetEase(Ease.InCirc).OnComplete(()=>{
					// Stops any tweens still running on both targets before the object is
					// destroyed.
					DOTween.Kill(lockHolder);
					DOTween.Kill(bg);
					Destroy(gameObject);
				});
			});
		});
	}
}
