using System;

namespace TellaLin.Wpf.Common.UI.NavigationEvents
{
    /// <summary>Opens the work models of a user; <see cref="DialogResult"/> tells whether they were saved.</summary>
    public class NavigateToEditWorkdayModels
    {
        public NavigateToEditWorkdayModels(Guid userId)
        {
            UserId = userId;
        }

        public Guid UserId { get; }

        public bool DialogResult { get; set; }
    }
}
