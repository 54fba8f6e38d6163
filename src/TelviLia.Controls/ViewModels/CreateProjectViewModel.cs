/*
 * Lets the user create a project from a mandatory id, an optional description, code and parent
 * project, and an optional default customer. InitializePage keeps the navigation message and loads
 * a first page of projects and customers. UpdateProjects and UpdateCustomers also act as the
 * autocomplete filters for those lists. On OK, the project is created through an asynchronous
 * Begin/End service call. If a customer is selected, the returned project is saved a second time
 * with that customer before the result goes onto the message and the base OK command runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Common.UI.Controls;
using TellaLin.Wpf.Common.UI.Controls.AutoCompleteTextBox;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.Mappings;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using TellaLin.Wpf.Common.UI.Resources;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>
    /// Definiert das ViewModel für <see cref="CreateProjectView"/>.
    /// </summary>
    public class CreateProjectViewModel : TpViewModelBase
    {
        /// <summary>
        /// These are factories, not service instances: every read of ProjectService or
        /// CustomerService calls the factory again, so with the default factories each access is a
        /// new lookup in the IoC kernel.
        /// </summary>
        private readonly Func<ProjectServiceDelegate> projectService;
        private readonly Func<CustomerServiceDelegate> customerService;

        /// <summary>
        /// Set only when InitializePage receives a NavigateToCreateProject; the OK command writes
        /// the created project into its Result, which is how the created project is handed back
        /// through the message.
        /// </summary>
        private NavigateToCreateProject message;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="CreateProjectViewModel"/>.
        /// </summary>
        public CreateProjectViewModel()
            : this(projectServiceFunc: null,
                customerServiceFunc: null)
        {
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="CreateProjectViewModel"/>.
        /// </summary>
        public CreateProjectViewModel(
            Func<ProjectServiceDelegate> projectServiceFunc,
            Func<CustomerServiceDelegate> customerServiceFunc)
            : base(null, null, null)
        {
            // A null factory falls back to a kernel lookup, which is the path the parameterless
            // constructor always takes; callers of this constructor can supply their own factories
            // instead.
            projectService = projectServiceFunc ?? (() => IoC.Kernel.Get<ProjectServiceDelegate>());
            customerService = customerServiceFunc ?? (() => IoC.Kernel.Get<CustomerServiceDelegate>());
        }

        /// <summary>
        /// Holt die <see cref="projectService" />.
        /// </summary>
        public ProjectServiceDelegate ProjectService => projectService();

        /// <summary>
        /// Holt die <see cref="customerService" />.
        /// </summary>
        public CustomerServiceDelegate CustomerService => customerService();

        /// <summary>
        /// Initialisiert diese Instanz
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <inheritdoc />
        public override void InitializePage(object extraData)
        {
            // The base page initialization runs before any of this class's state is set, for every
            // kind of extraData.
            base.InitializePage(extraData);

            // For null or any other extraData type the method stops here, leaving Authentication
            // and the message unset and skipping the initial searches.
            var message = extraData as NavigateToCreateProject;
            if (message == null)
            {
                return;
            }

            this.message = message;
            Authentication = message.Authentication;

            // An empty search text with a no-op callback loads the first page, at most MaxPageSize
            // items, of each list; both calls return at once and the lists are filled when the
            // service replies.
            UpdateProjects(string.Empty, () => { });
            UpdateCustomers(string.Empty, () => { });
        }

        /// <summary>
        /// Holt oder setzt die neue Projekt-Id
        /// </summary>
        public string NewProjectId
        {
            get { return GetPropertyValue(() => NewProjectId); }
            set { SetPropertyValue(() => NewProjectId, value); }
        }

        /// <summary>
        /// Holt oder setzt die neue Projekt-Description
        /// </summary>
        public string NewProjectDescription
        {
            get { return GetPropertyValue(() => NewProjectDescription); }
            set { SetPropertyValue(() => NewProjectDescription, value); }
        }

        /// <summary>
        /// Holt oder setzt die neue Projekt-Code
        /// </summary>
        public string NewProjectCode
        {
            get { return GetPropertyValue(() => NewProjectCode); }
            set { SetPropertyValue(() => NewProjectCode, value); }
        }

        /// <summary>
        /// Holt oder setzt gefundene Projekte.
        /// </summary>
        public ObservableCollection<ProjectItem> Projects
        {
            get { return GetPropertyValue(() => Projects); }
            set { SetPropertyValue(() => Projects, value); }
        }

        /// <summary>
        /// Holt oder setzt ein gewähltes Projekt
        /// </summary>
        public ProjectItem SelectedProject
        {
            get { return GetPropertyValue(() => SelectedProject); }
            set { SetPropertyValue(() => SelectedProject, value); }
        }

        /// <summary>
        /// Holt oder setzt gefundene Kunden.
        /// </summary>
        public ObservableCollection<CustomerItem> Customers
        {
            get { return GetPropertyValue(() => Customers); }
            set { SetPropertyValue(() => Customers, value); }
        }

        /// <summary>
        /// Holt oder setzt einen gewähltes Kunden
        /// </summary>
        public CustomerItem SelectedCustomer
        {
            get { return GetPropertyValue(() => SelectedCustomer); }
            set { SetPropertyValue(() => SelectedCustomer, value); }
        }

        /// <summary>
        /// Holt einen Ausdruck der die FilterMethode für die Projekte enthält.
        /// </summary>
        public AutoCompleteFilterDelegate ProjectFilter
        {
            // The method group converts to the delegate, so the autocomplete control calls
            // UpdateProjects with its text and a callback that runs after Projects has been
            // replaced.
            get { return UpdateProjects; }
        }

        /// <summary>
        /// Holt einen Ausdruck der die FilterMethode für die Kunden enthält.
        /// </summary>
        public AutoCompleteFilterDelegate CustomerFilter
        {
            get { return UpdateCustomers; }
        }

        #region Commands

        /// <inheritdoc />
        public override void CanExecuteOkDialogCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            base.CanExecuteOkDialogCommand(sender, eventArgs);
            // ANDs onto the base result: OK is enabled only if the base allows it and the
            // permissions contain "projects@manage"; a null Authentication gives false through the
            // ?? operator.
            eventArgs.CanExecute &= Authentication?.Permissions.Contains("projects@manage") ?? false;
        }

        /// <inheritdoc />
        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Published before the property values below are read into the create request.
            EventAggregator.PublishMessage(new TpForceBindingUpdateEvent());

            IsLoading = true;

            // SelectedProject?.Id sends null when no parent project is chosen; the lambda runs as
            // the completion callback once the service call finishes.
            ProjectService.Invoke(s => s.BeginCreateProject(
                Authentication,
                NewProjectId,
                NewProjectDescription,
                NewProjectCode,
                SelectedProject?.Id,
                async =>
                {
                    TpFault fault = null;
                    TellaLin.Core.Services.ProjectService.Dto.ProjectDto result = null;

                    // The End call runs inside SecuredWebCall and assigns result and fault from
                    // within the lambda; the returned flag together with fault decides in
                    // EvaluateFault whether to continue.
                    var isSecuredWebCall = base.SecuredWebCall(s, () => { result = s.EndCreateProject(out fault, async); });

                    // Cleared before the outcome is checked, so the loading state ends on failure
                    // as well as success.
                    IsLoading = false;

                    // Only a successful create continues. With a customer chosen, the dialog
                    // closes only after the second save in SetDefaultCustomer succeeds; otherwise
                    // the result is stored and the dialog closes at once.
                    if (EvaluateFault(isSecuredWebCall, fault, OkDialogCommand, Authentication))
                    {
                        if (SelectedCustomer != null)
                        {
                            SetDefaultCustomer(
                                result,
                                SelectedCustomer,
                                () =>
                                {
                                    message.Result = result;
                                    base.ExecuteOkDialogCommand(sender, eventArgs);
                                });
                        }
                        else
                        {
                            message.Result = result;
                            base.ExecuteOkDialogCommand(sender, eventArgs);
                        }
                    }
                },
                null));
        }

        /// <summary>
        /// A second round trip: it modifies the DTO returned by the create call, setting the
        /// customer and IsOrderBased to true, then saves it, and runs action only if that save
        /// passes EvaluateFault.
        /// </summary>
        private void SetDefaultCustomer(
            TellaLin.Core.Services.ProjectService.Dto.ProjectDto result, CustomerItem selectedCustomer, Action action)
        {
            IsLoading = true;

            result.Customer = selectedCustomer.Customer;
            result.IsOrderBased = true;

            this.ProjectService.Invoke(s => s.BeginSaveProject(Authentication, result,
                async =>
                {
                    TpFault fault = null;

                    // The value returned by EndSaveProject is not used; only the fault and the
                    // SecuredWebCall flag matter here.
                    var isSecuredWebCall = base.SecuredWebCall(s, () => { s.EndSaveProject(out fault, async); });

                    IsLoading = false;

                    if (EvaluateFault(isSecuredWebCall, fault, OkDialogCommand, Authentication))
                    {
                        action();
                    }
                }, null));
        }

        /// <inheritdoc />
        public override Dictionary<string, string> ValidateViewModel()
        {
            // Adds to the base dictionary, keyed by property name; NewProjectId is the only field
            // this class makes mandatory, and a whitespace-only id such as "  " passes because
            // only null or empty is checked.
            var retMessage = base.ValidateViewModel();

            if (string.IsNullOrEmpty(NewProjectId))
            {
                retMessage.Add(nameof(NewProjectId), string.Format(CoreStrings.MandatoryField, ProjectTasksView.ProjectId));
            }

            return retMessage;
        }
        #endregion

        #region Actions
        /// <summary>
        /// Sucht die Projekte, die dem Suchstring entsprechen.
        /// </summary>
        /// <param name="searchValue">Der Suchstring</param>
        /// <param name="resultAction">Die Aktion, die nach der Suche ausgeführt wird.</param>
        public void UpdateProjects(string searchValue, Action resultAction)
        {
            // Paged search across all project life cycles without task data, so an autocomplete
            // request returns at most MaxPageSize projects.
            var searchDto = new TellaLin.Core.Services.ProjectService.Dto.ProjectSearchDto()
            {
                GenericSearch = searchValue,
                UsePaging = true,
                PageSize = MaxPageSize,
                EnrichWithTasks = false,
                ProjectLifeCycle = TellaLin.Enums.Projects.ProjectLifeCycle.All
            };

            ProjectService.Invoke(
               s => s.BeginSearchAuthorizedProjects(Authentication, searchDto,
               async =>
               {
                   var foundProjects = new List<TellaLin.Core.Services.ProjectService.Dto.ProjectDto>();
                   TpFault fault = null;

                   var isSecuredWebCall = base.SecuredWebCall(s, () => { foundProjects = s.EndSearchAuthorizedProjects(out fault, async); });

                   // Passes no command, unlike the OK path; on failure Projects keeps its old
                   // contents and resultAction is never called.
                   if (EvaluateFault(isSecuredWebCall, fault, null, Authentication))
                   {
                       // Replaces the whole collection rather than editing it, so bindings see a
                       // change of the Projects property itself.
                       Projects = foundProjects.Select(c => c.ToProjectItem()).ToObservableCollection();
                       resultAction();
                   }
               }, null));
        }

        /// <summary>
        /// Sucht die aktiven Kunden, die dem Suchstring entsprechen.
        /// </summary>
        /// <param name="searchValue">Der Suchstring</param>
        /// <param name="resultAction">Die Aktion, die nach der Suche ausgeführt wird.</param>
        public void UpdateCustomers(string searchValue, Action resultAction)
        {
            // Unlike the project search, no life-cycle filter is set here; the choice of active
            // customers comes only from the service method called below.
            var searchDto = new TellaLin.Core.Services.CustomerService.Dto.CustomerSearchDto()
            {
                GenericSearch = searchValue,
                UsePaging = true,
                PageSize = MaxPageSize
            };

            CustomerService.Invoke(
               s => s.BeginSearchActiveCustomers(Authentication, searchDto,
               async =>
               {
                   var foundCustomers = new List<TellaLin.Core.Services.CustomerService.Dto.CustomerDto>();
                   TpFault fault = null;

                   var isSecuredWebCall = base.SecuredWebCall(s, () => { foundCustomers = s.EndSearchActiveCustomers(out fault, async); });

                   // Same gate as for projects: on failure Customers is left unchanged and the
                   // callback is skipped.
                   if (EvaluateFault(isSecuredWebCall, fault, null, Authentication))
                   {
                       // A new collection is assigned each time, so the selection list is rebuilt
                       // from the latest search result.
                       Customers = foundCustomers.Select(c => c.ToCustomerItem()).ToObservableCollection();
                       resultAction();
                   }
               }, null));
        }
        #endregion
    }
}
