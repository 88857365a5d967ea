/*
 * Dims the unlimited energy button to 30% alpha and disables it once unlimited energy is owned.
 * Awake subscribes to the unlock event, and Start covers the case where it was already unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlimitedEnergyButton : MonoBehaviour {

    public RawImage rawImag;
    public Button button;

    // Use this for initialization
    void Awake () {
        EconomyManager.Instance.OnUnlimitedEnergyUnlocked += Instance_OnUnlimitedEnergyUnlocked;
    }

    private void Instance_OnUnlimitedEnergyUnlocked()
    {
        rawImag.color = new Color(rawImag.color.r, rawImag.color.g, rawImag.color.b, 0.3f);
        button.interactable = false;
    }

    void Start () {
        if(EconomyManager.Instance.HasUnlimitedEnergy)
        {
            rawImag.color = new Color(rawImag.color.r, rawImag.color.g, rawImag.color.b, 0.3f);
            button.interactable = false;
        }
    }    
}
