namespace TellaLin.Enums.Projects
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum ProjectMemberType
    {
        None,
        Assistant,
        Manager,
        Member,
        PermissionOwner,
        ProjectAdmin,
        ProjectLeader
    }
}
