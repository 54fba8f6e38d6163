namespace TellaLin.Enums.Users
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum UserRight
    {
        Deleted,
        Fired,
        Normal
    }
}
