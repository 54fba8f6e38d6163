namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>Asks the customer lists to reload.</summary>
    public class UpdateCustomerList
    {
    }

    /// <summary>Asks the project lists to reload.</summary>
    public class UpdateProjectList
    {
    }

    /// <summary>Asks the project selection to reload the projects below the chosen parent.</summary>
    public class UpdateDependentProjectList
    {
    }

    /// <summary>Asks the check-in/out protocol to reload.</summary>
    public class UpdateCheckInOutProtocol
    {
    }
}
