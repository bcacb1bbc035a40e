/*
 * Flies copies of a star prefab from FromTarget to a position captured when the call is made, one
 * every 0.1 seconds. Each copy spins a full turn, swells to 1.5 times its scale and back, and is
 * destroyed on arrival. The completion callback rides on the last copy.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class AnimStarsController : MonoBehaviour
{
    public Ease EaseFunc;
    public GameObject ResPrefab;
    public Transform FromTarget;
    private float _offsetZ = 0f;
    private Vector3 _toPos;
    public float Speed = 2.5f;
    private const float StartOffset = -98f;

    private void Awake()
    {
        if (FromTarget == null)
            FromTarget = transform;
    }

    public void PlayCollectAnimation(Transform ToTransform, Action completeHandler, float amount)
    {
        _offsetZ = StartOffset;

        // The destination is read once here, and with no transform it is a fixed point.
        _toPos = ToTransform != null ? ToTransform.position : new Vector3(0f, -1.44f, 0f);

        StartCoroutine(MoveToTargetEnumerator(amount, completeHandler));
    }

    IEnumerator MoveToTargetEnumerator(float amount, Action onComplete)
    {
        int count = 0;

        // Because amount is a float, the count is effectively rounded up: 2.5 spawns three stars,
        // and the third carries onComplete. An amount of 0 spawns none and never calls onComplete.
        while (count < amount)
        {
            count++;

            GameObject resObj = Instantiate(ResPrefab, FromTarget, false);
            resObj.transform.position = new Vector3(FromTarget.position.x, FromTarget.position.y, _offsetZ);

            if (count >= amount)
                MoveToTarget(resObj.transform, onComplete);
            else
                MoveToTarget(resObj.transform);

            yield return new WaitForSeconds(0.1f);
        }
    }

    private void MoveToTarget(Transform resTransform, Action completeHandler = null)
    {
        // Both ends take the current depth offset, which starts at -98 and rises 0.2 per star.
        Vector3 toPos = new Vector3(_toPos.x, _toPos.y, _offsetZ);
        Vector3 fromPos = new Vector3(FromTarget.position.x, FromTarget.position.y, _offsetZ);

        var dist = Vector2.Distance(fromPos, toPos);
        var middlePoint = (fromPos + toPos) / 2;
        var zeroPos = Vector3.right;

        // The control point follows the same random scheme as AnimResController, with
        // Vector3.right as the pull point.
        float x = Mathf.Lerp(middlePoint.x, zeroPos.x, 0.8f) * UnityEngine.Random.Range(-1.1f, 1.1f);
        middlePoint.x = x * UnityEngine.Random.Range(1f, 2f);
        middlePoint.y = Mathf.Lerp(middlePoint.y, zeroPos.y, 0.3f) * UnityEngine.Random.Range(-1.1f, 1.1f);

        resTransform.transform
            .DORotate(new Vector3(0f, 0f, 360f), dist / Speed, RotateMode.FastBeyond360)
            .SetEase(EaseFunc);

        // The original scale is kept so the second tween can restore it: the star grows for half
        // the flight and shrinks for the other half.
        Vector3 tempLocalScale = resTransform.localScale;
        resTransform.transform
            .DOScale(resTransform.localScale * 1.5f, dist / Speed / 2)
            .OnComplete(() =>
            {
                resTransform.transform
                    .DOScale(tempLocalScale, dist / Speed / 2);
            });

        resTransform.transform
            .DOPath(new[] {resTransform.transform.position, middlePoint, toPos}, dist / Speed, PathType.CatmullRom)
            .OnComplete(() =>
            {
                if (completeHandler != null)
                    completeHandler();
                Destroy(resTransform.gameObject);
            })
            .SetEase(EaseFunc);

        _offsetZ += 0.2f;
    }
}
