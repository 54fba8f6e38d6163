namespace TellaLin.Module.Infrastructure.UpdateService
{
    /// <summary>
    /// Die UpdateService Instanzen sind derzeit noch sehr Datenbank spezifisch.
    /// </summary>
    public interface IUpdateService
    {
        /// <summary>
        /// Fires when a module update occurs.
        /// </summary>
        event ModuleUpdateInformDelegate OnModuleUpdate;

        /// <summary>
        /// Returns true, if an update for the current product version is available.
        /// </summary>
        /// <param name="connection">Connection to check, file provider uses data source, sql provider uses connection string)</param>
        bool CheckUpdateVersion(string connection);

        /// <summary>
        /// Runs update.
        /// </summary>
        /// <param name="connection">Connection to update.</param>
        void DoUpdate(string connection);

        /// <summary>
        /// Returns the number of update steps for displaying compatibility
        /// </summary>
        int UpdateSteps { get; }
    }
}
