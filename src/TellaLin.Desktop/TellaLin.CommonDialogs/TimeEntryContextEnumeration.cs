/*
 * Defines five context values for creating or editing time entries.
 */
namespace TellaLin.CommonDialogs
{
    /// <summary>
    /// Values are implicit, numbered zero to four in declaration order.
    /// </summary>
    public enum TimeEntryContextEnumeration
    {
        EditTimeEntry,
        EditActiveEntry,
        NewEntrySeries,
        NewTimeEntry,
        EditArchivedEntry
    }

}
