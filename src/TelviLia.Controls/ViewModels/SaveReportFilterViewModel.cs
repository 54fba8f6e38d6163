/*
 * View model for a dialog that names a time-entry search filter, marks it public or private and
 * saves it through the time-entry service. InitializePage loads the filter and authentication from
 * the navigation event and copies the title and confidentiality into bindable properties. The OK
 * command writes them back, starts an asynchronous save, and closes the dialog on the UI thread
 * only when the service reports no fault.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using PrilaVia.Utils;
using Ninject;

namespace TellaLin.TelviLia.Controls.ViewModels
{
	public class SaveReportFilterViewModel : Wpf.Common.UI.Core.TpViewModelBase
	{
		private readonly Func<TellaLin.Core.Wcf.Client.TimeEntryServiceDelegate>
			timeEntryService;

		protected TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySearchDto
			TimeEntryFilter
		{
			get;
			set;
		}

		public SaveReportFilterViewModel()
			: this(default)
		{
		}

		public SaveReportFilterViewModel(
				Func<TellaLin.Core.Wcf.Client.TimeEntryServiceDelegate> timeEntryServiceFunc)
		{
			// A null factory falls back to resolving the service from the IoC kernel, and this
			// lookup runs again on every TimeEntryService access.
			timeEntryService =
				timeEntryServiceFunc ??
					(() => PrilaVia.Utils.IoC.IoC.Kernel
						.Get<TellaLin.Core.Wcf.Client.TimeEntryServiceDelegate>());
		}

		public TellaLin.Core.Wcf.Client.TimeEntryServiceDelegate TimeEntryService =>
			timeEntryService();

		public string ReportTitle
		{
			get => GetPropertyValue(() => ReportTitle);
			set => SetPropertyValue(() => ReportTitle, value);
		}

		public bool IsPublic
		{
			get => GetPropertyValue(() => IsPublic);
			set => SetPropertyValue(() => IsPublic, value);
		}

		public bool IsPrivate
		{
			get => GetPropertyValue(() => IsPrivate);
			set => SetPropertyValue(() => IsPrivate, value);
		}

		public override void Initialize()
		{
			base.Initialize();

			// Re-evaluates the OK command whenever Authentication changes, because its
			// availability depends on permissions.
			AddPropertyChangedNotification(
				() => Authentication,
				OkDialogCommand);
		}

		public override void InitializePage(object extraData)
		{
			base.InitializePage(extraData);

			var navigation =
				extraData as NavigationEvents.NavigateToSaveReportFilter;
			// Other kinds of extra data leave Authentication and TimeEntryFilter as they were.
			if (navigation.IsNotNull())
			{
				Authentication = navigation.Authentication;
				TimeEntryFilter = navigation.TimeEntryFilter;
			}

			ReportTitle = TimeEntryFilter.ReportTitle;
			IsPublic = TimeEntryFilter.Confidentiality ==
				Enums.Core.Confidentiality.Public;

			// GlobalPrivate counts as private, so such a filter is shown with the private option
			// selected.
			IsPrivate =
				TimeEntryFilter.Confidentiality ==
					Enums.Core.Confidentiality.Private ||
				TimeEntryFilter.Confidentiality ==
					Enums.Core.Confidentiality.GlobalPrivate;
		}

		public override Dictionary<string, string> ValidateViewModel()
		{
			var errors = base.ValidateViewModel();
			// Skips the title check while a save is running.
			if (IsLoading) return errors;

			if (String.IsNullOrWhiteSpace(ReportTitle))
			{
				errors.Add(
					nameof(ReportTitle),
					String.Format(
						Wpf.Common.UI.Resources.CoreStrings.MandatoryField,
						Resources.TimeEntryFilterView.ReportTitle));
			}

			return errors;
		}

		private void SaveReportFilter()
		{
			TimeEntryFilter.ReportTitle = ReportTitle;
			// Only two values are written back, so a GlobalPrivate filter is saved as Private.
			TimeEntryFilter.Confidentiality = IsPublic ?
				Enums.Core.Confidentiality.Public :
				Enums.Core.Confidentiality.Private;

			IsLoading = true;

			TimeEntryService(service => service.BeginSaveTimeEntryFilter(
				Authentication,
				TimeEntryFilter,
				async =>
				{
					TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySearchDto
						savedFilter = null;

					TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = null;

					var result = SecuredWebCall(service,
						() => savedFilter = service.EndSaveTimeEntryFilter(
							out fault,
							async));

					// Clears the busy flag before dispatching, so it is reset even when the save
					// faults.
					IsLoading = false;

					Dispatch(() =>
					{
						if (EvaluateFault(result, fault, null, Authentication))
						{
							TimeEntryFilter = savedFilter;
							// Calls the base method because the override would start another save.
							base.ExecuteOkDialogCommand(null, null);
						}
					});
				},
				null));
		}

		public override void CanExecuteOkDialogCommand(
			object sender,
			CanExecuteRoutedEventArgs eventArgs)
		{
			base.CanExecuteOkDialogCommand(sender, eventArgs);

			// A null Authentication, or no "manage" permission on the filter module, disables OK.
			eventArgs.CanExecute &= Authentication?.Permissions
				.Contains(TellaLin.Core.Services.AuthenticationService.Dto.SecureModule.TimeEntryFilter, "manage") ?? false;
		}

		public override void ExecuteOkDialogCommand(
			object sender,
			ExecutedRoutedEventArgs eventArgs) => SaveReportFilter();
	}
}
