/*
 * Controls a level info panel that scales and slides in from enterPoint to startPoint and out
 * toward exitPoint. It also handles a highscore connect popup and a music credits popup. It
 * follows the UI state: leaving the menu disables the panel after one second unless the menu
 * returns first, and re-entering the menu reactivates it. Both connect methods start a Facebook
 * login and report success with the analytics source used. Scale tweens carry string ids so
 * entering and exiting cancel each other's scaling.
 */
using UnityEngine;
using DG.Tweening;

public class LevelInfoHolderBehaviour : MonoBehaviour {

    Transform trans;
    UnityEngine.UI.RawImage rawImage;

    public Transform exitPoint;
    public Transform enterPoint;
    public Transform startPoint;

    public Transform connectPopupHolder;

    public MusicInfoPopupBehavior musicCredits;

    public Transform canvas;

	void Awake ()
    {
        trans = GetComponent<Transform>();
        rawImage = GetComponent<UnityEngine.UI.RawImage>();

        UIStateManager.OnStateChange += UIStateManager_OnStateChange;
	}

    void OnDestroy ()
    {
        UIStateManager.OnStateChange -= UIStateManager_OnStateChange;
    }

    private void UIStateManager_OnStateChange(State state)
    {
        // Only an active object can run the delayed disable, so an inactive panel is simply
        // reactivated on return to the menu.
        if (this.gameObject.activeSelf)
        {
            if (state != State.InMenu)
            {
                Invoke("InvokedDisable", 1);
            }
            else
            {
                CancelInvoke("InvokedDisable");
            }
        }
        else
        {
            if (state == State.InMenu)
            {
                this.gameObject.SetActive(true);
            }
        }
    }

    public void ConnectViaLabel()
    {
        ValranorSocialManager.Instance.ConnectToFacebook((bool succeeded) =>
        {
            if (succeeded)
            {
                GameEvents.FacebookConnect(AnalyticsEvents.CEType.HighscoreLabel);
            }
        });
    }

    public void ConnectViaPopup()
    {
        ValranorSocialManager.Instance.ConnectToFacebook((bool succeeded) =>
        {
            if (succeeded)
            {
                GameEvents.FacebookConnect(AnalyticsEvents.CEType.HighscorePopup);
            }
        });
    }

    void InvokedDisable ()
    {
        DOTween.Kill(trans, true);

        this.gameObject.SetActive(false);
    }

    public void EnterLevelInfo ()
    {
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }

        if (UIStateManager.instance.CurrentState == State.InMenu)
        {
            // Cancels an unfinished exit scale so it cannot shrink the panel after it has started
            // growing.
            DOTween.Kill("ExitLevelInfo");

            trans.DOScale(Vector2.one, 0.1f).SetId("EnterLevelInfo");
            // Snapping to enterPoint first makes every entry slide the same way, wherever the
            // panel was left.
            trans.position = enterPoint.position;
            trans.DOMove(startPoint.position, 0.2f);   
        }
    }

    public void ShowHighscoreConnectPopup ()
    {
        // Logged-in players never see the prompt.
        if (ValranorSocialManager.SocialManager.IsLoggedIn())
        {
            return;
        }

        DOTween.Kill(connectPopupHolder);

        connectPopupHolder.localScale = Vector2.zero;
        connectPopupHolder.localEulerAngles = new Vector3(0, 0, -5);

        // After a 2.3 second wait the popup springs to full size in 1.5 seconds, then breathes
        // between 1 and 1.05 every 3 seconds. The rotation follows the same pattern, settling from
        // 6 degrees into a slow swing toward 4.
        connectPopupHolder.DOScale(1, 1.5f).SetDelay(2.3f).SetEase(Ease.OutElastic).OnComplete(
            () => 
            {
                connectPopupHolder.DOScale(new Vector3(1.05f, 1.05f, 0), 3).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
            }
        );

        connectPopupHolder.DORotate(new Vector3(0, 0, 6), 2).SetDelay(2.4f).SetEase(Ease.OutElastic).OnComplete(
            () =>
            {
                connectPopupHolder.DORotate(new Vector3(0, 0, 4), 4).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
            }
        );
    }

    public void HideHighscoreConnectPopup ()
    {
        DOTween.Kill(connectPopupHolder);

        connectPopupHolder.DOScale(0, 1).SetEase(Ease.OutElastic);
    }

    public void ExitLevelInfo()
    {
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }

        if (UIStateManager.instance.CurrentState == State.InMenu)
        {
            DOTween.Kill("EnterLevelInfo");

            trans.DOScale(Vector2.zero, 0.1f).SetId("ExitLevelInfo");
            trans.DOMove(exitPoint.position, 0.2f);
        }

        // The popup is hidden in every state, even when the panel itself does not move.
        HideHighscoreConnectPopup();
    }

    public void ShowCredit()
    {
        // The popup is created under the canvas, keeping its world position, then popped in from
        // zero scale and a 45 degree tilt.
        MusicInfoPopupBehavior credit = Instantiate(musicCredits, canvas, true);

        credit.transform.localScale = Vector2.zero;
        credit.transform.eulerAngles = new Vector3(0, 0, 45);

        credit.transform.DORotate(Vector3.zero, 0.5f).SetEase(Ease.OutElastic);
        credit.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic);

        credit.ShowClicked();
    }

    void OnDisable ()
    {
        DOTween.Kill(connectPopupHolder);
        // Resetting the scale to zero keeps the popup hidden until it is shown again.
        connectPopupHolder.localScale = Vector2.zero;
    }
}
