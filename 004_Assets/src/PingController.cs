/*
 * Measures the round-trip time to a fixed host for each caller. Every Check wraps a new Unity Ping
 * together with its callback and a timeout, and PingController polls all pending ones each frame.
 * Each callback fires once, with the ping time, or with positive infinity on timeout or when the
 * device reports no reachability.
 */
using System.Collections.Generic;
using UnityEngine;

public class PingListenerData
{
    // A setting: the start points it at this machine.
    public static string PingHost = "8.8.8.8";

    /// <summary>
    /// Seconds of frame time a ping may stay pending. It is counted with Time.deltaTime, so it
    /// scales with timeScale and only advances on frames when the controller is enabled.
    /// </summary>
    private const float _waitingTimeMax = 9.9f;
    private float _waitingTime;

    private Ping _ping;
    private PingListener _completeHandler;
    private bool _isComplete;

    public PingListenerData(PingListener completeHandler)
    {
        _completeHandler = completeHandler;
        _ping = new Ping(PingHost);
    }

    public bool isComplete
    {
        get { return _isComplete; }
    }

    public void Update()
    {
        if (_ping.isDone)
        {
            _isComplete = true;
            _completeHandler(_ping.time);
        }
        else
        {
            _waitingTime += Time.deltaTime;
            if (_waitingTime > _waitingTimeMax)
            {
                _isComplete = true;
                _completeHandler(float.PositiveInfinity);
            }
            else
            {
                _isComplete = false;
            }
        }
    }

    public void Dispose()
    {
        _ping.DestroyPing();
        _ping = null;
        _completeHandler = null;
    }
}

public class PingController : MonoBehaviour
{
    private List<PingListenerData> _pings = new List<PingListenerData>();

    private void Update()
    {
        // Walking backwards means removing a finished entry does not skip the next one.
        for (int i = _pings.Count - 1; i >= 0; i--)
        {
            PingListenerData pingData = _pings[i];
            pingData.Update();
            if (pingData.isComplete)
            {
                _pings.Remove(pingData);
                pingData.Dispose();
                pingData = null;
            }
        }

        // With nothing pending the component disables itself, so Update stops running. Check
        // enables it again when a new ping is added.
        if (_pings.Count <= 0)
        {
            enabled = false;
        }
    }

    public void Check(PingListener completeHandler)
    {
        // When there is no network at all, the handler is answered at once with infinity and no
        // ping is started.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            completeHandler(float.PositiveInfinity);
        }
        else
        {
            _pings.Add(new PingListenerData(completeHandler));
            enabled = true;
        }
    }
}
