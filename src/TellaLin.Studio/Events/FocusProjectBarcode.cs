namespace TellaLin.Studio.Events
{
    /// <summary>
    /// Event for focus the project barcode field 
    /// </summary>
    public class FocusProjectBarcode
    {
    }
}
