/*
 * Runs a beat countdown on a note circle. The circle pops in, then its text counts down one number
 * per beat until the value drops below one, when the object pops out and destroys itself. OnGo
 * reads the beat length from GameManager, while OnGoWithTimeBetweenBeatsParameter takes it
 * directly. Both start CountDown, which schedules its own next call by name through Invoke.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NoteCircleLevelCreator : MonoBehaviour {

	private Text textComponent;
	private Transform textTransform;
	private Transform circleTransform;
	private float timer;
	private float beat;
	private int beatIndex;

	private GameObject lineObject;

    private void Awake()
    {
		textComponent = GetComponentInChildren<Text>();
		textTransform = transform.GetChild(0).transform;
		circleTransform = transform.GetChild(1).transform;
	}

    public void OnGo(float t, int bIndex)
    {
		OnGoWithTimeBetweenBeatsParameter(t, bIndex, GameManager.instance.GetTimeBetweenBeats());
    }



	public void OnGoWithTimeBetweenBeatsParameter(float t, int bIndex, float timeBetweenBeats){
		timer = t;
		beatIndex = bIndex;
		circleTransform.localScale = Vector2.zero;
		circleTransform.DOScale(1f, 0.4f).SetEase(Ease.OutElastic).SetId(CreateAnimationId("beatCirleCircCount"));
		beat = timeBetweenBeats;
		this.CountDown();
	}

	private void CountDown(){				
		textComponent.text = timer.ToString();
		textTransform.localScale = new Vector3(3, 0, 1);
		textTransform.DOScale(1f, 0.4f).SetEase(Ease.OutElastic).SetId(CreateAnimationId("beatCirleTextCount"));

		// For example, with t = 3 the circle shows 3, 2 and 1 one beat apart, with the wait after
		// 1 cut by 0.225 s, then shows 0 and takes the exit branch.
		if(timer == 1){
			Invoke ("CountDown", beat - 0.225f);
		}else if(timer > 1){			
			Invoke ("CountDown", beat);
		}else{
     
      transform.DOScale(1.2f, 0.2f).SetEase(Ease.OutCirc).SetId(CreateAnimationId("beatCirleBack1")).OnComplete(()=> {
            transform.DOScale(0, 0.2f).SetEase(Ease.OutCirc).SetDelay(0.3f).SetId(CreateAnimationId("beatCirleBack2")).OnComplete(()=> {
              Destroy(gameObject);
            });
        });
		}
		timer -= 1;		
	}


	public void Clicked(){		
	}

	public void SetAttachedLine (GameObject lineObject) {
		this.lineObject = lineObject;
	}

	/// <summary>
	/// Shrinks the attached line's width to zero over 0.25 s and only then destroys the line.
	/// </summary>
	void OnDestroy () {
		if (lineObject == null) {
			return;
		}
		RectTransform rectTransform = lineObject.GetComponent<RectTransform> ();
		rectTransform.DOSizeDelta (new Vector2 (0, rectTransform.sizeDelta.y), 0.25f).OnComplete (() => {
			Destroy (lineObject);
		});
	}

	/// <summary>
	/// Appends the instance hash so that tween ids differ between circles.
	/// </summary>
	private string CreateAnimationId(string name){
    return name + GetHashCode();
  }

}
