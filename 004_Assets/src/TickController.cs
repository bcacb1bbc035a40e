/*
 * Turns frame time, scaled by the game timer's speed, into one OnSecTick event per second of game
 * time, passing the time since the previous tick. With speed 2 and frames of 0.3 s, the second
 * frame reaches 1.2: the event gets 1.2 and 0.2 carries over. At most one tick fires per frame.
 */
using JaltaBex.Client;
using UnityEngine;
using UnityEngine.Events;

public class TickController : MonoBehaviour
{
    public delegate void TickListener(float deltaTickSecs);

    public event TickListener OnSecTick = (a) => { };

    private float _secsInTick = 1f;

    private GameTimer _gameTimer;
    private float _deltaTickSecs;
    private float _timeToSec;

    private void Update()
    {
        var deltaTime = Time.deltaTime * GameManager.Instance .gameTimer.timeSpeed;
        _timeToSec += deltaTime;
        _deltaTickSecs += deltaTime;
        if (_timeToSec >= _secsInTick)
        {
            _timeToSec %= _secsInTick;
            OnSecTick(_deltaTickSecs);
            _deltaTickSecs = 0f;
        }
    }
}
