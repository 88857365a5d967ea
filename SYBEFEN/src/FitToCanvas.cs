/*
 * Sets a LayoutElement's minimum width and height to the rect size of the nearest parent Canvas,
 * once at Start, which also runs in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class FitToCanvas : MonoBehaviour
{
	private Canvas canvas = null;

	public void Start()
	{
		if(canvas == null)
			canvas = GetComponentInParent<Canvas>();
		
		var layoutElem = GetComponent<LayoutElement>();
		var recTrans = canvas.GetComponent<RectTransform>();
		
		layoutElem.minWidth     = recTrans.rect.width;
		layoutElem.minHeight	= recTrans.rect.height;
	}
}
