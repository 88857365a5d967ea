/*
 * Tags a spawn point with the kind of fist it produces, chosen in the inspector.
 */
#pragma warning disable 649
using UnityEngine;
using UnityEngine.UI;

public class Spawner : MonoBehaviour
{
    public SpawnType spawnType;

    public enum SpawnType
    {
        Valranor,
        Special,
        Bossfist
    }
}
