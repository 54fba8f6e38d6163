/*
 * Bit flags of time entry checkboxes; for example, Billable | Pay is 3.
 */
namespace TellaLin.Enums.Settings
{
    [System.Flags]
    public enum TimeEntryCheckbox
    {
        None = 0, Billable = 1, Pay = 2, ShowInTrayWhileTracking = 4
    }
}
