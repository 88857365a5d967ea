/*
 * Lets the horizontal scroll view take input only while the UI is in the menu state, switching it
 * on every state change and unsubscribing on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class HorizontalScrollActivation : MonoBehaviour {

    public ScrollRect scrollRect;

    void Awake () {
        UIStateManager.OnStateChange += StateChanged;
	}

    void OnDestroy () {
        UIStateManager.OnStateChange -= StateChanged;
    }

    void StateChanged (State state)
    {
        if (state != State.InMenu)
        {
            scrollRect.enabled = false;
        }
        else
        {
            scrollRect.enabled = true;
        }
    }
}
