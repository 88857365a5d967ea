/*
 * A reward bubble that grants energy, groove or candy. In Awake each bubble takes the current
 * SpawnManager.rewardsInAir count as its index and raises the count; OnDestroy lowers it again.
 * When a game starts, the index staggers an automatic collect, and the fourth and later bubbles
 * get a random scatter offset. AnimateToRewardPosition flies the bubble to one of four fixed
 * anchored targets.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RewardBehaviour : MonoBehaviour
{
    /// <summary>
    /// The three flags are independent: each one set to true grants the full reward amount of that
    /// resource.
    /// </summary>
    public bool isEnergyReward;
    public bool isGrooveReward;
    public bool isCandyReward;

    public int reward;
    public Text rewardCountText;

    private RectTransform rectTransform;

    private int rewardIndex;
    private Vector2 positionOffset = Vector2.zero;

    /// <summary>
    /// Targets picked by positionIndex, which must be 0 to 3.
    /// </summary>
    private static Vector2[] RewardPositions = {
        new Vector2(-274f, 853f),
        new Vector2(2.455f, 839.9f),
        new Vector2(267f, 997f),
        new Vector2(377f, 820f) };

    private void Awake()
    {
        rewardCountText.text = reward.ToString();
        rectTransform = GetComponent<RectTransform>();
        rewardIndex = SpawnManager.rewardsInAir;
        GameManager.OnGameStart += AutoCollect;
        SpawnManager.rewardsInAir++;
        // Scatter grows with the count through integer division. With 6 bubbles the factor is 2,
        // giving X in [-200, 100) and Y in [-400, 400). Counts 4 and 5 use a factor of 1.
        if (SpawnManager.rewardsInAir > 3)
        {
            positionOffset = new Vector2(Random.Range(-100 * (SpawnManager.rewardsInAir / 3), 50 * (SpawnManager.rewardsInAir / 3)), Random.Range(-200 * (SpawnManager.rewardsInAir / 3), 200 * (SpawnManager.rewardsInAir / 3)));
        }
    }

    private void OnDestroy()
    {
        SpawnManager.rewardsInAir--;
        GameManager.OnGameStart -= AutoCollect;
        DOTween.Kill(rectTransform);
    }

    void AutoCollect(int value)
    {
        // Unsubscribes first so a later game start cannot schedule a second collect.
        GameManager.OnGameStart -= AutoCollect;
        // The delay staggers by slot. Slot 2 with 3 bubbles in the air waits 0.2 + 3/3 × 0.1 = 0.3
        // s. Invoke finds the method by this name string.
        this.Invoke("InvokedAutoCollect", rewardIndex * 0.1f + 3f / SpawnManager.rewardsInAir * 0.1f);
    }

    void InvokedAutoCollect()
    {
        GiveReward();
        // Deactivation happens only when that component is present. Without it the bubble stays
        // after paying out.
        ActivateDeactivateTweenBehaviour activateDeactivateTweenBehaviour = this.GetComponent<ActivateDeactivateTweenBehaviour>();
        if (activateDeactivateTweenBehaviour != null)
        {
            activateDeactivateTweenBehaviour.DeactivateObject();
        }
    }

    public void AnimateToRewardPosition(int positionIndex)
    {
        rewardCountText.text = reward.ToString();
        rectTransform.localScale = Vector2.zero;
        // X and Y use separate random durations, so the bubble travels on a curved path instead of
        // a straight line.
        rectTransform.DOAnchorPosY(RewardPositions[positionIndex].y + positionOffset.y, Random.Range(1f, 3f)).SetEase(Ease.OutElastic);
        rectTransform.DOAnchorPosX(RewardPositions[positionIndex].x + positionOffset.x, Random.Range(2f, 4f)).SetEase(Ease.OutElastic);
        rectTransform.DOScale(Vector2.one, .5f).SetEase(Ease.OutElastic);
    }

    public void GiveReward()
    {
        if (isEnergyReward)
        {
            GameEvents.ResourceEnergyIncreased(AnalyticsEvents.REType.RewardBubble, AnalyticsEvents.RECategory.Reward, reward);
            EconomyManager.Instance.GiveEnergy(reward);
        }
        if (isGrooveReward)
        {
            GameEvents.ResourceGrooveIncreased(AnalyticsEvents.REType.RewardBubble, AnalyticsEvents.RECategory.Reward, reward);
            EconomyManager.Instance.GiveGroove(reward);
        }
        if (isCandyReward)
        {
            GameEvents.ResourceCandyIncreased(AnalyticsEvents.REType.RewardBubble, AnalyticsEvents.RECategory.Reward, reward);
            EconomyManager.Instance.GiveCandy(reward);
        }
    }
}
