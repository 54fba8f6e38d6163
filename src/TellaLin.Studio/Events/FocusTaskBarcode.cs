namespace TellaLin.Studio.Events
{
    /// <summary>
    /// Event for focus the task barcode field 
    /// </summary>
    public class FocusTaskBarcode
    {
    }
}
