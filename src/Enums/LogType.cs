/*
 * Severity levels for LogUtils.Log; FATAL marks failed database connections.
 */
namespace TALVOLIN.Enums
{
    public enum LogType
    {
        INFO, WARN, ERROR, FATAL
    }
}
