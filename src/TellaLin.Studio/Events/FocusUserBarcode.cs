namespace TellaLin.Studio.Events
{
    /// <summary>
    /// Event for focus the staff member barcode field 
    /// </summary>
    public class FocusUserBarcode
    {
    }
}
