/// <summary>
/// Crash reports of the app; FirebaseCrashlyticsService implements it.
/// </summary>
public interface ICrashlyticsService
{
    void CrashKit(string name, string message);
}
