/*
 * Lists approval filter choices as distinct members numbered 0 to 16 in declaration order.
 * Look-alike names such as NotApproved and ProjectNotApproved are separate values, not aliases.
 */
namespace TellaLin.Enums.TimeEntries
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum TimesApprovalFilter
    {
        All,
        Approved,
        ApprovedAttendances,
        ApprovedProjects,
        Declined,
        NonApprovedAttendances,
        NonApprovedProjects,
        NotApproved,
        PendingAttendances,
        PendingProjects,
        ProjectApproved,
        ProjectDeclined,
        ProjectNotApproved,
        UnapprovedAttendances,
        UnapprovedChangeRequests,
        UnapprovedProjects,
        WaitingForApproval
    }
}
