/*
 * Pops a circle from zero to double size over half a second while its image fades to half alpha
 * and back out, each fade taking 0.25 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Giftpopcircleeffect : MonoBehaviour {

	void Start () {
        transform.localScale = Vector2.zero;
        transform.DOScale(Vector2.one * 2, 0.5f);
        GetComponent<RawImage>().DOFade(0.5f, 0.25f).OnComplete(() => { GetComponent<RawImage>().DOFade(0, 0.25f); });
    }
}
