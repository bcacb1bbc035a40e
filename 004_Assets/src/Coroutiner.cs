/*
 * Static coroutine host: Awake stores this component, and the static start and stop calls run
 * coroutines on it until OnDestroy clears it.
 */
using System.Collections;
using UnityEngine;

public class Coroutiner : MonoBehaviour
{
    /// <summary>
    /// Holds the most recently awakened instance; if several exist, the latest Awake wins.
    /// </summary>
    private static MonoBehaviour _instance;

    public static Coroutine StartCoroutine(IEnumerator routine)
    {
        return _instance.StartCoroutine(routine);
    }

    public static void StopCoroutine(Coroutine coroutine)
    {
        _instance.StopCoroutine(coroutine);
    }

    public static void StopCoroutine(IEnumerator routine)
    {
        _instance.StopCoroutine(routine);
    }

    private void Awake()
    {
        _instance = this;
    }

    private void OnDestroy()
    {
        _instance = null;
    }
}
