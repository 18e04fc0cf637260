using TALVOLIN.Enums;
using TALVOLIN.Utils;
using System.Threading;

namespace TALVOLIN.Timers;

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
            CacheUtils.LoadCacheAsync();
        }, null, 600000, 600000);
}
