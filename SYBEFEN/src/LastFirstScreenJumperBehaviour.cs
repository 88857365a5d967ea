/*
 * Drives a looping arrow button that jumps across screens. With direction 1 it takes the player
 * forward to the screen-progress index; with -1 it jumps back. After each screen finishes showing,
 * the arrow is shown or hidden. For the forward arrow this depends on whether the next screen is
 * unlocked; the back arrow hides on the little-girl screen. A newly unlocked level reactivates the
 * arrow. For the forward arrow it also raises an exclamation mark, which clears on moving to a
 * higher screen index.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LastFirstScreenJumperBehaviour : MonoBehaviour {

    RectTransform rect;

    Vector2 originalPosition = Vector2.zero;

    [SerializeField]
    float direction = 1;

    [SerializeField]
    GameObject exclamationMark;

    private void Awake()
    {
        rect = GetComponent<RectTransform>();


        ScreenManager.AddOnScreenChangedEvent(OnScreenChanged);

        GameManager.OnNextLevelUnlocked += GameManager_OnNextLevelUnlocked;
    }

    private void OnDestroy()
    {
        GameManager.OnNextLevelUnlocked -= GameManager_OnNextLevelUnlocked;
    }

    private void GameManager_OnNextLevelUnlocked()
    {
        ActivateAndAnimate();

        if (direction == 1)
        {
            exclamationMark.SetActive(true);
        }
    }

    void Start ()
    {
        // The resting position is captured before the first animation so each reactivation
        // restarts the nudge from the same spot.
        originalPosition = rect.anchoredPosition;

        ActivateAndAnimate();
    }

    void ActivateAndAnimate ()
    {
        // Returning early when already active keeps repeated calls from adding more looping
        // tweens.
        if (rect.gameObject.activeSelf)
        {
            return;
        }

        rect.gameObject.SetActive(true);

        rect.anchoredPosition = originalPosition;
        rect.DOAnchorPos(new Vector2(rect.anchoredPosition.x +  (direction * 10), rect.anchoredPosition.y), 1).SetId("LastFirstScreenJumperBehaviour_direction" + direction).SetEase(Ease.InOutCubic).SetLoops(-1, LoopType.Yoyo);
        rect.DOScale(Vector2.one, 0.2f);
    }

    void StopAndDeactivate ()
    {
        if (!rect.gameObject.activeSelf)
        {
            return;
        }

        rect.DOScale(Vector2.zero, 0.2f).OnComplete(() => {
            DOTween.Kill(rect, true);
            rect.gameObject.SetActive(false);
        });
    }

    public void Clicked()
    {
        int screenProgress = ScreenManager.GetScreenProgressIndex();

        if (direction > 0)
        {
            ScreenManager.GoToScreen(screenProgress);
        }
        else
        {
            // For the back arrow with progress 3, screen 5 goes to screen 3, while screen 2 goes
            // to screen 0.
            if (ScreenManager.GetCurrentScreenIndex() > screenProgress)
            {
                ScreenManager.GoToScreen(screenProgress);
            }
            else
            {
                ScreenManager.GoToScreen(0);
            }
        }
    }

    void OnScreenChanged (BaseScreen.ScreenChangeType type, BaseScreen.ScreenChange change, BaseScreen toScreen, BaseScreen fromScreen)
    {
        if (ScreenManager.GetScreenIndex(toScreen) > ScreenManager.GetScreenIndex(fromScreen) && direction == 1)
        {
            exclamationMark.SetActive(false);
        }

        if (type == BaseScreen.ScreenChangeType.Show && change == BaseScreen.ScreenChange.Finish)
        {
            BaseScreen nextScreen = ScreenManager.GetNextScreen();

            if (direction == 1)
            {
                // A next screen that is not lockable counts as locked, so the forward arrow hides.
                bool locked = nextScreen is ILockableScreen ? ((ILockableScreen)nextScreen).IsLocked() : true;

                if (locked)
                {
                    StopAndDeactivate();
                }
                else
                {
                    ActivateAndAnimate();
                }
            }
            else if (direction == -1)
            {
                if (toScreen is LittleGirlScreen)
                {
                    Invoke("StopAndDeactivate", 0);
                    return;
                }

                ActivateAndAnimate();
            }
        }
    }
}
