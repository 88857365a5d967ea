/*
 * Relays Unity's rect size change callback to any subscribers of OnRectDimensionsChange.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnContentChange : MonoBehaviour {

	public event System.Action OnRectDimensionsChange;

	void OnRectTransformDimensionsChange() {
		if (OnRectDimensionsChange != null) {
			this.OnRectDimensionsChange ();
		}
	}
}
