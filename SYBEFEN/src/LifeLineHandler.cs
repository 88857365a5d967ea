using UnityEngine;

//Sets all lives to active at the start of the trial and deactivates the lives
//when the player fails the note. It will remove lives in sequential order.
public class LifeLineHandler : MonoBehaviour
{
    private int fails;

    private void Awake()
    {
        GameManager.OnLifeLoss += OnLifeLoss;
        GameManager.OnReset += OnReset;
    }

    private void OnDestroy()
    {
        GameManager.OnLifeLoss -= OnLifeLoss;
        GameManager.OnReset -= OnReset;
    }

    private void OnReset()
    {
        fails = 0;
        foreach (Transform child in transform)
        {
            child.GetComponent<LifeLine>().Reset();
        }
    }

    //sequential removal of lifelines when player failsa note
    private void OnLifeLoss()
    {
        if (fails < transform.childCount)
        {
            transform.GetChild(fails).GetComponent<LifeLine>().LifeLoss();
        }

        //highlights the lifelines that remain
        for (int i = fails + 1; i < 4; i++)
        {
            transform.GetChild(i).GetComponent<LifeLine>().TurnImmortal();
        }

        fails++;        
    }
}
