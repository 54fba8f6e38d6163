/*
 * Kinds of overtime-limit entry, declared under TellaLin.Enums.TimeEntries, which
 * SetOvertimeLimitDto imports.
 */
namespace TellaLin.Enums.TimeEntries
{
    public enum TimeEntryOvertimeLimitEnum
    {
        Balance
    }
}
