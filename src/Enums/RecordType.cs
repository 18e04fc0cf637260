namespace TALVOLIN.Enums
{
    /// <summary>
    /// Record types in the order RecordInstance.TranslateRecordType labels them (0, 1, 2).
    /// </summary>
    public enum RecordType
    {
        MISDEDEMEANOR, MALFEASANCE, JAIL
    }
}
