/*
 * Contract for an analytics backend: it is set up from string options, sends named events with an
 * optional string value or parameter map, and is disposable.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Analytics backend used through GlobalsController.AnalyticService.
/// </summary>
public interface IAnalyticService : IDisposable
{
    void Init(IDictionary<string, string> options);

    void SendEvent(string eventName, string eventValue);

    void SendEvent(string eventName);

    void SendCustomEvent(string eventName, IDictionary<string, string> parameters);
}
