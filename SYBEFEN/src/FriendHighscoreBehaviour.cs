/*
 * Fills a fixed set of friend rows whenever the highscore manager reports a refresh. It hides the
 * connect button and every row, then shows rows in list order with picture, score and first name.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.Linq;
using UnityEngine.UI;

public class FriendHighscoreBehaviour : MonoBehaviour
{
    public GameObject connectToFacebookButton;
    public List<friendHighscoreItem> friendScores = new List<friendHighscoreItem>();

    void Awake()
    {
        ValranorHighscoreManager.Instance.OnHighscoreRefreshed += Instance_onHighscoreRefreshed;
    }

    void Instance_onHighscoreRefreshed(string levelId, List<ValranorHighscoreManager.HighscoreUser> highScoreList)
    {
        connectToFacebookButton.SetActive(false);

        foreach (friendHighscoreItem item in friendScores)
        {
            item.gameObject.SetActive(false);
        }

        for (int i = 0; i < friendScores.Count; i++)
        {
            if (i >= highScoreList.Count)
                break;

            ValranorHighscoreManager.HighscoreUser user = highScoreList[i];
            // A score of -1 leaves that row hidden. Rows match entries by index, so later entries
            // keep their own slots and do not fill the gap.
            if (user.Score == -1)
                continue;

            friendScores[i].gameObject.SetActive(true);
            friendScores[i].profile.sprite = ValranorSocialManager.Instance.GetUserProfileImageAsSprite(user.Id);
            friendScores[i].highscore.text = user.Score.ToString();
            friendScores[i].firstName.text = user.FirstName;
        }
    }

}
