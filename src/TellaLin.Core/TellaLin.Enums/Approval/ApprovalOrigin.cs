namespace TellaLin.Enums.Approval
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum ApprovalOrigin
    {
        All,
        ChangeRequests,
        MaterialOrder,
        MonthEndClosing,
        SignOn
    }
}
