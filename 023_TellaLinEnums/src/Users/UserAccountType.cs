namespace TellaLin.Enums.Users
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum UserAccountType
    {
        Default,
        ApplicationUser,
        Employee,
        KronosUser,
        NoSystemUser,
        None,
        NotSet,
        Support,
        TechnicalUser,
        TellaLinUser,
        User
    }
}
