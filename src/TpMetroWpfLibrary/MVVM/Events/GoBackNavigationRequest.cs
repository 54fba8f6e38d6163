namespace TellaLin.MVVM.Events
{
    /// <summary>Asks the controller to show the previous page of the content frame.</summary>
    public class GoBackNavigationRequest
    {
    }
}
