/*
 * Read-only holder of a customer barcode and a name, each passed through StringHelper.Limit in the
 * constructor.
 */
namespace TellaLin.Datafox.DataAccessLayer.Device
{
    using TellaLin.Datafox.DataAccessLayer.Datafox;

    public class CustomerData
    {
        public string CustomerBarcode { get; }
        public string Name { get; }

        public CustomerData(string customerBarcode, string name)
        {
            // The barcode uses the limit 32 and the name uses 40; the values are stored as Limit
            // returns them.
            this.CustomerBarcode = StringHelper.Limit(customerBarcode, 32);
            this.Name = StringHelper.Limit(name, 40);
        }
    }
}
