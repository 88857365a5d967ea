/*
 * Pairs a button with a PlayerManager and a Stat chosen in the inspector.
 */
#pragma warning disable 649
using UnityEngine;
using UnityEngine.UI;

public class EnumButton : MonoBehaviour
{
    Button btn;
    public PlayerManager function;
    public Stat stat;

    void Start()
    {

    }
}
