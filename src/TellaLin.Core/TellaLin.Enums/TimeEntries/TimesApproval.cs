namespace TellaLin.Enums.TimeEntries
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum TimesApproval
    {
        Default,
        ApprovalNotRequired,
        Approved,
        Declined,
        InReview,
        NotApproved,
        Pending,
        Permitted,
        Requested
    }
}
