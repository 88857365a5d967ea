/*
 * The legacy level creator BroModeManager looks up; nothing of it is used any more.
 */
using UnityEngine;

public class LevelCreator : MonoBehaviour
{
}
