namespace TellaLin.Dao.Users
{
    /// <summary>
    /// The target work time of a day.
    /// </summary>
    public interface IEstimatedWorkTimeInfo
    {
        double EstimatedWorkTime { get; }
    }
}
