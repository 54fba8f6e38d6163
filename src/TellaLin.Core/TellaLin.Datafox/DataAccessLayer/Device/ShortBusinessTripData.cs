namespace TellaLin.Datafox.DataAccessLayer.Device
{
    using TellaLin.Datafox.DataAccessLayer.Datafox;

    /// <summary>
    /// One task of the short business trip project, offered on the device.
    /// </summary>
    public class ShortBusinessTripData
    {
        public string TaskBarcode { get; }
        public string Name { get; }

        public ShortBusinessTripData(string taskBarcode, string name)
        {
            this.TaskBarcode = StringHelper.Limit(taskBarcode, 32);
            this.Name = StringHelper.Limit(name, 40);
        }
    }
}
