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
        Support,
        TechnicalUser,
        TellaLinUser,
        User,
        // UserSearch starts with default(UserAccountType) and filters on the type only when it is not NotSet.
        NotSet = Default
    }
}
