namespace TellaLin.TelviLia.Controls.Events
{
    /// <summary>Asks the member lists of an open project dialog to refresh.</summary>
    public class UpdateMembers
    {
    }

    /// <summary>Shows or hides the project selection row of the customer assignment dialog.</summary>
    public class ShowHideProjectSelection
    {
        public ShowHideProjectSelection(bool isProjectSelectionVisible)
        {
            IsProjectSelectionVisible = isProjectSelectionVisible;
        }

        public bool IsProjectSelectionVisible { get; }
    }

    /// <summary>Asks the licence window to refilter its user licence list.</summary>
    public class RefreshUserLicensesList
    {
    }
}
