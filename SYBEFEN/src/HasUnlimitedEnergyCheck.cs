/*
 * Turns on the unlimited-energy sign in two cases: when the economy finishes initializing with
 * unlimited energy already owned, or when it is unlocked later. Nothing here turns the sign off
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class HasUnlimitedEnergyCheck : MonoBehaviour {

    public RawImage unlimitedSign;

    void Awake () {
        EconomyManager.Instance.OnInitialized += Instance_OnInitialized;
        EconomyManager.Instance.OnUnlimitedEnergyUnlocked += Instance_OnUnlimitedEnergyUnlocked;
    }

    private void Instance_OnUnlimitedEnergyUnlocked()
    {
        unlimitedSign.enabled = true;
    }

    private void Instance_OnInitialized()
    {
        if (EconomyManager.Instance.HasUnlimitedEnergy)
        {
            unlimitedSign.enabled = true;
        }
    }
}
