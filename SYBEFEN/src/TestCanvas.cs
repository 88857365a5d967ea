/*
 * TestCanvas only holds two canvases: List for result lines and Popup for the start button and
 * status text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;


public class TestCanvas : MonoBehaviour
{
    public Canvas List;
    public Canvas Popup;
}
