using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TouchButton : Button
{
    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        
        base.OnPointerClick(eventData);
    }

    // the click already fired on the press, so the release fires none
    public override void OnPointerClick(PointerEventData eventData)
    {
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        if(Input.GetMouseButton(0))
        {
            base.OnPointerClick(eventData);
        }
    }
}
