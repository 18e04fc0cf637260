/*
 * Three severity levels: informational, warning and error.
 */
namespace TALVOLIN.Enums
{
    public enum ErrorType
    {
        INFO, WARN, ERROR
    }
}
