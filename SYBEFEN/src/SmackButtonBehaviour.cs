/*
 * Drives the slide-in and slide-out of the start button and its energy icon with DOTween.
 * EnterSmack resets child transforms, starts the hover, breathing and wobble loops, and tweens the
 * button to enterPosition. ExitSmack stops those loops and slides the button to exitPosition
 * before deactivating it. Tweens are tagged with string IDs so each entry point can kill whatever
 * the other left running. SmackClicked starts the game and, unless energy is empty and not
 * unlimited, also runs the exit.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SmackButtonBehaviour : MonoBehaviour
{
    public Button startGameButton;
    private RectTransform rect;
    public WobbleBehaviour smackwobble;
    public ScaleBreathBehaviour smackScaler;
    public HoverBehaviour smackHover;
    public RectTransform energyIcon;

    [SerializeField] private Vector2 enterPosition = new Vector2(0, 125);
    [SerializeField] private Vector2 exitPosition = new Vector2(0, -300);

    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one reachable from elsewhere.
    /// </summary>
    public static SmackButtonBehaviour instance = null;

    private void Awake()
    {
        instance = this;
        rect = GetComponent<RectTransform>();
    }

    public void EnterSmack()
    {
        // Killing the exit tween stops its OnComplete from deactivating the object just after it
        // is shown again. The punch-scale tweens are completed rather than just stopped, so their
        // scales snap back to rest.
        DOTween.Kill("SmackButtonBehaviourExit");
        DOTween.Kill("SmackButtonBehaviourEnter1");
        DOTween.Kill("SmackButtonBehaviourEnter2", true);
        DOTween.Kill("SmackButtonBehaviourEnter3", true);

        gameObject.SetActive(true);

        smackwobble.transform.eulerAngles = Vector3.zero;
        smackHover.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -15);
        startGameButton.interactable = true;

        smackHover.ActivateHover();
        smackScaler.ActivateScaleBreathing();
        smackwobble.ActivateWobble();

        rect.DOAnchorPos(enterPosition, 0.5f).SetEase(Ease.OutBack).SetId("SmackButtonBehaviourEnter1");
        smackwobble.transform.DOPunchScale(Vector2.one * 0.8f, 0.8f, 1).SetId("SmackButtonBehaviourEnter2");
        rect.transform.DOPunchScale(new Vector2(0f, 0.2f), 0.5f, 2).SetId("SmackButtonBehaviourEnter3");

        // Both branches hide the icon. Only with limited energy outside the tutorial does it pop
        // back in, and its 0.5 s delay matches the slide-in.
        if (EconomyManager.Instance.HasUnlimitedEnergy || UIStateManager.instance.CurrentState == State.Tutorial)
        {
            energyIcon.localScale = Vector2.zero;
        }
        else
        {
            energyIcon.localScale = Vector2.zero;
            energyIcon.DOScale(Vector2.one, 0.5f).SetEase(Ease.OutElastic).SetDelay(0.5f);
        }
    }

    public void ExitSmack()
    {
        DOTween.Kill("SmackButtonBehaviourEnter1");
        DOTween.Kill("SmackButtonBehaviourEnter2", true);
        DOTween.Kill("SmackButtonBehaviourEnter3", true);
        smackHover.StopHover();
        smackScaler.StopScaleBreathing();
        smackwobble.StopWobble();
        rect.DOAnchorPos(exitPosition, 0.25f).SetEase(Ease.InCubic).SetId("SmackButtonBehaviourExit").OnComplete(() => {
            DOTween.Kill("SmackButtonBehaviourExit");
            gameObject.SetActive(false);
        });
    }

    public void SmackClicked()
    {
        if(EconomyManager.Instance.Energy <= 0 && !EconomyManager.Instance.HasUnlimitedEnergy)
        {
            GameManager.instance.StartGame();
        }
        else
        {
            DOTween.Kill("SmackButtonBehaviourEnter1");
            DOTween.Kill("SmackButtonBehaviourEnter2", true);
            DOTween.Kill("SmackButtonBehaviourEnter3", true);

            GameManager.instance.StartGame();
            ExitSmack();
            startGameButton.interactable = false;
            // The new punches reuse the Enter2 and Enter3 IDs, so a later EnterSmack completes
            // them.
            rect.transform.DOPunchScale(new Vector2(1.5f, 0.2f), 0.2f, 2).SetId("SmackButtonBehaviourEnter3");
            smackwobble.transform.DOPunchScale(Vector2.one * 0.8f, 0.4f, 1).SetId("SmackButtonBehaviourEnter2");
        }       
    }
}
