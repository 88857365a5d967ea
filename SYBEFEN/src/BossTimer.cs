/*
 * Its Start and Update methods are empty, so it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossTimer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
