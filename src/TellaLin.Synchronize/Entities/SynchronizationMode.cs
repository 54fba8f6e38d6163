namespace TellaLin.Synchronize.Entities
{
    /// <summary>
    /// This enum describes the mode in what data will be handled
    /// </summary>
    public enum SynchronizationMode
    {
        /// <summary>
        /// Time entries will be synchronized
        /// </summary>
        DownloadTimeEntries = 0,
        /// <summary>
        /// Projects will be synchronized
        /// </summary>
        DownloadProjects = 1,
        /// <summary>
        /// Time entries will be uploaded
        /// </summary>
        UploadTimeEntries = 2,
        /// <summary>
        /// Projects will be uploaded
        /// </summary>
        UploadProjects = 3
    }
}
