/*
 * Shows the groove reward for watching an ad as a "+N" label, set once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrooveAdGainLabel : MonoBehaviour {

    [SerializeField]
    Text label;

    void Start () {
        label.text = "+" + EconomyManager.Instance.grooveGainForWatchingAd;
    }

}
