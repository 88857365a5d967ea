/*
 * Shows, once at start, a plus sign and the energy one ad grants.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyAdGainLabel : MonoBehaviour
{

    [SerializeField]
    Text text;

	// Use this for initialization
	void Start ()
    {
        text.text = "+" + EconomyManager.Instance.energyGainForWatchingAd;
	}
}
