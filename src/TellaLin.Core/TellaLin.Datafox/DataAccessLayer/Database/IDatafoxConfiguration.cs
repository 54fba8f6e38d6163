using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// Represents Datafox setting Data Access Object.
    /// </summary>
    public interface IDatafoxConfiguration
    {
        /// <summary>
        /// Loads the current Datafox settings from database and returns it.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <returns>The <see cref="IDatafoxSettings" />.</returns>
        IDatafoxSettings LoadDatafoxSettings(ITellaLinConnection connection);

        /// <summary>
        /// Saves the current Datafox settings to database.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="settings">The <see cref="IDatafoxSettings" /> to save.</param>
        void SaveDatafoxSettings(ITellaLinConnection connection, IDatafoxSettings settings);
    }
}
