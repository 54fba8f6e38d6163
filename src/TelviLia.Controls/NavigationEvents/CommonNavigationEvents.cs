using System;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;

namespace TellaLin.Wpf.Common.UI.NavigationEvents
{
    /// <summary>Opens the dialog for a new customer.</summary>
    public class NavigateToAddCustomer
    {
        public NavigateToAddCustomer(TpAuthentication authentication)
        {
            Authentication = authentication;
        }

        public TpAuthentication Authentication { get; }

        public bool DialogResult { get; set; }
    }

    /// <summary>Opens the dialog editing the customer with the given id.</summary>
    public class NavigateToEditCustomer
    {
        public NavigateToEditCustomer(TpAuthentication authentication, Guid customerId)
        {
            Authentication = authentication;
            CustomerId = customerId;
        }

        public TpAuthentication Authentication { get; }

        public Guid CustomerId { get; }

        public bool DialogResult { get; set; }
    }

    /// <summary>Lets the user pick a customer; the dialog fills in <see cref="Result"/>.</summary>
    public class NavigateToSelectCustomer
    {
        public NavigateToSelectCustomer(Guid selectedCustomerId)
        {
            SelectedCustomerId = selectedCustomerId;
        }

        public Guid SelectedCustomerId { get; }

        public CustomerDto Result { get; set; }

        public bool DialogResult { get; set; }
    }

    /// <summary>Opens the dialog for a new project; the dialog fills in <see cref="Result"/>.</summary>
    public class NavigateToCreateProject
    {
        public NavigateToCreateProject(TpAuthentication authentication)
        {
            Authentication = authentication;
        }

        public TpAuthentication Authentication { get; }

        public ProjectDto Result { get; set; }

        public bool DialogResult { get; set; }
    }

    /// <summary>Opens the dialog editing the project with the given id.</summary>
    public class NavigateToEditProject
    {
        public NavigateToEditProject(TpAuthentication authentication, Guid projectId)
        {
            Authentication = authentication;
            ProjectId = projectId;
        }

        public TpAuthentication Authentication { get; }

        public Guid ProjectId { get; }

        public bool DialogResult { get; set; }
    }

    /// <summary>Lets the user pick a project valid at the reference date; the dialog fills in <see cref="Result"/>.</summary>
    public class NavigateToSelectProject
    {
        public NavigateToSelectProject(Guid selectedProjectId, DateTime? referenceDate)
        {
            SelectedProjectId = selectedProjectId;
            ReferenceDate = referenceDate;
        }

        public Guid SelectedProjectId { get; }

        public DateTime? ReferenceDate { get; }

        public ProjectDto Result { get; set; }

        public bool DialogResult { get; set; }
    }
}
