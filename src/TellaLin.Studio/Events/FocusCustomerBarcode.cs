namespace TellaLin.Studio.Events
{
    /// <summary>
    /// Event for focus the customer barcode field 
    /// </summary>
    public class FocusCustomerBarcode
    {
    }
}
