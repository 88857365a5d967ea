/*
 * Drives a wobble-and-hover animation and removes the object when the UI enters the Game state or
 * StopAndDestroy is called. Both removal paths stop the wobble and hover on this object,
 * unsubscribe from state changes and then destroy it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GatherAndSmackBehaviour : MonoBehaviour
{

    public WobbleBehaviour wobbleBehaviour;
    public HoverBehaviour hoverBehaviour;
    // Use this for initialization
    void Start()
    {
        UIStateManager.OnStateChange += UIStateManager_OnStateChange;
    }

    void OnDestroy()
    {
        UIStateManager.OnStateChange -= UIStateManager_OnStateChange;
    }

    public void StartAnimating()
    {

        wobbleBehaviour.ActivateWobble();
        hoverBehaviour.ActivateHover();

    }

    public void StopAndDestroy()
    {
        GetComponent<WobbleBehaviour>().StopWobble();

        GetComponent<HoverBehaviour>().StopHover();

        // Unsubscribing before Destroy keeps the static event from calling into a destroyed
        // object. The later removal in OnDestroy then does nothing.
        UIStateManager.OnStateChange -= UIStateManager_OnStateChange;

        Destroy(this.gameObject);
    }

    void UIStateManager_OnStateChange(State state)
    {
        if (state == State.Game)
        {
            GetComponent<WobbleBehaviour>().StopWobble();

            GetComponent<HoverBehaviour>().StopHover();

            UIStateManager.OnStateChange -= UIStateManager_OnStateChange;

            Destroy(this.gameObject);

        }
    }



}
