/*
 * Plays a one-shot candy burst and then removes itself. On Start the white blast grows and fades,
 * and particle emission turns on for every child after the first. Emission stops after 0.3 s, and
 * the object is destroyed 0.7 s after that.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CandyBurstEffect : MonoBehaviour
{
    [SerializeField]
    private Transform whiteBlast;

    public CandyBurstEffect()
    {
    }

    private void Start()
    {
        whiteBlast.DOScale(Vector2.one * 4, 0.3f);
        whiteBlast.GetComponent<RawImage>().DOFade(0, 0.2f);
        ActivateCandyExplosion();
    }

    private void DelayedDestroy()
    {
        Destroy(gameObject);
    }

    private void ActivateCandyExplosion()
    {
        // Index 1 skips the first child, and every later child needs a ParticleSystem.
        for (int i = 1; i < gameObject.transform.childCount; i++)
        {
            ParticleSystem.EmissionModule em = gameObject.transform.GetChild(i).GetComponent<ParticleSystem>().emission;
            em.rate = new ParticleSystem.MinMaxCurve(25f, 1f);
        }
        Invoke("DisableCandyExplosion", 0.3f);
    }

    private void DisableCandyExplosion()
    {
        Invoke("DelayedDestroy", 0.7f);
        for (int i = 1; i < gameObject.transform.childCount; i++)
        {
            ParticleSystem.EmissionModule em = gameObject.transform.GetChild(i).GetComponent<ParticleSystem>().emission;
            em.rate = new ParticleSystem.MinMaxCurve(0, 0);
        }
    }
}
