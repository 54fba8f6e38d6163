namespace TellaLin.Enums.Core
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum LoginModeType
    {
        Login,
        Migrate,
        Register,
        SignUp,
        Upgrade
    }
}
