/*
 * Springs a panel in and out by tweening its RectTransform with DOTween; EnterPopup resets scale
 * and tilt before animating, and ExitPopup's scale tween decides, on completion, whether to
 * destroy or deactivate the object.
 */
using UnityEngine;
using DG.Tweening;

public class PopupBehaviour : MonoBehaviour {

	RectTransform rectTransform;
	public bool isDestroyOnExit = true;

	void Awake()
	{
		rectTransform = GetComponent<RectTransform>();
	}
		
	public void EnterPopup()
	{
		rectTransform.DOKill();
		gameObject.SetActive(true);
		rectTransform.localScale = Vector2.zero;
		rectTransform.eulerAngles = new Vector3(0f,0f,-50f);
		rectTransform.DOScale(Vector2.one,0.5f).SetEase(Ease.OutElastic);
		rectTransform.DORotate(Vector3.zero,0.5f,RotateMode.Fast).SetEase(Ease.OutElastic);
	}
	
	public void ExitPopup()
	{
		// Kills without completing, so the exit starts from whatever scale and angle the entry
		// reached.
		rectTransform.DOKill();
		rectTransform.DORotate(new Vector3(0f,0f,-50f),0.5f,RotateMode.Fast).SetEase(Ease.OutElastic);
		rectTransform.DOScale(Vector2.zero,0.5f).SetEase(Ease.OutElastic).OnComplete( ()=> {
			if(isDestroyOnExit)
				Destroy(gameObject);
			else
				gameObject.SetActive(false);
				
		});
	}

	void OnDestroy()
	{
		// Stops tweens still targeting this transform once it is gone.
		rectTransform.DOKill();
	}
}
