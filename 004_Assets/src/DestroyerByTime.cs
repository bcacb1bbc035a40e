/*
 * Destroys its own object destroyDelayTime seconds after Start, 0.5 by default.
 */
using UnityEngine;

public class DestroyerByTime : MonoBehaviour
{
   public float destroyDelayTime = .5f;
    void Start()
    {
        Destroy(gameObject, destroyDelayTime);
    }
}
