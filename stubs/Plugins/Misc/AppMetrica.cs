// Stand-in for the AppMetrica analytics plug-in (AppMetrica, IYandexAppMetrica). Outside code, not rebuilt.
// Sends nothing over the network: logs the events it is sent.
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

    public void ReportEvent(string message)
    {
        ReportEvent(message, null);
    }

    public void ReportEvent(string message, Dictionary<string, object> parameters)
    {
        Debug.Log("AppMetrica event: " + message + (parameters == null ? "" : " " + string.Join(", ", parameters)));
    }

    public void SetLocationTracking(bool enabled)
    {
    }

    public void SetStatisticsSending(bool enabled)
    {
    }
}
