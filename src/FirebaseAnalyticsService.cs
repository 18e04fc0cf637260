/*
 * Implements IAnalyticsService; LogEvent takes an event name and optional parameters, which
 * default to null.
 */
using System.Collections.Generic;
using Microsoft.Maui.Controls;


public class FirebaseAnalyticsService : IAnalyticsService
{
    public void LogEvent(string eventName, IDictionary<string, object> parameters = null)
    {

    }
}
