/*
 * Implements the analytics interface by logging each call to the Unity console, so callers can use
 * it where nothing should be sent.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StubAnalyticService : IAnalyticService
{
    public void Dispose()
    {
    }

    public void Init(IDictionary<string, string> options)
    {
        Debug.Log("StubAnalyticService Init");
    }

    public void SendEvent(string eventName, string eventValue)
    {
        Debug.Log($"SendEvent eventName:{eventName} eventValue:{eventValue}");
    }

    public void SendEvent(string eventName)
    {
        Debug.Log($"SendEvent eventName:{eventName}");
    }

    public void SendCustomEvent(string eventName, IDictionary<string, string> parameters)
    {
        // Parameters {a:1, b:2} log, in enumeration order, as "params key:a => value:1,key:b =>
        // value:2".
        var values = parameters.Select(x => $"key:{x.Key} => value:{x.Value}");
        Debug.Log($"SendCustomEvent eventName:{eventName}, params{string.Join(",", values.ToArray())}");
    }
}
