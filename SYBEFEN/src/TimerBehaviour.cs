/*
 * Empty component; adding it to an object gives no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerBehaviour : MonoBehaviour
{
}
