/*
 * The legacy player manager BroModeManager and EnumButton refer to; nothing of it is used any more.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
}
