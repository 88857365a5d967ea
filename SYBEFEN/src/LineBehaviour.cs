using UnityEngine;
using DG.Tweening;

//Script that renders a line in the boss sequence, which stretches from a node of the 
//bossfists in the note sequence to a apple targets.
public class LineBehaviour : MonoBehaviour
{
    public Sprite lineTexture;
    public int lineWidth = 1; //the width of the line
    public Color lineColor = Color.white;

    //draws an attached line between the spawned bossfist node and its associated
    //note target. Returns a gameobject containing the information for the line obejct
    public GameObject DrawLine(GameObject parent, Vector2 pointA, Vector2 pointB)
    {
        GameObject line = CreateLineObject(parent);
        RectTransform rectTransform = line.GetComponent<RectTransform>();
        Vector3 differenceVector = pointB - pointA;
        rectTransform.sizeDelta = new Vector2(differenceVector.magnitude, lineWidth);
        rectTransform.pivot = new Vector2(0, 0.5f);
        rectTransform.localPosition = pointA;
        float angle = Mathf.Atan2(differenceVector.y, differenceVector.x) * Mathf.Rad2Deg;
        rectTransform.rotation = Quaternion.Euler(0, 0, angle);
        return line;
        
    }

    //retrieves line object
    private GameObject CreateLineObject(GameObject parent)
    {
        transform.SetParent(parent.transform, false);
        transform.SetAsFirstSibling();
        return this.gameObject;
    }

    //tween that destroys the line
    public void DestroyLine()
    {
        RectTransform lineTransform = GetComponent<RectTransform>();
        lineTransform.DOSizeDelta(new Vector2(0, lineTransform.sizeDelta.y), 0.25f, false).OnComplete(() =>
        {
            GameManager.instance.RecycleLine(this);
        });
    }
}
