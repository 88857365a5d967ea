/*
 * Fills a popup with the music, author and license details of the level on the current boss
 * screen, and lets the player open that level's links. ShowClicked must run first, because it
 * copies the level data and sets the three link flags that the click handlers check. Until it
 * runs, those handlers do nothing. CloseClicked animates the popup away and then destroys it.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MusicInfoPopupBehavior : MonoBehaviour {

	[SerializeField] private Text levelInfoFreeTextLabel;
	[SerializeField] private Text songNameLabel;
	[SerializeField] private Button songListenButton;
	[SerializeField] private Text madeByLabel;
	[SerializeField] private Button madeByVisitButton;
	[SerializeField] private Text licenseFreeTextLabel;
	[SerializeField] private Button licenseButton;

	private LevelNew levelInfo;

	private bool hasListenLink;
	private bool hasVisitLink;
	private bool hasLicenseLink;

	public void ShowClicked() {

		// The popup stays unfilled unless the current screen is a BossScreen, since only that
		// screen supplies LevelData.
		if (!(ScreenManager.GetCurrentScreen() is BossScreen)) {
			return;
		}

		levelInfo = ((BossScreen) ScreenManager.GetCurrentScreen()).LevelData;
		
		// All three buttons are switched on first, and the checks below then hide each one whose
		// link is null.
		songListenButton.gameObject.SetActive (true);
		madeByVisitButton.gameObject.SetActive (true);
		licenseButton.gameObject.SetActive (true);
		
		levelInfoFreeTextLabel.text = levelInfo.AboutLevelFreeText;
		songNameLabel.text = levelInfo.MusicName;
		madeByLabel.text = levelInfo.MadeBy;
		licenseFreeTextLabel.text = levelInfo.LicenseFreeText;

		// Only null counts as a missing link, so an empty string still leaves its button visible.
		hasListenLink = levelInfo.ListenLink != null;
		hasVisitLink = levelInfo.VisitLink != null;
		hasLicenseLink = levelInfo.LicenseLink != null;

		if (!hasListenLink) {
			songListenButton.gameObject.SetActive (false);
		}
		if (!hasVisitLink) {
			madeByVisitButton.gameObject.SetActive (false);
		}
		if (!hasLicenseLink) {
			licenseButton.gameObject.SetActive (false);
		}
	}

	public void CloseClicked()
	{
		transform.DORotate(new Vector3(0,0,4), 0.2f).SetEase(Ease.InCirc);
		// The popup is destroyed once the shrink finishes, while the rotation runs alongside it.
		transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
		{
			transform.DOKill();
			Destroy(this.gameObject);
		});
	}

	public void ListenClicked () {
		try {
			if (hasListenLink) {
				Application.OpenURL (levelInfo.ListenLink);
			}
		} catch (Exception) {
			Debug.LogError ("ListenLink URL is invalid. Make sure to write a correct URL!");
		}
	}

	public void VisitClicked () {
		try {
			if (hasVisitLink) {
				Application.OpenURL (levelInfo.VisitLink);
			}
		} catch (Exception) {
			Debug.LogError ("VisitLink URL is invalid. Make sure to write a correct URL!");
		}
	}

	public void LicenseClicked () {
		try {
			if (hasLicenseLink) {
				Application.OpenURL (levelInfo.LicenseLink);
			}
		} catch (Exception) {
			Debug.LogError ("LicenseLink URL is invalid. Make sure to write a correct URL!");
		}
	}
}
