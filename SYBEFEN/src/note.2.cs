/*
 * Start stores the object's RectTransform for later use; Update does nothing.
 */
using UnityEngine;

public class note : MonoBehaviour {

	// Use this for initialization
	void Start () {
        rect = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Stays null before Start runs or if no RectTransform exists.
    /// </summary>
    private RectTransform rect;
}
