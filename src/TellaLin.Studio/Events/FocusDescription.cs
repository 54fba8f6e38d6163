namespace TellaLin.Studio.Events
{
    /// <summary>
    /// Event for focus the description field
    /// </summary>
    public class FocusDescription
    {
    }
}
