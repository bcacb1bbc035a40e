// Stand-in for the AppMetrica analytics plug-in (AppMetrica, IYandexAppMetrica). Outside code, not rebuilt.
// Sends nothing over the network: keeps the events it is sent (stand-in-only ReportedEvents) and logs them.
using System.Collections.Generic;
using UnityEngine;

public interface IYandexAppMetrica
{
    void ReportEvent(string message);
    void ReportEvent(string message, Dictionary<string, object> parameters);
    void SetLocationTracking(bool enabled);
    void SetStatisticsSending(bool enabled);
}

public class AppMetrica : IYandexAppMetrica
{
    private static AppMetrica s_Instance;

    public static IYandexAppMetrica Instance
    {
        get { return s_Instance ?? (s_Instance = new AppMetrica()); }
    }

    /// <summary>Stand-in only: every event reported, in order (name, parameters or null).</summary>
    public static readonly List<KeyValuePair<string, Dictionary<string, object>>> ReportedEvents = new List<KeyValuePair<string, Dictionary<string, object>>>();
    /// <summary>Stand-in only: the last settings the client made.</summary>
    public static bool LocationTracking, StatisticsSending;

    static AppMetrica()
    {
        EngineLoop.Resetting += () => { lock (ReportedEvents) ReportedEvents.Clear(); LocationTracking = StatisticsSending = false; };
    }

    public void ReportEvent(string message)
    {
        ReportEvent(message, null);
    }

    public void ReportEvent(string message, Dictionary<string, object> parameters)
    {
        lock (ReportedEvents) ReportedEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(message, parameters));
        Debug.Log("AppMetrica event: " + message + (parameters == null ? "" : " " + string.Join(", ", parameters)));
    }

    public void SetLocationTracking(bool enabled)
    {
        LocationTracking = enabled;
    }

    public void SetStatisticsSending(bool enabled)
    {
        StatisticsSending = enabled;
    }
}
