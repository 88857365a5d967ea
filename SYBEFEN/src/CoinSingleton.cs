/*
 * Makes the last CoinSingleton to wake reachable through its static instance.
 */
#pragma warning disable 649
using UnityEngine;

public class CoinSingleton : MonoBehaviour {

    public static CoinSingleton instance;

	// Use this for initialization
	void Awake ()
    {
        instance = this;	
	}	
}
