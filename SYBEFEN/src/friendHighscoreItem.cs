/*
 * Holds the image and two text fields that one friend high-score row fills in.
 */
#pragma warning disable 649
using UnityEngine;
using UnityEngine.UI;
using SYBEFEN.Analytics;

public class friendHighscoreItem : MonoBehaviour
{
    public Image profile;
    public Text highscore;
    public Text firstName;
}
