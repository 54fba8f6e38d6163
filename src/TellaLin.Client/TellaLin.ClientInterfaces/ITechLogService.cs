namespace TellaLin.ClientInterfaces
{
    /// <summary>
    /// The technical log of the client, the same contract as the utilities' log service.
    /// </summary>
    public interface ITechLogService : PrilaVia.Utils.Logging.ITechLogService
    {
    }
}
