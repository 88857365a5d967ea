/*
 * Refreshes its Text every second with the energy refresher's time-until-refresh string. The text
 * is left unchanged while no refresher exists.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EnergyTimerBehaviour : MonoBehaviour
{
    private Text text;

    // Use this for initialization
    void Start()
    {
        text = GetComponent<Text>();
        Invoke("InvokedTextUpdate", 1);
    }

    void InvokedTextUpdate()
    {
        if (EconomyManager.Instance.energyRefresher != null)
        { 
            text.text = EconomyManager.Instance.energyRefresher.TimeUntilRefreshAsString;
        }
        Invoke("InvokedTextUpdate", 1);
    }
}
