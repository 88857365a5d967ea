/*
 * Spawns a candy burst at this object's position. Unless the current screen index is 0, it also
 * animates the candy bag: the bag grows, drops to a random height, squashes, then slides to x = -5
 * while rotating. The bag is destroyed when the rotation ends.
 */
using DG.Tweening;
using UnityEngine;

public class CandyRewardBehaviour : MonoBehaviour
{
    [SerializeField]
    private CandyBurstEffect candyParticleEfect;

    [SerializeField]
    private Transform candyBag;

    public CandyRewardBehaviour()
    {
    }

    public void CandyParticleEffect()
    {
        if (ScreenManager.GetCurrentScreenIndex() != 0)
            CandybagEffect();

        // Places the copy under the parent, then resets its scale to one and moves it here, so it
        // appears at its own size on this spot.
        CandyBurstEffect tmpCandyParticles = Instantiate(candyParticleEfect, transform.parent, true);
        tmpCandyParticles.transform.localScale = Vector2.one;
        tmpCandyParticles.transform.position = this.transform.position;
    }

    private void CandybagEffect()
    {
        candyBag.SetParent(transform.parent);
        candyBag.eulerAngles = Vector4.zero;

        candyBag.DOScale(Vector2.one, 0.2f).SetEase(Ease.OutElastic);
        candyBag.DOMoveY(Random.Range(-4.0f, -3.6f), 0.2f, false).SetEase(Ease.Linear).OnComplete(() =>
        {
            candyBag.DOPunchScale(new Vector3(0.5f, -0.5f), 0.4f, 2, 0.5f).OnComplete(() =>
            {
                candyBag.DOMoveX(-5f, 0.4f, false).SetEase(Ease.InBack);
                candyBag.DOPunchScale(new Vector3(-0.5f, 0.5f), 0.3f, 1, 0.5f);
                candyBag.DORotate(new Vector3(0f, 0f, -10f), 0.5f, RotateMode.Fast)
                        .SetEase(Ease.OutCubic).OnComplete(() =>
                        {
                            candyBag.DOKill();
                            Destroy(candyBag.gameObject);
                        });
            });
        });
    }
}
