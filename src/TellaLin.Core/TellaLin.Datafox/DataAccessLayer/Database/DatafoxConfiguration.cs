namespace TellaLin.Datafox.DataAccessLayer.Database
{
    using System;
    using System.Linq;
    using PrilaVia.Utils;
    using PrilaVia.Utils.IoC;
    using PrilaVia.Utils.Logging;
    using TellaLin.Common.DataAccess;
    using TellaLin.Datafox.DataAccessLayer.Mappings;
    using TellaLin.Datafox.Enums;
    using TellaLin.Module.Infrastructure.DatabaseProvider;

    /// <summary>
    /// Implements the <see cref="IDatafoxConfiguration" /> interface.
    /// </summary>
    /// <seealso cref="IDatafoxConfiguration" />
    /// <seealso cref="DatafoxDataAccessBase" />
    public class DatafoxConfiguration : DatafoxDataAccessBase, IDatafoxConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DatafoxConfiguration" /> class.
        /// </summary>
        /// <param name="logService">The log service.</param>
        public DatafoxConfiguration(ITechLogService logService)
            : base(logService)
        {
        }

        /// <summary>
        /// Loads the datafox settings.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <returns>The DatafoxSettings.</returns>
        public IDatafoxSettings LoadDatafoxSettings(ITellaLinConnection connection)
        {
            this.TechLogService.LogMethodInvocation(this.GetType(), nameof(this.LoadDatafoxSettings));
            using (var mapper = new LinqProvider(connection))
            {
                // Only the first settings row is read. Without a row, defaults are returned but
                // not written to the database.
                return mapper.DatafoxSettings.FirstOrDefault() ?? DatafoxSettings.DefaultSettings();
            }
        }

        /// <summary>
        /// Saves the configured datafox settings.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="settings">The DatafoxSettings which should be saved.</param>
        public void SaveDatafoxSettings(ITellaLinConnection connection, IDatafoxSettings settings)
        {
            this.TechLogService.LogMethodInvocation(this.GetType(), nameof(this.SaveDatafoxSettings), settings);

            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            // Reading the current row and saving the merge share one mapper and one transaction.
            using (var mapper = new LinqProvider(connection))
            using (var transaction = new Transaction(mapper.Mapper))
            {
                // Without a stored row, a fresh record is created and the incoming settings are
                // merged into it.
                DatafoxSettings dbSettings = mapper.DatafoxSettings.FirstOrDefault() ?? new DatafoxSettings();
                // The merge result replaces dbSettings, so the merged object returned by the
                // mapping is what gets saved.
                dbSettings = DatafoxSettingsMapping.MergeDatafoxSettings(dbSettings, settings);
                transaction.Mapper.FlatSave(dbSettings);

                transaction.Commit();
            }
        }
    }
}
