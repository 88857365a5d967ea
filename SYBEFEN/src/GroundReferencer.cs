/*
 * Publishes this object's UIItemStates through a static field, filled in Awake so other scripts
 * can read it from Start onward.
 */
using UnityEngine;

public class GroundReferencer : MonoBehaviour {

    public static UIItemStates groundUIState;

    void Awake () {
        groundUIState = GetComponent<UIItemStates>();
    }

    void Start () {
		
	}
}
