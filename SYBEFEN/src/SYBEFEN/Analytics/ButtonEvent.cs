/*
 * A MonoBehaviour that posts its configured eventID as a custom analytics event each time the
 * Button on the same object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SYBEFEN.Analytics {
	/// <summary>
	/// Connecting this component to a Unity UI Button allows
	/// each button to fire an Analytics Event when clicked.
	/// </summary>
	[RequireComponent(typeof(Button))]
	public class ButtonEvent : MonoBehaviour {
		[SerializeField]
		private string eventID;
		
		private Button button;
		
		private void Awake() {
			button = GetComponent<Button>();
			button.onClick.AddListener(() => Button_OnClick());
		}

		private void Button_OnClick () {
			// If eventID is unset or empty, clicks post nothing.
			if (!string.IsNullOrEmpty(eventID))
				Analytics.PostCustomEvent(eventID);
		}
	}
}
