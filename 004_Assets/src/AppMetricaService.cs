/*
 * Sends analytics events through the AppMetrica singleton; Init must run before any send, because
 * every send goes through the reference that Init stores and Dispose clears.
 */
using System.Collections.Generic;
using System.Linq;

public class AppMetricaService: IAnalyticService
{
    private IYandexAppMetrica _appMetrica;

    public void Dispose()
    {
        _appMetrica = null;
    }

    public void Init(IDictionary<string, string> options)
    {
        _appMetrica = AppMetrica.Instance;
        _appMetrica.SetLocationTracking(false);
        _appMetrica.SetStatisticsSending(true);
    }
    
    public void SendEvent(string eventName, string eventValue)
    {
        var dic = new Dictionary<string, object>();
        // A single value is reported as a one-entry map under the fixed key "key".
        dic["key"] = eventValue;
        _appMetrica.ReportEvent(eventName, dic);
    }

    public void SendEvent(string eventName)
    {
        _appMetrica.ReportEvent(eventName);
    }
    
    public void SendCustomEvent(string eventName, IDictionary<string, string> parameters)
    {
        // String values are boxed to object because ReportEvent takes a string-to-object map.
        _appMetrica.ReportEvent(eventName, parameters.ToDictionary(key=> key.Key, value=>(object) value.Value));
    }
}
