/*
 * Starts a coroutine on the shared Coroutiner whose only step is to wait for the given coroutine
 * to finish.
 */
using System.Collections;
using UnityEngine;

public class Blocker : MonoBehaviour
{
    public void BlockWhileLoad(Coroutine methodCoroutine)
    {
        Coroutiner.StartCoroutine(BlockWhileLoadEnumerator(methodCoroutine));
    }

    private IEnumerator BlockWhileLoadEnumerator(Coroutine method)
    {
        yield return method;
    }
}
