/*
 * Flies several copies of a resource prefab, spawned 0.1 seconds apart, along curved DOTween paths
 * between a target and the Container, and destroys each copy when it arrives. PlayCollectAnimation
 * resets the shared depth offset and starts the spawning coroutine, which hands each copy to
 * MoveTo. MoveTo builds the random curve and raises the depth for the next copy.
 */
using System;
using System.Collections;
using DG.Tweening;
using JaltaBex.Client;
using UnityEngine;

public class AnimResController : MonoBehaviour
{
    public GameObject ResPrefab;
    public Transform Container;
    /// <summary>
    /// Reset to StartOffset on each call and raised 0.2 per copy, so the copies sit at z -96,
    /// -95.8, -95.6 and so on.
    /// </summary>
    private float _offsetZ = 0f;
    public float Speed = 2.5f;
    public Ease EaseFunc = Ease.InOutQuad;
    public Vector3 ZeroPos = new Vector3(0, 2f, 0);
    private const float StartOffset = -96f;

    public void PlayCollectAnimation(Transform target, Action onComplete, bool withRotation = true, int amount = 1,
        bool isFromTarget = true)
    {
        _offsetZ = StartOffset;
        StartCoroutine(CollectInternal(target, onComplete, withRotation, amount, isFromTarget));
    }

    private void Awake()
    {
        if (Container == null)
        {
            Container = transform;
        }
    }

    IEnumerator CollectInternal(Transform target, Action onComplete, bool withRotation, int amount, bool isFromTarget)
    {
        GameObject[] resources = new GameObject[amount];

        // With amount 0 nothing spawns and onComplete never runs.
        for (int i = 0; i < amount; i++)
        {
            GameObject newResource =
                Instantiate(ResPrefab, isFromTarget ? Container : target, false);
            Transform resourceTransform = newResource.transform;
            resources[i] = newResource;

            Vector3 containerPosition = new Vector3(Container.position.x, Container.position.y, _offsetZ);

            Vector3 from;
            Vector3 to;

            if (isFromTarget)
            {
                resourceTransform.position = new Vector3(target.position.x, target.position.y, _offsetZ);
                from = resourceTransform.position;
                to = containerPosition;
            }
            else
            {
                resourceTransform.position = new Vector3(containerPosition.x, containerPosition.y, _offsetZ);
                from = containerPosition;
                to = target != null ? target.position : new Vector3(0f, -1.44f, StartOffset);
            }

            // Only the first copy carries onComplete, so the callback fires when that copy lands
            // while the later copies are still flying.
            if (i == 0)
            {
                MoveTo(newResource.transform, from, to, withRotation, () =>
                    {
                        if (onComplete != null)
                            onComplete();
                    }
                );
            }
            else
                MoveTo(newResource.transform, from, to, withRotation);

            yield return new WaitForSeconds(0.1f);
        }
    }

    void MoveTo(Transform resource, Vector3 from, Vector3 to, bool withRotation, Action completeHandler = null)
    {
        // Duration is the 2D distance divided by Speed, so 5 units at Speed 2.5 take 2 seconds.
        var dist = Vector2.Distance(from, to);
        var middlePoint = (from + to) / 2;

        // The control point pulls the midpoint x 80% and y 30% toward ZeroPos, then multiplies
        // each by random factors that can flip its sign, so each copy bends differently.
        float x = Mathf.Lerp(middlePoint.x, ZeroPos.x, 0.8f)*UnityEngine.Random.Range(-1.1f, 1.1f);
        middlePoint.x = x*UnityEngine.Random.Range(1f, 2f);
        middlePoint.y = Mathf.Lerp(middlePoint.y, ZeroPos.y, 0.3f)*UnityEngine.Random.Range(-1.1f, 1.1f);

        if (withRotation)
            resource.DORotate(new Vector3(90f, 375f), dist / Speed, RotateMode.FastBeyond360).SetEase(EaseFunc);

        resource.DOPath(new[] {resource.position, middlePoint, to}, dist / Speed, PathType.CatmullRom)
            .OnComplete(() =>
            {
                if (completeHandler != null)
                    completeHandler();
                // The handler runs before the copy is destroyed.
                Destroy(resource.gameObject);
            }).SetEase(EaseFunc);

        _offsetZ += 0.2f;
    }
}
