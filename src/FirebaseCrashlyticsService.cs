/*
 * Implements ICrashlyticsService through CrashKit, which takes a name and a message string.
 */
using Microsoft.Maui.Controls;

public class FirebaseCrashlyticsService: ICrashlyticsService
{
    public void CrashKit(string name, string message)
    {


    }
}
