using UnityEngine;

//sets the lifelines to acive or inactive during the tutorial level.
//It will remove lives in sequential order.
public class LifeLineHandlerTutorial : MonoBehaviour
{
    private int fails;

    public void OnReset()
    {
        fails = 0;
        foreach (Transform child in transform)
        {
            child.GetComponent<LifeLine>().Reset();
        }
    }

    //deactivates lifelines visually when player fails a note in the tutorial level
    public void OnLifeLoss()
    {
        if (fails < transform.childCount)
        {
            transform.GetChild(fails).GetComponent<LifeLine>().LifeLoss();
        }

        //highlights the remaining lifelines (the tutorial level has 2 lines only)
        for (int i = fails + 1; i < 2; i++)
        {
            transform.GetChild(i).GetComponent<LifeLine>().TurnImmortal();
        }

        fails++;
    }
}
