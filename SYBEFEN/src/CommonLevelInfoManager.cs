/*
 * Fills the level-info panel for one boss level: the music title, the creator, the score texts and
 * a row of star objects. Awake gathers one ScoreStarBehaviour from each child of starsTransform,
 * in child order. UpdateCommonLevelInfo uses that list to light the earned stars. The remaining
 * public methods pass requests to holderObject, either at once or after a half-second delay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CommonLevelInfoManager : MonoBehaviour
{
    public static CommonLevelInfoManager instance;
    /// <summary>
    /// Filled once in Awake in child order, so index i is the i-th child of starsTransform and star
    /// counts map to the leftmost children.
    /// </summary>
    private List<ScoreStarBehaviour> starScripts = new List<ScoreStarBehaviour>();

    public Text musicTitle;

    public Transform starsTransform;

    public Text createdBy;
    public LevelInfoHolderBehaviour holderObject;
    public Text highScoreText;
    public Text previousScoreText;
    public Text placementText;

    private void Awake()
    {
        instance = this;

        // Each child must carry a ScoreStarBehaviour; a child without one adds a null entry, which
        // UpdateCommonLevelInfo later dereferences.
        for (int i = 0; i < starsTransform.childCount; i++)
        {
            starScripts.Add(starsTransform.GetChild(i).GetComponent<ScoreStarBehaviour>());
        }
    }

    public void ExitLevelInfo()
    {
        holderObject.ExitLevelInfo();
    }

    public void EnterLevelInfo()
    {
        // The method is called by name after 0.5 s. Renaming InvokedEnterLevelInfo without
        // updating this string stops the panel from entering.
        Invoke("InvokedEnterLevelInfo", .5f);
    }

    public void HideLevelInfo()
    {
        holderObject.gameObject.SetActive(false);
    }

    public void ShowLevelInfo()
    {
        holderObject.gameObject.SetActive(true);
    }

    void InvokedEnterLevelInfo()
    {
        holderObject.EnterLevelInfo();
    }

    public void ShowHighscoreConnectPopup()
    {
        holderObject.ShowHighscoreConnectPopup();
    }

    public void UpdateCommonLevelInfo(BossScreen.BossScreenInformation BossScreenInfo)
    {
        musicTitle.text = BossScreenInfo.MusicName;
        createdBy.text = BossScreenInfo.MadeBy;
        int starsAmount = BossScreenInfo.PlayerLevelData.Stars;
        // A stored score of zero is treated as a level never finished, so all three score labels
        // are blanked instead of showing 0.
        if(BossScreenInfo.PlayerLevelData.Score == 0)
        {
            highScoreText.text = string.Empty;
            previousScoreText.text = string.Empty;
            placementText.text = string.Empty;
        }
        else
        {
            highScoreText.text = string.Empty + BossScreenInfo.PlayerLevelData.Score.ToString();
            previousScoreText.text = "Last Score: " + BossScreenInfo.PlayerLevelData.PreviousScore.ToString();
            placementText.text = string.Empty;
        }
        holderObject.EnterLevelInfo();

        // All stars are switched off first so that a lower count (for example 1 after showing 3)
        // leaves no stale lit stars.
        for (int i = 0; i < starScripts.Count; i++)
        {
            starScripts[i].DeactivateStar();
        }

        // Stars counts from the first star upward; a count above the number of star children would
        // index past the list.
        for (int i = 0; i < starsAmount; i++)
        {
            starScripts[i].ActivateStar();
        }
    }
}
