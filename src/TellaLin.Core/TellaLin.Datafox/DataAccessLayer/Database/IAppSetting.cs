using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// Represents an app setting.
    /// </summary>
    public interface IAppSetting : IEntity
    {
        /// <summary>
        /// Gets or sets the setting's key.
        /// </summary>
        string Key { get; set; }

        /// <summary>
        /// Gets or sets the setting's value.
        /// </summary>
        string Value { get; set; }
    }
}
