/*
 * Makes a character wander between waypoints in a loop. It idles for a random time, picks a
 * different random waypoint and asks the navigation agent for a path from the current one. It then
 * walks that path leg by leg and idles again. Each phase starts the next as a new coroutine.
 * Movement lerps the local position at a constant speed, while DOTween turns the model toward each
 * leg and keeps its starting X and Z angles.
 */
using UnityEngine;
using WaypointsNavigation;
using DG.Tweening;

public class HillCharacterMovementController : MonoBehaviour
{
    [SerializeField] private NavigationManager _navigationManager;
    [SerializeField] private NavigationAgent _navigationAgent;

    [SerializeField] private Waypoint _currentWaypoint;
    [SerializeField] private Transform _modelRotation;

    [SerializeField] private float _minIdleTime;
    [SerializeField] private float _maxIdleTime;
    [Range(0.3f, 3f)]
    [SerializeField] private float _speed;

    [SerializeField] private Animator _animator;

    private Vector3 _startRotation;
    private Transform _transform;
    private float _currentIdleTime;
    private const float RotationDuration = 0.22f;

    private void Start()
    {
        _transform = transform;
        // Saved once, so every turn keeps the model's initial X and Z angles and only the Y angle
        // changes.
        _startRotation = _modelRotation.localEulerAngles;
        StartCoroutine(Idle());
    }

    private void GoToRandomPoint()
    {
        var randomTargetPoint = GetRandomPoint();

        var path = _navigationAgent.GetPath(_currentWaypoint, randomTargetPoint);
        StartCoroutine(Walk(path));
    }

    private Waypoint GetRandomPoint()
    {
        var randomWaypoint = _navigationManager.GetRandomWaypoint();
        // A pick equal to the current waypoint is rejected and another one is drawn.
        return randomWaypoint != _currentWaypoint ? randomWaypoint : GetRandomPoint();
    }

    private System.Collections.IEnumerator Idle()
    {
        _currentIdleTime = Random.Range(_minIdleTime, _maxIdleTime);
        _animator.CrossFade("Idle", 0.3f);
        while (_currentIdleTime > 0)
        {
            _currentIdleTime -= Time.deltaTime;
            yield return null;
        }

        GoToRandomPoint();
    }

    private System.Collections.IEnumerator Walk(System.Collections.Generic.List<Waypoint> path)
    {
        // Starts at 1, so entry 0 of the path is not walked toward; the path is requested from the
        // current waypoint.
        int currentWaypointIndex = 1;

        while (currentWaypointIndex < path.Count)
        {
            Waypoint targetWaypoint = path[currentWaypointIndex];
            var startTime = Time.time;

            Vector3 startPosition = _transform.localPosition;
            Vector3 targetPosition = targetWaypoint.transform.localPosition;

            float distance = Vector3.Distance(startPosition, targetPosition);
            // Constant speed: a 3-unit leg at speed 1.5 takes 2 seconds.
            float moveTime = distance / _speed;
            // The facing uses _currentWaypoint, which still holds the previous waypoint during
            // this leg.
            var angle = GetRotation(_currentWaypoint.transform, targetWaypoint.transform);

            _modelRotation.DOLocalRotate(angle, RotationDuration, RotateMode.Fast);
            _animator.Play("Walk");

            while ((Time.time - startTime) < moveTime)
            {
                _transform.localPosition = Vector3.Lerp(startPosition, targetPosition, (Time.time - startTime) / moveTime);
                yield return null;
            }

            // Updated only after the leg ends, so the next turn and the next path request start
            // from here.
            _currentWaypoint = targetWaypoint;
            currentWaypointIndex++;

            yield return null;
        }

        StartCoroutine(Idle());
    }

    private Vector3 GetRotation(Transform firstWaypoint, Transform secondWaypoint)
    {
        var dir = (secondWaypoint.position - firstWaypoint.position).normalized;
        // Angle in the X-Y plane, folded into 0..360, then mirrored and offset. A step along +X
        // gives 0 and then 450; a step along +Y gives 90 and then 360; a step along -Y gives 270
        // and then 180.
        var angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        if (angle < 0f)
        {
            angle = 360f + angle;
        }

        angle = 360f - angle + 90f;

        return new Vector3(_startRotation.x, angle, _startRotation.z);
    }
}
