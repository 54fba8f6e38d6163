namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// Search for <see cref="IDevice"/>
    /// </summary>
    public interface IDeviceSearch : IDevice
    {
        /// <summary>
        /// Gets or sets the value indicating whether a deviceUpload is requested.
        /// </summary>
        bool IsServiceRequested { get; set; }
    }
}
