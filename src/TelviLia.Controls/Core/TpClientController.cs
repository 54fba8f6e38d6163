/*
 * Turns navigation messages from the event aggregator into windows, pages and dialogs. Most
 * handlers create a window and take a view model from the one locator. ShowDialog binds the window
 * to that view model, passes the message to InitializePage and shows the window modally; the
 * confirmation goes back onto the message. Assistant steps are instead pack URIs inside this
 * assembly, and OnNavigated gives those pages a missing view model by looking up the page class
 * name in PageViewModels. File dialogs, message boxes and websites are served directly. Back
 * navigation and forced binding updates go to the inherited handlers.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;
using TellaLin.Datafox.Client.NavigationEvents;
using TellaLin.Datafox.Client.ViewModels;
using TellaLin.Enums.Groups;
using TellaLin.TelviLia.Controls.Controls.Documents;
using TellaLin.Metro.Wpf.Controller;
using TellaLin.MVVM.EventAggregation;
using TellaLin.MVVM.Events;
using TellaLin.MVVM.ViewModels;
using TellaLin.TelviLia.Controls.CustomFieldsEditor;
using TellaLin.TelviLia.Controls.Events;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.TelviLia.Controls.NavigationEvents.Marker;
using TellaLin.TelviLia.Controls.NavigationEvents.Updates;
using TellaLin.TelviLia.Controls.Windows;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.NavigationEvents;

namespace TellaLin.TelviLia.Controls.Core
{
    /// <summary>
    /// Opens the client's window for each navigation message and hands the window's view model the
    /// message; the pages of the assistant windows are shown in the frame of the open window.
    /// </summary>
    public class TpClientController : BaseController,
        IHandleMessage<SaveFileDialogEvent>, IHandleMessage<OpenFileDialogEvent>,
        IHandleMessage<NavigateToAssignCustomer>, IHandleMessage<NavigateToChangeMarker>, IHandleMessage<NavigateToChooseProductLine>,
        IHandleMessage<NavigateToCreateWorkmodel>, IHandleMessage<NavigateToCustomFields>, IHandleMessage<NavigateToDSGVDataDeletion>,
        IHandleMessage<NavigateToDSGVOSecurityQuestion>, IHandleMessage<NavigateToDatevExportLODAS>, IHandleMessage<NavigateToDatevExportLohnUndGehalt>,
        IHandleMessage<NavigateToDepartmentsView>, IHandleMessage<NavigateToDiamantSoftwareExport>, IHandleMessage<NavigateToDocumentStore>,
        IHandleMessage<NavigateToDownloadICSFile>, IHandleMessage<NavigateToEditCountry>, IHandleMessage<NavigateToEditHolidays>,
        IHandleMessage<NavigateToEditMonthlySummary>, IHandleMessage<NavigateToEditProjectMember>, IHandleMessage<NavigateToEditPublicHoliday>,
        IHandleMessage<NavigateToEditRegion>, IHandleMessage<NavigateToEditTask>, IHandleMessage<NavigateToEditUserProfile>,
        IHandleMessage<NavigateToEditYearlySummary>, IHandleMessage<NavigateToGfpImpulsExport>, IHandleMessage<NavigateToInSoftwareExport>,
        IHandleMessage<NavigateToInfoDialog>, IHandleMessage<NavigateToSBSLohnPlusExport>, IHandleMessage<NavigateToEditCustomField>,
        IHandleMessage<NavigateToAddCustomer>, IHandleMessage<NavigateToEditCustomer>, IHandleMessage<NavigateToEditProject>,
        IHandleMessage<NavigateToSelectProject>, IHandleMessage<NavigateToEditTimeEntry>,
        IHandleMessage<NavigateToUpdateWindow>, IHandleMessage<NavigateToCheckUpdatePage>, IHandleMessage<NavigateToDownloadUpdatePage>,
        IHandleMessage<NavigateToSetMarkerPage>, IHandleMessage<NavigateToShowMarkerResultPage>,
        IHandleMessage<NavigateToTransponder>, IHandleMessage<NavigateToTransponderOverview>,
        IHandleMessage<NavigateToTerminal>, IHandleMessage<NavigateToTerminalOverview>, IHandleMessage<NavigateToAddManualTerminal>,
        IHandleMessage<NavigateToEditTerminal>, IHandleMessage<NavigateToAddNewTerminal>, IHandleMessage<NavigateToAddAutomaticTerminal>, IHandleMessage<NavigateToChooseDeviceHelp>, IHandleMessage<NavigateToDeviceHelp>, IHandleMessage<NavigateToUpdateTerminal>,
        IHandleMessage<NavigateToShowTerminalProtocol>, IHandleMessage<NavigateToInformationalTextsOverview>,
        IHandleMessage<NavigateToTeamsView>, IHandleMessage<NavigateToEditUserGroup>, IHandleMessage<NavigateToChangeReportFilter>, IHandleMessage<NavigateToCreateFolder>,
        IHandleMessage<NavigateToSaveReportFilter>, IHandleMessage<NavigateToOrganizeReportFilter>, IHandleMessage<NavigateToProjects>,
        IHandleMessage<NavigateToBranchesView>, IHandleMessage<NavigateToCheckInOutProtocol>, IHandleMessage<NavigateToCreateProject>,
        IHandleMessage<NavigateToEditCommonTasks>, IHandleMessage<NavigateToSelectCustomer>, IHandleMessage<NavigateToUpgradeOffer>,
        IHandleMessage<NavigateToAdminSetCoreTimes>, IHandleMessage<NavigateToAddApplicationLicense>, IHandleMessage<NavigateToBindDeviceId>,
        IHandleMessage<GoBackPageNavigationRequest>,
        IHandleMessage<TpForceBindingUpdateEvent>,
        IHandleMessage<NavigateToStartupUserProfile>, IHandleMessage<NavigateToMigrateDatabaseEvent>, IHandleMessage<NavigateToCreateUserProfile>, IHandleMessage<OpenWebsiteEvent>, IHandleMessage<MessageBoxEvent>
    {
        // This is the prefix of a WPF pack URI into the TelviLia.Controls assembly. For example,
        // "Windows/Updates/CheckUpdatePage.xaml" becomes
        // "/TelviLia.Controls;component/Windows/Updates/CheckUpdatePage.xaml".
        private const string PagePath = "/TelviLia.Controls;component/";

        // Every view model this controller hands to a window or page comes from this one instance.
        // OnNavigated reads its properties by name through reflection, so a renamed property must
        // also change in PageViewModels.
        private readonly TpClientViewModelLocator locator = new TpClientViewModelLocator();

        // Most handlers below follow this pattern. ShowDialog gives true only when the window
        // closes with DialogResult true. That flag is stored on the message object, where the code
        // that published it can read it.
        public void Handle(NavigateToAssignCustomer message) => message.DialogResult = ShowDialog(new AssignCustomerWindow(), locator.AssignCustomerViewModel, message);

        public void Handle(NavigateToChangeMarker message) => message.DialogResult = ShowDialog(new ChangeMarkerWindow(), locator.ChangeMarkerViewModel, message);

        public void Handle(NavigateToChooseProductLine message) => message.DialogResult = ShowDialog(new ProductLineWindow(), locator.ProductLineViewModel, message);

        public void Handle(NavigateToCreateWorkmodel message) => message.DialogResult = ShowDialog(new EditWorkmodelWindow(), locator.CreateWorkmodelViewModel, message);

        public void Handle(NavigateToCustomFields message) => message.DialogResult = ShowDialog(new CustomFieldsWindow(), locator.CustomFieldsViewModel, message);

        public void Handle(NavigateToDSGVDataDeletion message) => message.DialogResult = ShowDialog(new DSGVODataDeletionWindow(), locator.DSGVODataDeletionViewModel, message);

        public void Handle(NavigateToDSGVOSecurityQuestion message) => message.DialogResult = ShowDialog(new DSGVOSecurityWindow(), locator.DSGVOSecurityViewModel, message);

        // The export handlers differ only in window and view model. Each returns whether the user
        // confirmed the export window.
        public void Handle(NavigateToDatevExportLODAS message) => message.DialogResult = ShowDialog(new DatevExportToLodasWindow(), locator.DatevExportToLodasViewModel, message);

        public void Handle(NavigateToDatevExportLohnUndGehalt message) => message.DialogResult = ShowDialog(new DatevExportLohnUndGehaltWindow(), locator.DatevExportToLohnUndGehaltViewModel, message);

        // Here the result of ShowDialog is dropped and the message's DialogResult is left as it
        // was. The same holds for every handler below that calls ShowDialog without an assignment.
        public void Handle(NavigateToDepartmentsView message) => ShowDialog(new DepartmentsWindow(), locator.DepartmentsViewModel, message);

        public void Handle(NavigateToDiamantSoftwareExport message) => message.DialogResult = ShowDialog(new DiamantSoftwareExportWindow(), locator.DiamantSoftwareExportViewModel, message);

        public void Handle(NavigateToDocumentStore message) => message.DialogResult = ShowDialog(new DocumentStoreWindow(), locator.DocumentStoreViewModel, message);

        public void Handle(NavigateToDownloadICSFile message) => message.DialogResult = ShowDialog(new DownloadICSFileWindow(), locator.DownloadICSFileViewModel, message);

        public void Handle(NavigateToEditCountry message) => message.DialogResult = ShowDialog(new EditCountryWindow(), locator.EditCountryViewModel, message);

        public void Handle(NavigateToEditHolidays message) => message.DialogResult = ShowDialog(new EditHolidaysWindow(), locator.EditHolidaysViewModel, message);

        public void Handle(NavigateToEditMonthlySummary message) => message.DialogResult = ShowDialog(new EditMonthlySummaryWindow(), locator.MonthlySummaryViewModel, message);

        public void Handle(NavigateToEditProjectMember message) => message.DialogResult = ShowDialog(new EditProjectMemberWindow(), locator.EditProjectMemberViewModel, message);

        public void Handle(NavigateToEditPublicHoliday message) => message.DialogResult = ShowDialog(new EditPublicHolidayWindow(), locator.EditPublicHolidayViewModel, message);

        public void Handle(NavigateToEditRegion message) => message.DialogResult = ShowDialog(new EditRegionWindow(), locator.EditRegionViewModel, message);

        public void Handle(NavigateToEditTask message) => message.DialogResult = ShowDialog(new EditTaskWindow(), locator.EditTaskViewModel, message);

        public void Handle(NavigateToEditUserProfile message) => message.DialogResult = ShowDialog(new EditUserProfileWindow(), locator.EditUserProfileViewModel, message);

        public void Handle(NavigateToEditYearlySummary message) => message.DialogResult = ShowDialog(new EditYearlySummaryWindow(), locator.YearlySummaryViewModel, message);

        public void Handle(NavigateToGfpImpulsExport message) => message.DialogResult = ShowDialog(new ExportToGfpImpulsLohnUndGehaltWindow(), locator.ExportToGfpImpulsLohnUndGehaltViewModel, message);

        public void Handle(NavigateToInSoftwareExport message) => message.DialogResult = ShowDialog(new InSoftwareExportWindow(), locator.InSoftwareExportViewModel, message);

        public void Handle(NavigateToInfoDialog message) => message.DialogResult = ShowDialog(new InfoDialogWindow(), locator.InfoDialogViewModel, message);

        public void Handle(NavigateToSBSLohnPlusExport message) => message.DialogResult = ShowDialog(new ExportToSBSLohnPlusWindow(), locator.ExportToSBSLohnPlusViewModel, message);

        public void Handle(NavigateToEditCustomField message) => message.DialogResult = ShowDialog(new EditCustomFieldWindow(), locator.EditCustomFieldViewModel, message);

        // Adding and editing a customer open the same window with the same view model. Only the
        // message type handed to InitializePage differs.
        public void Handle(NavigateToAddCustomer message) => message.DialogResult = ShowDialog(new EditCustomerWindow(), locator.EditCustomerViewModel, message);

        public void Handle(NavigateToEditCustomer message) => message.DialogResult = ShowDialog(new EditCustomerWindow(), locator.EditCustomerViewModel, message);

        public void Handle(NavigateToEditProject message) => message.DialogResult = ShowDialog(new EditProjectWindow(), locator.EditProjectViewModel, message);

        public void Handle(NavigateToSelectProject message) => message.DialogResult = ShowDialog(new SelectProjectWindow(), locator.SelectProjectViewModel, message);

        // The time-entry window is shown modally, and nothing comes back onto the message here.
        public void Handle(NavigateToEditTimeEntry message) => ShowDialog(new EditTimeEntryWindow(), locator.ClientEditTimeEntryViewModel, message);

        // The update window is shown modally. Its check and download steps are the page handlers
        // right below.
        public void Handle(NavigateToUpdateWindow message) => ShowDialog(new UpdateWindow(), locator.UpdateWindowViewModel, message);

        // Page handlers join PagePath with a relative path and pass the URI and the message to the
        // inherited NavigateToPage. No view model is set here: OnNavigated supplies it from
        // PageViewModels once the page is shown.
        public void Handle(NavigateToCheckUpdatePage message) => NavigateToPage(PagePath + "Windows/Updates/CheckUpdatePage.xaml", message);

        public void Handle(NavigateToDownloadUpdatePage message) => NavigateToPage(PagePath + "Windows/Updates/DownloadUpdatePage.xaml", message);

        // The marker steps are pages too, and get SetMarkerViewModel and ShowMarkerResultViewModel
        // through PageViewModels.
        public void Handle(NavigateToSetMarkerPage message) => NavigateToPage(PagePath + "Windows/Marker/SetMarkerPage.xaml", message);

        public void Handle(NavigateToShowMarkerResultPage message) => NavigateToPage(PagePath + "Windows/Marker/ShowMarkerResultPage.xaml", message);

        public void Handle(NavigateToTeamsView message) => ShowDialog(new TeamsWindow(), locator.TeamsViewModel, message);

        // The editor is chosen by GroupType. Team and Department each get their own window and
        // view model.
        public void Handle(NavigateToEditUserGroup message)
        {
            switch (message.GroupType)
            {
                case GroupType.Team:
                    message.DialogResult = ShowDialog(new EditTeamWindow(), locator.EditTeamViewModel, message);
                    break;
                case GroupType.Department:
                    message.DialogResult = ShowDialog(new EditDepartmentWindow(), locator.EditDepartmentViewModel, message);
                    break;
                default:
                    // Any GroupType other than Team or Department opens the branch editor.
                    message.DialogResult = ShowDialog(new EditBranchWindow(), locator.EditBranchViewModel, message);
                    break;
            }
        }

        // Changing and saving a report filter share SaveReportFilterWindow but get different view
        // models. So what the window does follows the view model it is bound to.
        public void Handle(NavigateToChangeReportFilter message) => message.DialogResult = ShowDialog(new SaveReportFilterWindow(), locator.ChangeReportFilterViewModel, message);

        public void Handle(NavigateToSaveReportFilter message) => message.DialogResult = ShowDialog(new SaveReportFilterWindow(), locator.SaveReportFilterViewModel, message);

        public void Handle(NavigateToOrganizeReportFilter message) => message.DialogResult = ShowDialog(new OrganizeReportFilterWindow(), locator.OrganizeReportFilterViewModel, message);

        public void Handle(NavigateToProjects message) => ShowDialog(new ProjectsWindow(), locator.ProjectsViewModel, message);

        public void Handle(NavigateToCreateFolder message) => message.DialogResult = ShowDialog(new CreateFolderWindow(), locator.CreateFolderViewModel, message);

        public void Handle(NavigateToTransponder message) => ShowDialog(new TransponderWindow(), locator.TransponderViewModel, message);

        // The transponder and terminal overviews are pages. Their view models come from
        // PageViewModels, keyed by the page class names TransponderOverview and TerminalOverview.
        public void Handle(NavigateToTransponderOverview message) => NavigateToPage(PagePath + "Windows/Terminals/TransponderOverview.xaml", message);

        public void Handle(NavigateToTerminal message) => ShowDialog(new TerminalWindow(), locator.TerminalViewModel, message);

        public void Handle(NavigateToTerminalOverview message) => NavigateToPage(PagePath + "Windows/Terminals/TerminalOverview.xaml", message);

        public void Handle(NavigateToAddManualTerminal message) => NavigateToPage(PagePath + "Windows/Terminals/AddManualTerminal.xaml", message);

        // Editing a terminal opens the same AddManualTerminal page as adding one, so both end up
        // with AddManualTerminalViewModel. Only the message passed along differs.
        public void Handle(NavigateToEditTerminal message) => NavigateToPage(PagePath + "Windows/Terminals/AddManualTerminal.xaml", message);

        public void Handle(NavigateToAddNewTerminal message) => NavigateToPage(PagePath + "Windows/Terminals/AddNewTerminal.xaml", message);

        public void Handle(NavigateToAddAutomaticTerminal message) => NavigateToPage(PagePath + "Windows/Terminals/AddAutomaticTerminal.xaml", message);

        public void Handle(NavigateToChooseDeviceHelp message) => NavigateToPage(PagePath + "Windows/Terminals/ChooseDeviceHelp.xaml", message);

        public void Handle(NavigateToDeviceHelp message) => NavigateToPage(PagePath + "Windows/Terminals/DeviceHelp.xaml", message);

        public void Handle(NavigateToUpdateTerminal message) => NavigateToPage(PagePath + "Windows/Terminals/UpdateTerminal.xaml", message);

        // The protocol, informational texts and branches views are shown modally without a result
        // on the message.
        public void Handle(NavigateToShowTerminalProtocol message) => ShowDialog(new TerminalProtocolWindow(), locator.TerminalProtocolViewModel, message);

        public void Handle(NavigateToInformationalTextsOverview message) => ShowDialog(new InformationalTextsWindow(), locator.InformationalTextsViewModel, message);

        public void Handle(NavigateToBranchesView message) => ShowDialog(new BranchesWindow(), locator.BranchesViewModel, message);

        // The check-in/out protocol is a modal window whose confirmation is stored on the message
        // like the other dialogs.
        public void Handle(NavigateToCheckInOutProtocol message) => message.DialogResult = ShowDialog(new CheckInOutProtocolWindow(), locator.CheckInOutProtocolViewModel, message);

        public void Handle(NavigateToCreateProject message) => message.DialogResult = ShowDialog(new CreateProjectWindow(), locator.CreateProjectViewModel, message);

        public void Handle(NavigateToEditCommonTasks message) => message.DialogResult = ShowDialog(new CommonTasksWindow(), locator.CommonTasksViewModel, message);

        /// <summary>Shows the customer list; the first selected customer is the result.</summary>
        public void Handle(NavigateToSelectCustomer message)
        {
            // The view model is kept in a local so its selection can still be read after the modal
            // window has closed.
            var viewModel = locator.CustomerViewModel;
            var confirmed = ShowDialog(new CustomersWindow(), viewModel, message);
            // The first selected customer is taken even when the dialog was cancelled, so Result
            // can be set while DialogResult ends up false.
            message.Result = viewModel.SelectedCustomers.FirstOrDefault();
            // Example: confirming with no customer selected gives Result null and DialogResult
            // false. Confirming with two selected keeps the first and gives true.
            message.DialogResult = confirmed && message.Result != null;
        }

        public void Handle(NavigateToUpgradeOffer message) => message.DialogResult = ShowDialog(new UpgradeOfferWindow(), locator.UpgradeOfferViewModel, message);

        public void Handle(NavigateToAdminSetCoreTimes message) => message.DialogResult = ShowDialog(new AdminSetCoreTimesWindow(), locator.AdminSetCoreTimesViewModel, message);

        public void Handle(NavigateToAddApplicationLicense message) => message.DialogResult = ShowDialog(new AddApplicationLicenseWindow(), locator.AddApplicationLicenseViewModel, message);

        public void Handle(NavigateToBindDeviceId message) => message.DialogResult = ShowDialog(new BindClientToDeviceWindow(), locator.BindClientToDeviceViewModel, message);

        // This request is translated into a GoBackNavigationRequest for the inherited handler, so
        // both kinds of back request take the same path.
        public void Handle(GoBackPageNavigationRequest message) => Handle(new GoBackNavigationRequest());

        /// <summary>Published by every OK: the focused text box's last edit goes into its binding first.</summary>
        public void Handle(TpForceBindingUpdateEvent message) => Handle(new Metro.Wpf.Events.ForceBindingUpdateEvent());

        /// <summary>Shows the save dialog with the message's file name, extension and filter; hands back the choice.</summary>
        public void Handle(SaveFileDialogEvent message)
        {
            // A new dialog is built for every request, starting from the file name, default
            // extension and filter on the message.
            var dialog = new Microsoft.Win32.SaveFileDialog { FileName = message.FileName, DefaultExt = message.DefaultExt, Filter = message.Filter };
            // ShowDialog returns a bool? that is true when the user picked a file. The message
            // gets that value unchanged.
            message.Result = dialog.ShowDialog();
            // FileName and FilterIndex are copied back whatever the result, so callers look at
            // Result before using them. FilterIndex is one-based: choosing the first filter entry
            // gives 1.
            message.FileName = dialog.FileName;
            message.FilterIndex = dialog.FilterIndex;
        }

        /// <summary>Shows the open dialog with the message's file name, extension and filter; hands back the choice.</summary>
        public void Handle(OpenFileDialogEvent message)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { FileName = message.FileName, DefaultExt = message.DefaultExt, Filter = message.Filter };
            // This works like the save dialog, but only Result and FileName come back; the message
            // gets no filter index.
            message.Result = dialog.ShowDialog();
            message.FileName = dialog.FileName;
        }

        /// <summary>The logon; the view model hands the result to the message's callback.</summary>
        public void Handle(NavigateToStartupUserProfile message) => ShowDialog(new StartupUserProfileWindow(), locator.LogonViewModel, message);

        // The migration window is shown modally and no result is written onto the message.
        public void Handle(NavigateToMigrateDatabaseEvent message) => ShowDialog(new MigrateDatabaseWindow(), locator.MigrateDatabaseViewModel, message);

        public void Handle(NavigateToCreateUserProfile message) => message.DialogResult = ShowDialog(new CreateUserProfileWindow(), locator.CreateUserProfileViewModel, message);

        // A process is started for the message's URL, and nothing is written back onto the
        // message.
        public void Handle(OpenWebsiteEvent message) => Process.Start(message.Url);

        /// <summary>The view models' questions (the logon's update question among them).</summary>
        public void Handle(MessageBoxEvent message) => message.MessageBoxResult = MessageBox.Show(message.Message, message.Caption, message.Button, message.Image);

        /// <summary>Gives a shown page without a view model the one the locator hands out for it.</summary>
        protected override void OnNavigated(object sender, NavigationEventArgs e)
        {
            // All three conditions must hold: the content is a FrameworkElement, it has no
            // DataContext yet, and its class name (not the full name) is a key in PageViewModels.
            // Otherwise the page is left as it is.
            if (e.Content is FrameworkElement page && page.DataContext == null && PageViewModels.TryGetValue(page.GetType().Name, out var property))
            {
                // The locator property named in PageViewModels is read by reflection. For a
                // CheckUpdatePage this is the value of locator.CheckUpdateViewModel.
                page.DataContext = typeof(TpClientViewModelLocator).GetProperty(property).GetValue(locator);
            }

            // This runs after the DataContext has been set, so the base class already sees the
            // page with its view model.
            base.OnNavigated(sender, e);
        }

        // Maps a page class name to a locator property name. nameof ties each value to a locator
        // property that exists when this compiles. A page class missing from this table is shown
        // without a view model, and one entry serves both the add and the edit terminal messages.
        private static readonly Dictionary<string, string> PageViewModels = new Dictionary<string, string>
        {
            { "CheckUpdatePage", nameof(TpClientViewModelLocator.CheckUpdateViewModel) },
            { "DownloadUpdatePage", nameof(TpClientViewModelLocator.DownloadUpdateViewModel) },
            { "SetMarkerPage", nameof(TpClientViewModelLocator.SetMarkerViewModel) },
            { "ShowMarkerResultPage", nameof(TpClientViewModelLocator.ShowMarkerResultViewModel) },
            { "TransponderOverview", nameof(TpClientViewModelLocator.TransponderOverviewViewModel) },
            { "TerminalOverview", nameof(TpClientViewModelLocator.TerminalOverviewViewModel) },
            { "AddManualTerminal", nameof(TpClientViewModelLocator.AddManualTerminalViewModel) },
            { "AddNewTerminal", nameof(TpClientViewModelLocator.AddNewTerminalViewModel) },
            { "AddAutomaticTerminal", nameof(TpClientViewModelLocator.AddAutomaticTerminalViewModel) },
            { "ChooseDeviceHelp", nameof(TpClientViewModelLocator.ChooseDeviceHelpViewModel) },
            { "DeviceHelp", nameof(TpClientViewModelLocator.DeviceHelpViewModel) },
            { "UpdateTerminal", nameof(TpClientViewModelLocator.UpdateTerminalViewModel) },
        };

        /// <summary>Shows the window modally on the view model, initialized with the message; true when confirmed.</summary>
        private static bool ShowDialog(Window window, ViewModelBase viewModel, object message)
        {
            // The window is bound to the view model first. The view model then takes in the
            // message before the window appears, so the first render already shows the message's
            // data.
            window.DataContext = viewModel;
            viewModel.InitializePage(message);
            // Window.ShowDialog blocks until the window closes. Its bool? is reduced so that both
            // false and null give false.
            return window.ShowDialog() == true;
        }
    }
}
