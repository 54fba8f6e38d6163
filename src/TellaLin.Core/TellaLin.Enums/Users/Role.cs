namespace TellaLin.Enums.Users
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum Role
    {
        Cor,
        Dto,
        Employee,
        Manager,
        SinglePerson,
        SiteAdmin
    }
}
