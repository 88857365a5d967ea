/*
 * Runs coroutines from static code by creating one GameObject with an empty MonoBehaviour on first
 * use and reusing it for later calls while it still exists.
 */
using System.Collections;
using UnityEngine;

public static class CoroutineRunner
{
	public class CoroutineRunnerMono : MonoBehaviour
    {
    }

	private static MonoBehaviour _instance = null;

    public static void StartCoroutine(IEnumerator routine)
    {
        // Unity's null check treats a destroyed component as null, so a new host object is created
        // if the old one was destroyed.
        if (_instance != null)
        {
            _instance.StartCoroutine(routine);
        }
        else
        {
            GameObject instanceGameObject = new GameObject("CoroutineRunner");
            CoroutineRunnerMono coroutineRunner = instanceGameObject.AddComponent<CoroutineRunnerMono>();
            _instance = coroutineRunner;
            coroutineRunner.StartCoroutine(routine);
        }
    }
}
