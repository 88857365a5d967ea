/*
 * Shows a gift button that slides up when the economy reports at least one present and the player
 * is in the menu on the first screen. It hides the button when presents run out. Clicking spends
 * one present, reports the opening and spawns rewards at positions 0, 1 and 2. The present flag is
 * read once in Start and then kept current by the presents-changed event. ActivatePresent relies
 * on that flag and only slides the button in when a present exists.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GiftButtonBehaviour : MonoBehaviour {

    public static GiftButtonBehaviour instance;

    public RectTransform giftRectTransform;

    Vector2 activePosition = new Vector2(0, 110);
    Vector2 disabledPosition = new Vector2(0, -210);
    bool hasPresent = false;

    void Awake () {
        instance = this;
        EconomyManager.Instance.OnPresentsChanged += Instance_OnPresentsChanged;
    }

    private void Start()
    {
        hasPresent = EconomyManager.Instance.HasPresent;
    }

    public void GiftButtonClicked ()
    {
        GameEvents.GiftOpen();
        EconomyManager.Instance.TakePresent(1, null);

        SpawnRandomReward(0, -1);
        SpawnRandomReward(1, -1);
        SpawnRandomReward(2, -1);
    }

    /// <summary>
    /// Picks type 0 to 3: 0 gives energy, 1 gives groove, and 2 or 3 give candy, so candy comes up
    /// half the time; a forcedType of -1 keeps the random pick. The candy amount is 0 to 3 plus min
    /// (1 or 2), so 1 to 5; for example, a roll of 3 with min 2 gives 5.
    /// </summary>
    void SpawnRandomReward (int position, int forcedType)
    {
        int type = Random.Range(0, 4);
        int min = Random.Range(1, 3);

        if (forcedType != -1)
        {
            type = forcedType;
        }

        if (type == 0)
        {
            SpawnManager.instance.SpawnEnergyReward(position, 1);
        } else if (type == 1)
        {
            SpawnManager.instance.SpawnGrooveReward(position, 1);
        } else if (type >= 2)
        {
            SpawnManager.instance.SpawnCandyReward(position, Random.Range(0, 4) + min);
        }
    }

    private void Instance_OnPresentsChanged(int newAmount, int oldAmount)
    {
        if (newAmount > 0)
        {
            hasPresent = true;
            if (UIStateManager.instance.CurrentState == State.InMenu && ScreenManager.GetCurrentScreenIndex() == 0)
            {
                ActivatePresent();
            }
        }
        else if (newAmount <= 0)
        {
            hasPresent = false;
            DeactivatePresent();
        }
    }

    public void ActivatePresent()
    {
        // The object is enabled even without a present; only the slide-in waits for hasPresent.
        gameObject.SetActive(true);
        if (hasPresent)
        {
            GetComponent<ActivateDeactivateTweenBehaviour>().ActivateObject();

            giftRectTransform.DOAnchorPos(activePosition, 0.5f).SetEase(Ease.OutBack);
        }
    }

    public void HidePresent()
    {
        giftRectTransform.DOAnchorPos(disabledPosition, 0.2f).SetEase(Ease.InCubic).OnComplete(() => { gameObject.SetActive(false); });
    }

    private void DeactivatePresent()
    {
        GetComponent<ActivateDeactivateTweenBehaviour>().DeactivateObject();
    }

    private void OnDisable()
    {
        DOTween.Kill(giftRectTransform);
    }
}
