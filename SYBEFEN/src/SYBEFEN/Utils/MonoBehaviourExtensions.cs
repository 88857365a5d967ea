/*
 * Unity helpers.
 */
using System;
using System.Collections;
using UnityEngine;

namespace SYBEFEN.Utils.Unity
{
    public static class MonoBehaviourExtensions
    {
        /// <summary>
        /// Checks the predicate at once and then after waits of 1, 2, 4... seconds, reporting each
        /// try, until it holds or the tries run out.
        /// </summary>
        public static void RunWithExponentialBackoff(this MonoBehaviour runner, int tries, Func<bool> predicate, Action<bool, int, bool> onTry)
        {
            runner.StartCoroutine(ExponentialBackoff(tries, predicate, onTry));
        }

        private static IEnumerator ExponentialBackoff(int tries, Func<bool> predicate, Action<bool, int, bool> onTry)
        {
            float wait = 1f;

            for (int currentTry = 1; currentTry <= tries; currentTry++)
            {
                bool didSucceed = predicate();
                onTry(didSucceed, currentTry, currentTry == tries);

                if (didSucceed || currentTry == tries)
                    yield break;

                yield return new WaitForSeconds(wait);
                wait *= 2;
            }
        }
    }
}
