using System.Collections.Generic;

/// <summary>
/// Analytics events of the app; FirebaseAnalyticsService implements it.
/// </summary>
public interface IAnalyticsService
{
    void LogEvent(string eventName, IDictionary<string, object> parameters = null);
}
