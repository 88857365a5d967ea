/*
 * Holds two stacked Text children, child 1 as the front and child 0 as the back, both hidden at
 * zero scale in Start. SetText writes the same string to both.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinishHim : MonoBehaviour {

    private Transform front, back;

    private Text frontText, backText;

    void Start () {
        front = transform.GetChild(1);
        back = transform.GetChild(0);

        frontText = front.GetComponent<Text>();
        backText = back.GetComponent<Text>();

        front.localScale = Vector2.zero;
        back.localScale = Vector2.zero;
    }

    public void SetText(string victoryText)
    {
        frontText.text = victoryText;
        backText.text = victoryText;
    }
}
