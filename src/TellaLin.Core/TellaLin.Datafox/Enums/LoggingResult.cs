namespace TellaLin.Datafox.Enums
{
    /// <summary>
    /// Outcome of a booking; the first five count as valid in the archive search.
    /// </summary>
    public enum LoggingResult
    {
        None = 0,
        Ok = 1,
        TransponderCorrect = 2,
        PinEnteredCorrectly = 3,
        MasterPinEnteredCorectly = 4,
        MasterTransponderCorrect = 5,
        TransponderUnknown = 10,
        InvalidRequest = 11,
        NotAllowed = 12,
        Error = 13
    }
}
