using TALVOLIN.Enums;
using TALVOLIN.Utils;
using System.Threading;

namespace TALVOLIN.Timers;

/// <summary>
/// Keeps the only reference to the timer in a static field so it is not garbage-collected while it
/// should keep firing.
/// </summary>
public class DownloadDatabaseTimer
{
    private static Timer timer;

    /**
     * 600 000 miliseconds = 10 minut
     * 60 000 miliseconds = 1 minuta
     * 36 000 000 miliseconds = 10 hodin
     */
    public static void FireTimer() => timer = new Timer((x) =>
        {
            LogUtils.Log(LogType.INFO, "Attempt to download data from database");
            try
            {
                CacheUtils.LoadCacheAsync();
            }
            catch (Exception ex)
            {
                // Nothing above this thread-pool callback catches, so a failed load is logged here
                LogUtils.Log(LogType.ERROR, "Cache loading failed. Error: " + ex.Message);
            }
        }, null, 600000, 600000);
}
