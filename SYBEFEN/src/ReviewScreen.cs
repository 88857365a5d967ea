/*
 * Runs a one-time prompt asking the player to rate the game. When the screen finishes showing
 * while unlocked, unreviewed and with no gift given yet, a chain of timed Invoke calls plays the
 * intro: the "you rock" labels, the gift opening and paying out rewards, the girl, the prompt
 * labels, the signs and the choose-one label. The two buttons become usable only once the signs
 * finish their enter animation, and either one calls RateApp. RateApp saves the reviewed flag,
 * unlocks the next screen and saves its data, plays the chosen reaction, then moves on after a
 * second.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ReviewScreen : BaseScreen, ILockableScreen
{
	public Transform stringHolder;
	public Button awesomeButton;
	public Button sucksButton;
	public GameObject lockOverlay;
	public Transform gift;
	public Texture gift_0;
	public Texture gift_1;
	public GameObject particleHolder;
	public GameObject signs;
	public GameObject reviewGirl;
	/// <summary>
	/// Mirrors the "isReviewed" PlayerPrefs key, where nonzero means reviewed; while true, the
	/// intro never starts.
	/// </summary>
	private bool isReviewed;
	private GameObject signsInstance;
	private BasicAnimationHandler signsInstanceBasicAnimationHandler;
	private GameObject reviewGirlInstance;
	private BasicAnimationHandler reviewGirlInstanceBasicAnimationHandler;
	public RectTransform[] whatDoYouThink;
	public RectTransform[] youRock;
	public RectTransform chooseOne;
	public RectTransform youRockHolder;
	public ScaleBreathBehaviour chooseOneScaler;
	/// <summary>
	/// Set when the intro starts, so showing the screen again neither replays the intro nor pays
	/// out the gift rewards a second time.
	/// </summary>
	private bool hasRecievedGift;
	/// <summary>
	/// Starts true, so the intro cannot run until another object calls SetLocked(false).
	/// </summary>
	private bool isLocked = true;
	private Vector2 startingPosition;
	private RectTransform stringRectTransform;
	private bool isLockedTemp;

	private void Awake()
	{
	}

	private void Start()
	{
		// The buttons stay disabled until Signs_OnAnimationFinished enables them.
		awesomeButton.interactable = false;
		sucksButton.interactable = false;
		stringRectTransform = stringHolder.GetComponent<RectTransform>();
		startingPosition = stringRectTransform.anchoredPosition;
		// GetInt returns 0 for a missing key, so on a first run the game counts as not reviewed.
		if (PlayerPrefs.GetInt("isReviewed") == 0)
		{
			this.isReviewed = false;
		}
		else
		{
			this.isReviewed = true;
			ScreenManager.RemoveReviewScreen();
		}
	}

	public void RateApp(bool rating)
	{
		awesomeButton.interactable = false;
		sucksButton.interactable = false;
		this.isReviewed = true;
		ScreenManager.EnableScrolling(true);
		PlayerPrefs.SetInt("isReviewed", 1);
		// The next screen must be a BossScreen; the direct cast throws if it is any other type.
		BossScreen bossScreen = (BossScreen)ScreenManager.GetNextScreen();
		if (bossScreen == null)
		{
			Debug.LogError("ReviewScreen>RateApp: 'nextScreen' is null!");
		}
		if (bossScreen != null)
		{
			bossScreen.SetLocked(false);
		}
		// The one-second delay lets the reaction animations play before the screen changes.
		Invoke("InvokedGoToNextScreen", 1f);
		if (bossScreen != null)
		{
			PlayerData.SaveData(bossScreen.BossScreenInfo.PlayerLevelData);
		}
		if (signsInstanceBasicAnimationHandler == null)
		{
			Debug.LogError("ReviewScreen>RateApp: 'signsInstanceBasicAnimationHandler' is null!");
		}
		if (reviewGirlInstanceBasicAnimationHandler == null)
		{
			Debug.LogError("ReviewScreen>RateApp: 'reviewGirlInstanceBasicAnimationHandler' is null!");
		}
		if (rating)
		{
			if (signsInstanceBasicAnimationHandler != null)
			{
				signsInstanceBasicAnimationHandler.SetAnimation("awesome");
			}
			if (reviewGirlInstanceBasicAnimationHandler != null)
			{
				reviewGirlInstanceBasicAnimationHandler.SetAnimation("awesome");
			}
			SpawnManager.instance.SpawnEnergyReward(0, 1);
			SpawnManager.instance.SpawnEnergyReward(2, 1);
			SpawnManager.instance.SpawnGrooveReward(3, 2);
			// The rating page opens half a second after the rewards spawn.
			Invoke("InvokedRating", 0.5f);
			GameEvents.ReviewYes();
		}
		else
		{
			if (signsInstanceBasicAnimationHandler != null)
			{
				signsInstanceBasicAnimationHandler.SetAnimation("sucks");
			}
			if (reviewGirlInstanceBasicAnimationHandler != null)
			{
				reviewGirlInstanceBasicAnimationHandler.SetAnimation("sucks");
			}
			GameEvents.ReviewNo();
		}
		if (chooseOne != null)
		{
			chooseOneScaler.StopScaleBreathing();
			// Shrinks the label to nothing with a back-ease, then kills every tween left on that
			// transform.
			chooseOneScaler.transform.DOScale(0f, 0.5f).SetEase(Ease.InBack).OnComplete(delegate
			{
				DOTween.Kill(chooseOneScaler.transform);
			});
		}
		else
		{
			Debug.LogError("The object 'chooseOneScaler' inside RateApp(...)-method is null.");
		}
	}

	private void InvokedGoToNextScreen()
	{
		ScreenManager.GoToNextScreen();
	}

	private void InvokedRating()
	{
		ValranorSocialManager.SocialManager.OpenAppRatingPage();
	}

	private void WhatDoYouThink()
	{
		chooseOneScaler.ActivateScaleBreathing();
		for (int i = 0; i < whatDoYouThink.Length; i++)
		{
			// Each label starts 0.1s after the one before it, so i = 2 starts at 0.2s, and moves
			// 150 units along its own up axis.
			whatDoYouThink[i].DOScale(Vector2.one, 0.5f).SetDelay(0.1f * i).SetEase(Ease.OutElastic);
			whatDoYouThink[i].DOAnchorPos(whatDoYouThink[i].anchoredPosition + (Vector2)whatDoYouThink[i].up * 150f, 0.5f).SetDelay(0.1f * i).SetEase(Ease.OutCirc);
		}
	}

	private void YouRock()
	{
		youRockHolder.DOPunchAnchorPos(new Vector2(100f, 25f), 1f, 10, 1f, false);
		for (int i = 0; i < youRock.Length; i++)
		{
			youRock[i].DOScale(Vector2.one, 0.5f).SetDelay(0.1f * i).SetEase(Ease.OutElastic);
			youRock[i].DOAnchorPos(youRock[i].anchoredPosition + (Vector2)youRock[i].up * 150f, 0.5f).SetDelay(0.1f * i).SetEase(Ease.OutCirc);
			// The shrink starts one second after that label's pop begins, so i = 1 pops at 0.1s
			// and shrinks at 1.1s, staying fully shown for about half a second.
			youRock[i].DOScale(Vector2.zero, 0.3f).SetDelay(1f + 0.1f * i).SetEase(Ease.InOutBack)
				.OnComplete(delegate
				{
				});
		}
	}

	/// <summary>
	/// Timeline, counted from this call: gift at 1s, girl at 2.5s, prompt labels at 3s, signs at
	/// 3.5s, choose-one at 4.5s.
	/// </summary>
	private void StartIntro()
	{
		hasRecievedGift = true;
		YouRock();
		Invoke("OpenGift", 1f);
		Invoke("EnterGirl", 2.5f);
		Invoke("WhatDoYouThink", 3f);
		Invoke("SignAndGirlAnimation", 3.5f);
		Invoke("ChooseOne", 4.5f);
	}

	private void EnterGirl()
	{
		reviewGirlInstance = Instantiate(reviewGirl, gameObject.transform, true);
		reviewGirlInstanceBasicAnimationHandler = reviewGirlInstance.GetComponent<BasicAnimationHandler>();
		// This handler chains the girl's animations from enter to point to loop.
		reviewGirlInstanceBasicAnimationHandler.OnAnimationFinished += ReviewGirl_OnAnimationFinished;
		reviewGirlInstanceBasicAnimationHandler.OnInstantiated();
		reviewGirlInstanceBasicAnimationHandler.SetAnimation("enter");
		reviewGirlInstanceBasicAnimationHandler.transform.position = gift.position + new Vector3(0f, -0.5f, 0f);
	}

	private void ReviewGirl_OnAnimationFinished(string anim)
	{
		if (anim == "enter")
		{
			reviewGirlInstanceBasicAnimationHandler.SetAnimation("point");
		}
		if (anim == "point")
		{
			reviewGirlInstanceBasicAnimationHandler.SetAnimation("loop");
		}
	}

	private void ChooseOne()
	{
		chooseOne.DOScale(1f, 1f).SetEase(Ease.OutElastic);
	}

	private void OpenGift()
	{
		// Swapping in gift_1 and calling SetNativeSize resizes the image to the open-gift texture.
		gift.DOMoveY(gift.position.y - 0.8f, 0.5f);
		gift.GetComponent<RawImage>().texture = gift_1;
		gift.GetComponent<RawImage>().SetNativeSize();
		// Squashes the gift to 1.5 by 0.7 over 0.2s, then bursts particles, spawns the rewards and
		// shrinks the gift away.
		gift.DOScale(new Vector2(1.5f, 0.7f), 0.2f).OnComplete(delegate
		{
			GameObject giftParticle = Instantiate(particleHolder, gameObject.transform, true);
			giftParticle.transform.position = gift.position;
			giftParticle.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
			SpawnManager.instance.SpawnEnergyReward(0, 1);
			SpawnManager.instance.SpawnEnergyReward(2, 1);
			SpawnManager.instance.SpawnGrooveReward(3, 2);
			gift.DOScale(Vector2.zero, 0.2f).OnComplete(delegate
			{
				// Scaling to a zero that is already reached only acts as a 0.4s wait before the
				// particle object is destroyed.
				gift.DOScale(Vector2.zero, 0.4f).OnComplete(delegate
				{
					if (giftParticle != null)
					{
						Destroy(giftParticle);
					}
				});
			});
		});
	}

	private void SignAndGirlAnimation()
	{
		signsInstance = Instantiate(signs, gameObject.transform, true);
		signsInstanceBasicAnimationHandler = signsInstance.GetComponent<BasicAnimationHandler>();
		signsInstanceBasicAnimationHandler.OnAnimationFinished += Signs_OnAnimationFinished;
		signsInstanceBasicAnimationHandler.OnInstantiated();
		signsInstanceBasicAnimationHandler.SetAnimation("enter");
		signsInstance.transform.position = gift.position + new Vector3(0f, 0.5f, 0f);
	}

	private void Signs_OnAnimationFinished(string animation)
	{
		if (animation == "enter")
		{
			signsInstanceBasicAnimationHandler.SetAnimation("loop");
			// The only place the buttons become usable, so no answer can be given before the signs
			// have entered.
			awesomeButton.interactable = true;
			sucksButton.interactable = true;
		}
	}

	protected override void OnScreenHideFinish()
	{
	}

	protected override void OnScreenHideStarted()
	{
		// Cancels the intro only if the screen hides within half a second of showing; steps that
		// StartIntro has already scheduled still run.
		CancelInvoke("StartIntro");
	}

	protected override void OnScreenShowFinish()
	{
		// Unlock acts here because it requires isLocked to be false, which this condition already
		// ensures.
		if (!isReviewed && !IsLocked() && !hasRecievedGift)
		{
			Unlock();
			Invoke("StartIntro", 0.5f);
			gift.GetComponent<RawImage>().DOColor(Color.white, 0.5f);
			// Scrolling stays off until RateApp turns it back on, so the player cannot scroll away
			// mid-prompt.
			ScreenManager.EnableScrolling(false);
			isLocked = false;
		}
	}

	protected override void OnScreenShowStarted()
	{
	}

	private void HideStrings()
	{
		// Slides the strings up to y = 500 after a 0.1s delay; ShowStrings returns them to the
		// position recorded in Start.
		stringRectTransform.DOAnchorPos(new Vector2(0f, 500f), 0.3f).SetDelay(0.1f);
	}

	private void ShowStrings()
	{
		stringRectTransform.DOAnchorPos(startingPosition, 0.5f);
	}

	public bool IsLocked()
	{
		return isLocked;
	}

	public void Unlock()
	{
		// Only acts once SetLocked(false) has been called and an overlay is assigned.
		if (!IsLocked() && lockOverlay != null)
		{
			lockOverlay.GetComponent<LockBehaviour>().Unlock();
		}
	}

	public void SetLocked(bool locked)
	{
		isLocked = locked;
	}
}
