namespace TellaLin.AppServer.Services
{
    /// <summary>
    /// Client Update Service
    /// </summary>
    public interface IWebUpdateService
    {
        /// <summary>
        /// Is Update available?
        /// </summary>
        /// <param name="updateInfo">The update info.</param>
        /// <returns>if true, then update is available in updateInfo</returns>
        bool IsUpdateAvailable(out WebUpdateInfo updateInfo);
    }
}
