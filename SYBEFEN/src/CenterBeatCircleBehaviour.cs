/*
 * Shows a beat cue. Each SetBeat(t) spawns a copy of the outer ring that shrinks from scale 7 to
 * 1.3 and is then destroyed. Beat then punches the center circle. currentBeats counts the rings
 * still pending: SetBeat raises it and Beat lowers it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CenterBeatCircleBehaviour : MonoBehaviour
{

    public Transform circleTransform;
    public Transform outerCircleTransform;

    RawImage circleImage;

    int currentBeats = 0;

    // Use this for initialization
    void Start()
    {
        circleImage = circleTransform.GetComponent<RawImage>();

    }

    public void SetBeat(float t)
    {
        Transform outerCircle = Instantiate(outerCircleTransform, transform, true);

        if (currentBeats > 3)
        {
            currentBeats = 3;
        }

        // Each pending ring, up to three, shortens the fade by 0.2 s. For example, with t = 1 and
        // two pending rings the fade takes 0.6 s.
        outerCircle.GetComponent<RawImage>().DOFade(0.2f, t - (currentBeats * 0.2f)).SetEase(Ease.Linear);
        outerCircle.transform.SetAsFirstSibling();
        outerCircle.transform.localScale = Vector3.one * 7;
        outerCircle.transform.DOScale(Vector3.one * 1.3f, t - 0.05f).SetEase(Ease.Linear).OnComplete(() =>
        {
            Destroy(outerCircle.gameObject);
        });
        Invoke("Beat", t - 0.05f);
        currentBeats++;
    }

    void Beat()
    {
        circleTransform.DOPunchScale(Vector2.one * 0.9F, 0.3f, 2, 0.5f);
        currentBeats--;
    }

    public void HideCenterCircle()
    {
        transform.transform.DOScale(Vector2.zero, 0.3f);
    }
    public void ShowCenterCircle()
    {
        transform.transform.DOScale(Vector2.one, 0.5f);
    }
}
