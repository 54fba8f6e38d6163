namespace TpDatafoxComponents.Enums
{
    /// <summary>
    /// Columns of the archived terminal bookings list.
    /// </summary>
    public enum ArchiveTableSetColumns
    {
        Usage,
        TransponderNo,
        Logged,
        AccessTerminal,
        Processed,
        Account,
        Information,
        SerialNo,
        Device,
    }
}
