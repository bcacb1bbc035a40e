/*
 * Lets managers that are not MonoBehaviours start and stop coroutines by forwarding each call to
 * the static Coroutiner, so a Coroutiner must have run Awake first.
 */
using UnityEngine;
using Coroutine = UnityEngine.Coroutine;

public abstract class BaseManager
{
    protected Coroutine StartCoroutine(System.Collections.IEnumerator routine)
    {
        return Coroutiner.StartCoroutine(routine);
    }

    protected void StopCoroutine(Coroutine coroutine)
    {
        Coroutiner.StopCoroutine(coroutine);
    }

    protected void StopCoroutine(System.Collections.IEnumerator routine)
    {
        Coroutiner.StopCoroutine(routine);
    }
}
