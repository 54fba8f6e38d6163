namespace TellaLin.Module.Infrastructure.DatabaseProvider
{
    /// <summary>
    /// WebService is pinned to 4, so stored values stay stable; 3 is unused.
    /// </summary>
    public enum TpDatabaseType
    {
        Undefined,
        Access,
        SqlServer,
        WebService = 4
    }
}
