/*
 * View model for a dialog that loads the user's private and public time-entry filters, lets the
 * user move filters between the two lists, remove them or open one for editing, and saves both
 * lists in one batch call on OK. InitializePage takes the authentication from a
 * NavigateToOrganizeReportFilter payload and starts two asynchronous searches, one per
 * confidentiality; each search replaces its collection when it succeeds. The move and remove
 * commands change only the in-memory collections, and nothing reaches the service until
 * ExecuteOkDialogCommand sends both lists. Initialize creates the commands and ties the selection
 * properties to the commands that depend on them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.TimeEntryService;
using TellaLin.Enums.Core;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.ViewModels
{
	public class OrganizeReportFilterViewModel : TpViewModelBase
	{
		/// <summary>
		/// Holds a factory rather than a service, so every read of TimeEntryService calls it again.
		/// </summary>
		private readonly Func<TimeEntryServiceDelegate> timeEntryService;

		public OrganizeReportFilterViewModel() : this(null)
		{
		}

		/// <summary>
		/// A null factory falls back to resolving TimeEntryServiceDelegate from the IoC kernel on
		/// each call, which is what the parameterless constructor relies on.
		/// </summary>
		public OrganizeReportFilterViewModel(Func<TimeEntryServiceDelegate> timeEntryServiceFunc)
		{
			timeEntryService = (timeEntryServiceFunc ?? (() => IoC.Kernel.Get<TimeEntryServiceDelegate>()));
		}

		/// <summary>
		/// The load and save methods invoke the returned delegate directly, as
		/// TimeEntryService(service =&gt; ...), passing it the work to run against the service.
		/// </summary>
		public TimeEntryServiceDelegate TimeEntryService
		{
			get
			{
				return timeEntryService();
			}
		}

		/// <summary>
		/// Null until the private search succeeds, and then replaced as a whole rather than merged;
		/// OK does nothing while it is null.
		/// </summary>
		public ObservableCollection<TimeEntrySearchDto> PrivateFilters
		{
			get
			{
				return base.GetPropertyValue(() => PrivateFilters);
			}
			set
			{
				base.SetPropertyValue(() => PrivateFilters, value, NotifyChangeType.None);
			}
		}

		public ObservableCollection<TimeEntrySearchDto> PublicFilters
		{
			get
			{
				return base.GetPropertyValue(() => PublicFilters);
			}
			set
			{
				base.SetPropertyValue(() => PublicFilters, value, NotifyChangeType.None);
			}
		}

		public TimeEntrySearchDto SelectedPrivateFilter
		{
			get
			{
				return base.GetPropertyValue(() => SelectedPrivateFilter);
			}
			set
			{
				base.SetPropertyValue(() => SelectedPrivateFilter, value, NotifyChangeType.None);
			}
		}

		public TimeEntrySearchDto SelectedPublicFilter
		{
			get
			{
				return base.GetPropertyValue(() => SelectedPublicFilter);
			}
			set
			{
				base.SetPropertyValue(() => SelectedPublicFilter, value, NotifyChangeType.None);
			}
		}

		/// <summary>
		/// Requires an authentication, multi-user mode and the public-management permission;
		/// Initialize re-notifies it whenever Authentication changes.
		/// </summary>
		public bool CanManagePublic
		{
			get
			{
				return !Authentication.IsNull() && IsTellaLinMultiUser && Authentication.Permissions.Contains("timeEntryFilter@managePublic");
			}
		}

		public ICommand MoveToPublicCommand
		{
			get
			{
				return base.GetPropertyValue(() => MoveToPublicCommand);
			}
			set
			{
				base.SetPropertyValue(() => MoveToPublicCommand, value, NotifyChangeType.None);
			}
		}

		public void CanExecuteMoveToPublicCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
		{
			eventArgs.CanExecute = SelectedPrivateFilter.IsNotNull();
		}

		/// <summary>
		/// Adds the selected filter to the public list before removing it from the private list,
		/// and each half is skipped if its list is still null.
		/// </summary>
		public void ExecuteMoveToPublicCommand(object sender, ExecutedRoutedEventArgs eventArgs)
		{
			if (!SelectedPrivateFilter.IsNotNull())
			{
				return;
			}
			if (PublicFilters.IsNotNull())
			{
				PublicFilters.Add(SelectedPrivateFilter);
			}
			if (PrivateFilters.IsNotNull())
			{
				PrivateFilters.Remove(SelectedPrivateFilter);
			}
		}

		public ICommand MoveToPrivateCommand
		{
			get
			{
				return base.GetPropertyValue(() => MoveToPrivateCommand);
			}
			set
			{
				base.SetPropertyValue(() => MoveToPrivateCommand, value, NotifyChangeType.None);
			}
		}

		public void CanExecuteMoveToPrivateCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
		{
			eventArgs.CanExecute = SelectedPublicFilter.IsNotNull();
		}

		public void ExecuteMoveToPrivateCommand(object sender, ExecutedRoutedEventArgs eventArgs)
		{
			if (!SelectedPublicFilter.IsNotNull())
			{
				return;
			}
			if (PrivateFilters.IsNotNull())
			{
				PrivateFilters.Add(SelectedPublicFilter);
			}
			if (PublicFilters.IsNotNull())
			{
				PublicFilters.Remove(SelectedPublicFilter);
			}
		}

		public ICommand RemovePublicCommand
		{
			get
			{
				return base.GetPropertyValue(() => RemovePublicCommand);
			}
			set
			{
				base.SetPropertyValue(() => RemovePublicCommand, value, NotifyChangeType.None);
			}
		}

		/// <summary>
		/// Always enabled, unlike the move and edit commands, so the execute method makes the
		/// null-selection check itself.
		/// </summary>
		public void CanExecuteRemovePublicCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
		{
			eventArgs.CanExecute = true;
		}

		/// <summary>
		/// Changes only the local list; the service sees the change only when OK sends the
		/// remaining lists.
		/// </summary>
		public void ExecuteRemovePublicCommand(object sender, ExecutedRoutedEventArgs eventArgs)
		{
			if (SelectedPublicFilter.IsNull())
			{
				return;
			}
			PublicFilters.Remove(SelectedPublicFilter);
		}

		public ICommand RemovePrivateCommand
		{
			get
			{
				return base.GetPropertyValue(() => RemovePrivateCommand);
			}
			set
			{
				base.SetPropertyValue(() => RemovePrivateCommand, value, NotifyChangeType.None);
			}
		}

		public void CanExecuteRemovePrivateCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
		{
			eventArgs.CanExecute = true;
		}

		public void ExecuteRemovePrivateCommand(object sender, ExecutedRoutedEventArgs eventArgs)
		{
			if (SelectedPrivateFilter.IsNull())
			{
				return;
			}
			PrivateFilters.Remove(SelectedPrivateFilter);
		}

		/// <summary>
		/// Returns at once while either list is null, meaning before both searches have succeeded.
		/// ToList passes new list objects to the request, so later adds and removes on the
		/// collections don't change what was sent.
		/// </summary>
		public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
		{
			if (PrivateFilters.IsNull() || PublicFilters.IsNull())
			{
				return;
			}
			base.IsLoading = true;
			TimeEntryService(service => service.BeginBatchFilterUpdate(Authentication, PrivateFilters.ToList(), PublicFilters.ToList(), async => {
			    TpFault fault = null;
			    // The end call runs inside SecuredWebCall; the fault it returns is captured by the
			    // closure and judged together with the success flag.
			    var success = SecuredWebCall(service, () => {
			        fault = service.EndBatchFilterUpdate(async);
			    });
			    // IsLoading is cleared whatever the outcome, and the dialog closes through the
			    // base OK handler only when EvaluateFault accepts the result.
			    base.IsLoading = false;
			    if (EvaluateFault(success, fault, null, Authentication))
			    {
			        base.ExecuteOkDialogCommand(sender, eventArgs);
			    }
			}, null));
		}

		/// <summary>
		/// Any other payload type leaves the lists null, so the OK command stays inert for this
		/// page.
		/// </summary>
		public override void InitializePage(object extraData)
		{
			base.InitializePage(extraData);
			var navigation = extraData as NavigateToOrganizeReportFilter;
			if (!navigation.IsNotNull())
			{
				return;
			}
			// Must be set before the searches start, because both pass Authentication to the
			// service.
			Authentication = navigation.Authentication;
			// The two searches run concurrently and share one IsLoading flag, so the first
			// callback to finish sets it false while the other may still be pending.
			InitializePrivateTimeFilters();
			InitializePublicTimeFilters();
		}

		public override void Initialize()
		{
			base.Initialize();
			// Commands are registered before the notifications below so that the command objects
			// already exist when they are passed in.
			MoveToPublicCommand = RegisterCommand(ExecuteMoveToPublicCommand, CanExecuteMoveToPublicCommand, true);
			MoveToPrivateCommand = RegisterCommand(ExecuteMoveToPrivateCommand, CanExecuteMoveToPrivateCommand, true);
			RemovePublicCommand = RegisterCommand(ExecuteRemovePublicCommand, CanExecuteRemovePublicCommand, true);
			RemovePrivateCommand = RegisterCommand(ExecuteRemovePrivateCommand, CanExecuteRemovePrivateCommand, true);
			EditPublicCommand = RegisterCommand(ExecuteEditPublicCommand, CanExecuteEditPublicCommand, true);
			EditPrivateCommand = RegisterCommand(ExecuteEditPrivateCommand, CanExecuteEditPrivateCommand, true);
			// CanManagePublic has no setter, so this link to Authentication is how bindings learn
			// it has changed.
			AddPropertyChangedNotification(() => Authentication, () => CanManagePublic);
			AddPropertyChangedNotification(() => SelectedPublicFilter, MoveToPrivateCommand, EditPublicCommand);
			AddPropertyChangedNotification(() => SelectedPrivateFilter, MoveToPublicCommand, EditPrivateCommand);
		}

		/// <summary>
		/// Searches private filters with DeepLoad set. On success it replaces PrivateFilters with
		/// the results, and on failure it leaves the previous value, which is null on the first
		/// load.
		/// </summary>
		private void InitializePrivateTimeFilters()
		{
			var privateFilterSearch = new TimeEntryFilterSearchDto {
				Confidentiality = Confidentiality.Private,
				DeepLoad = true
			};
			base.IsLoading = true;
			TimeEntryService(service => service.BeginSearchTimeEntryFilters(Authentication, privateFilterSearch, async => {
			    List<TimeEntrySearchDto> privateFilters = null;
			    TpFault fault = null;
			    var success = SecuredWebCall(service, () => {
			        privateFilters = service.EndSearchTimeEntryFilters(out fault, async);
			    });
			    base.IsLoading = false;
			    if (EvaluateFault(success, fault, null, Authentication))
			    {
			        PrivateFilters = privateFilters.ToObservableCollection();
			    }
			}, null));
		}

		/// <summary>
		/// Mirrors the private search with Public confidentiality, filling PublicFilters only when
		/// EvaluateFault accepts the result.
		/// </summary>
		private void InitializePublicTimeFilters()
		{
			var publicFilterSearch = new TimeEntryFilterSearchDto {
				Confidentiality = Confidentiality.Public,
				DeepLoad = true
			};
			base.IsLoading = true;
			TimeEntryService(service => service.BeginSearchTimeEntryFilters(Authentication, publicFilterSearch, async => {
			    List<TimeEntrySearchDto> publicFilters = null;
			    TpFault fault = null;
			    var success = SecuredWebCall(service, () => {
			        publicFilters = service.EndSearchTimeEntryFilters(out fault, async);
			    });
			    base.IsLoading = false;
			    if (EvaluateFault(success, fault, null, Authentication))
			    {
			        PublicFilters = publicFilters.ToObservableCollection();
			    }
			}, null));
		}

		public ICommand EditPrivateCommand
		{
			get
			{
				return base.GetPropertyValue(() => EditPrivateCommand);
			}
			set
			{
				base.SetPropertyValue(() => EditPrivateCommand, value, NotifyChangeType.None);
			}
		}

		public void CanExecuteEditPrivateCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
		{
			eventArgs.CanExecute = SelectedPrivateFilter.IsNotNull();
		}

		/// <summary>
		/// Hands the current authentication and selected filter to whatever handles
		/// NavigateToChangeReportFilter through the event aggregator; the lists here are left
		/// unchanged.
		/// </summary>
		public void ExecuteEditPrivateCommand(object sender, ExecutedRoutedEventArgs eventArgs)
		{
			var message = new NavigateToChangeReportFilter(Authentication, SelectedPrivateFilter);
			EventAggregator.PublishMessage(message);
		}

		public ICommand EditPublicCommand
		{
			get
			{
				return base.GetPropertyValue(() => EditPublicCommand);
			}
			set
			{
				base.SetPropertyValue(() => EditPublicCommand, value, NotifyChangeType.None);
			}
		}

		public void CanExecuteEditPublicCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
		{
			eventArgs.CanExecute = SelectedPublicFilter.IsNotNull();
		}

		/// <summary>
		/// Publishes the same message type as the private edit, carrying the selected public filter
		/// instead.
		/// </summary>
		public void ExecuteEditPublicCommand(object sender, ExecutedRoutedEventArgs eventArgs)
		{
			var message = new NavigateToChangeReportFilter(Authentication, SelectedPublicFilter);
			EventAggregator.PublishMessage(message);
		}
	}
}
