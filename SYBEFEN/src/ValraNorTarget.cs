/*
 * Nudges the target right after a missed bump and snaps it back to its anchor on reset; the
 * instance field lets gameplay code reach it.
 */
#pragma warning disable 649
using UnityEngine;

public class ValraNorTarget : MonoBehaviour
{
    public static ValraNorTarget instance;

    [SerializeField] RectTransform rect;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Debug.Log("transform.root.GetComponent<RectTransform>().rect.center: " + transform.root.GetComponent<RectTransform>().rect.center);
    }

    public void FailedBump()
    {
        // Each miss adds 200 to the right and a random vertical offset of up to ±50. The shifts
        // add up until Reset.
        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x + 200, rect.anchoredPosition.y + Random.Range(-50f, 50f));
    }

    public void Reset()
    {
        rect.anchoredPosition = Vector2.zero;
    }
}
