namespace TellaLin.Datafox.DataAccessLayer.Device
{
    using TellaLin.Datafox.DataAccessLayer.Datafox;

    /// <summary>
    /// One row of the device's personnel table: badge and the name shown on the display.
    /// </summary>
    public class PersonnelData
    {
        public string TransponderId { get; }
        public string Name { get; }

        public PersonnelData(string transponderId, string name)
        {
            this.TransponderId = StringHelper.Limit(transponderId, 64);
            this.Name = StringHelper.Limit(name, 40);
        }
    }
}
