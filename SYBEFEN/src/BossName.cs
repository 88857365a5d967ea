/*
 * Writes the given name into the first Text found on this object or its children.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossName : MonoBehaviour {

	public void SetBossName(string name)
	{
		GetComponentInChildren<Text> ().text = name;
	}
}
