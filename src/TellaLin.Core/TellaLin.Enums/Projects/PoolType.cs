namespace TellaLin.Enums.Projects
{
    /// <summary>
    /// Where a project member's working time comes from: the scheduled project pool ("S") or a personal one ("P").
    /// </summary>
    public enum PoolType
    {
        Unknown,
        Scheduled,
        Personal
    }
}
