namespace TellaLin.Datafox.DataAccessLayer.Device
{
    using TellaLin.Datafox.DataAccessLayer.Datafox;

    /// <summary>
    /// One row of the device's project table; <see cref="TransponderId"/> is set for user-project rows.
    /// </summary>
    public class ProjectData
    {
        public string ProjectBarcode { get; }
        public string Name { get; }
        public string TransponderId { get; }

        public ProjectData(string projectBarcode, string name, string transponderId = null)
        {
            this.ProjectBarcode = StringHelper.Limit(projectBarcode, 32);
            this.Name = StringHelper.Limit(name, 40);
            this.TransponderId = transponderId;
        }
    }
}
