/*
 * On the main UI screen, turns the canvas's graphic raycaster on in the frame the mouse button
 * goes down and off when it comes up. As a result, UI under the pointer only gets raycasts while
 * the button is held. Outside the main screen, or before the state manager exists, the raycaster
 * is left as it was.
 */
#pragma warning disable 649
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CanvasGraphicRendererInteractionToggler : MonoBehaviour, IDragHandler
{
    public GraphicRaycaster graphicRaycasterOfCanvas;
    
	void Update ()
    {
        EnablingDisablingCanvasInteraction();
    }

    void EnablingDisablingCanvasInteraction()
    {
        if (UIStateManager.instance == null)
        {
            return;
        }

        if (UIStateManager.instance.CurrentState != State.InMenu)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            graphicRaycasterOfCanvas.enabled = true;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            graphicRaycasterOfCanvas.enabled = false;
        }
    }


    public void OnDrag(PointerEventData eventData)
    {
    }
}
