/*
 * Drives a dialog for editing one yearly leave summary. Initialize builds the choice lists, and
 * InitializePage then copies the summary from the navigation payload into bindable properties, so
 * Initialize must run first. On OK, the edited values are written back into the same Summary
 * object. That object is sent to the summary service asynchronously, and the dialog closes only
 * after a successful save. On success, Summary is replaced by the object the service returns.
 * AnnualLeave, LeavePerDay and AnnualLeaveAsDays recompute each other in their setters, so the
 * order in which they are assigned matters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.SummaryService;
using TellaLin.Enums.Users;
using TellaLin.MVVM.Commands;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Events;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    using System;
    using TellaLin.Core.Services;
    using TellaLin.Core.Services.AuthenticationService.Dto;
    using TellaLin.Core.Services.SummaryService.Dto;
    using TellaLin.Wpf.Common.UI.Entities;

    public class YearlySummaryViewModel : TpViewModelBase
    {
        /// <summary>
        /// Holds the summary taken from the navigation payload, and after a successful save the
        /// object returned by the service; the OK handler writes the edits into it in place.
        /// </summary>
        public YearlySummaryDto Summary { get; private set; }

        public override void Initialize()
        {
            base.Initialize();

            // Ties Authentication to the OK command and to CanManageSummary, because permission to
            // save is derived from the current authentication.
            AddPropertyChangedNotification(() => Authentication, OkDialogCommand);
            AddPropertyChangedNotification(() => Authentication, () => CanManageSummary);
            // The current-year and previous-year calculations get separate collections with
            // separate Resource instances.
            LeaveCalculationTypes = new ObservableCollection<Resource<LeaveCalculation>>
                {
                    new Resource<LeaveCalculation>(LeaveCalculationRes.Days, LeaveCalculation.Days),
                    new Resource<LeaveCalculation>(LeaveCalculationRes.Hours, LeaveCalculation.Hours)
                };
            // IsLeaveCalculationPerHour is computed and has no backing value, so it is tied to the
            // selection it reads.
            AddPropertyChangedNotification(() => SelectedLeaveCalculation, () => IsLeaveCalculationPerHour);
            PreviousLeaveCalculationTypes = new ObservableCollection<Resource<LeaveCalculation>>
                {
                    new Resource<LeaveCalculation>(LeaveCalculationRes.Days, LeaveCalculation.Days),
                    new Resource<LeaveCalculation>(LeaveCalculationRes.Hours, LeaveCalculation.Hours)
                };
            AddPropertyChangedNotification(() => SelectedPreviousLeaveCalculation, () => IsPreviousLeaveCalculationPerHour);

            // Carry-forward ends with 12 entries, one per month. Expiration ends with 14:
            // Instantly, the 12 months, then Never.
            LeaveCarryForwards = new ObservableCollection<Resource<LeaveCarryForward>>();
            LeaveExpirations = new ObservableCollection<Resource<LeaveExpiration>>();
            LeaveExpirations.Add(new Resource<LeaveExpiration>(LeaveExpirationRes.Instantly, LeaveExpiration.Instantly));

            // Month names come from the current culture, so the displayed text follows the UI
            // language.
            var monthNames = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
            // The loop index is cast directly to each enum, so month i maps to enum value i for i
            // from 1 to 12.
            for (int i = 1; i <= 12; ++i)
            {
                LeaveCarryForwards.Add(
                    new Resource<LeaveCarryForward>(
                        string.Format(LeaveCarryForwardRes.Item, monthNames.GetMonthName(i)),
                        (LeaveCarryForward)i));
                LeaveExpirations.Add(
                    new Resource<LeaveExpiration>(
                        string.Format(LeaveExpirationRes.Item, monthNames.GetMonthName(i)),
                        (LeaveExpiration)i));
            }
            LeaveExpirations.Add(new Resource<LeaveExpiration>(LeaveExpirationRes.Never, LeaveExpiration.Never));
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);

            var navigation = extraData as NavigateToEditYearlySummary;
            // Any other payload type leaves every property unset.
            if (navigation == null)
            {
                return;
            }
            Authentication = navigation.Authentication;
            Summary = navigation.Summary;
            Title = string.Format(Resources.YearlySummaryView.Title, Summary.Year);
            // FirstOrDefault gives null when the stored value matches no entry, and
            // ValidateViewModel then reports the field as mandatory.
            SelectedLeaveCarryForward = LeaveCarryForwards.FirstOrDefault(lcf => lcf.Value == Summary.LeaveCarryForward);
            SelectedLeaveExpiration = LeaveExpirations.FirstOrDefault(le => le.Value == Summary.LeaveExpiration);
            // Must be set before the leave amounts below, because the AnnualLeave getter returns
            // null unless this selection is Hours.
            SelectedLeaveCalculation = LeaveCalculationTypes.FirstOrDefault(lc => lc.Value == Summary.LeaveCalculation);
            AnnualLeaveAsDays = Summary.AnnualLeaveAsDays;
            LeavePerDay = Summary.LeavePerDay;
            AnnualLeave = Summary.AnnualLeave;
            // For Year N this yields N - 1 as a culture-independent string.
            PreviousYear = ((Summary.Year) - 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
            SelectedPreviousLeaveCalculation =
                PreviousLeaveCalculationTypes.FirstOrDefault(lc => lc.Value == Summary.PreviousLeaveCalculation);
            PreviousLeavePerDay = Summary.PreviousLeavePerDay;
            AdditionalLeaveAsDays = Summary.AdditionalLeaveAsDays;
            AdditionalLeave = Summary.AdditionalLeave;
        }

        public override Dictionary<string, string> ValidateViewModel()
        {
            // Errors are keyed by property name, with the localized mandatory-field message as the
            // value.
            var errors = base.ValidateViewModel();
            if (SelectedLeaveCarryForward == null)
            {
                errors.Add("SelectedLeaveCarryForward", string.Format(TellaLin.Wpf.Common.UI.Resources.CoreStrings.MandatoryField, Resources.YearlySummaryView.Working_LeaveCarry));
            }
            if (SelectedLeaveExpiration == null)
            {
                errors.Add("SelectedLeaveExpiration", string.Format(TellaLin.Wpf.Common.UI.Resources.CoreStrings.MandatoryField, Resources.YearlySummaryView.Working_LeaveExpiration));
            }
            // Hourly leave is required only in Hours mode; a null selection skips the check.
            if (SelectedLeaveCalculation?.Value == LeaveCalculation.Hours)
            {
                if (!AnnualLeave.HasValue)
                {
                    errors.Add("AnnualLeave", string.Format(TellaLin.Wpf.Common.UI.Resources.CoreStrings.MandatoryField, Resources.YearlySummaryView.Working_AnnualLeave));
                }
            }
            return errors;
        }

        public override void CanExecuteOkDialogCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            base.CanExecuteOkDialogCommand(sender, eventArgs);
            // Both the base condition and the permission must hold for OK to be enabled.
            eventArgs.CanExecute &= CanManageSummary;
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Published before the properties are read, so that any binding update it triggers
            // lands before the values are copied.
            EventAggregator.PublishMessage(new TpForceBindingUpdateEvent());

            // Dereferences the selections directly; validation reports null for these two.
            Summary.LeaveCarryForward = SelectedLeaveCarryForward.Value;
            Summary.LeaveExpiration = SelectedLeaveExpiration.Value;
            // A null selection keeps the summary's existing calculation instead of clearing it.
            Summary.LeaveCalculation = SelectedLeaveCalculation?.Value ?? Summary.LeaveCalculation;
            Summary.LeavePerDay = LeavePerDay;
            Summary.AnnualLeave = AnnualLeave;
            Summary.AnnualLeaveAsDays = AnnualLeaveAsDays;
            Summary.PreviousLeaveCalculation = SelectedPreviousLeaveCalculation?.Value ?? Summary.PreviousLeaveCalculation;
            Summary.AdditionalLeaveAsDays = AdditionalLeaveAsDays;
            Summary.AdditionalLeave = AdditionalLeave;

            // The base OK handling, which finishes the dialog, runs only from the save callback on
            // success, so a failed save leaves the dialog open.
            SaveSummary(() =>
            {
                base.ExecuteOkDialogCommand(sender, eventArgs);
            });
        }

        /// <summary>
        /// Uses the Begin/End asynchronous pair of the summary service. The End call runs inside
        /// SecuredWebCall, and its result and fault are handed to EvaluateFault. The retry command
        /// passed there calls SaveSummary again with the same okAction and the same, already-edited
        /// Summary. When EvaluateFault returns true, the returned summary replaces Summary before
        /// okAction runs.
        /// </summary>
        public void SaveSummary(Action okAction)
        {
            IoC.Kernel.Get<SummaryServiceDelegate>().Invoke((s) =>
            {
                s.BeginSaveYearlySummary(Authentication, Summary,
                    async =>
                    {
                        // Filled by EndSaveYearlySummary through its out parameter and read by
                        // EvaluateFault.
                        TpFault fault = null;
                        YearlySummaryDto savedSummary = null;
                        var success = SecuredWebCall(s, () =>
                                        {
                                            savedSummary = s.EndSaveYearlySummary(out fault, async);
                                        });
                        if (EvaluateFault(
                                success,
                                fault,
                                new DynamicCommand(x => SaveSummary(okAction)),
                                Authentication))
                        {
                            Summary = savedSummary;
                            okAction();
                        }
                    }, null);
            });
        }

        public string Title
        {
            get { return GetPropertyValue(() => Title); }
            set { SetPropertyValue(() => Title, value); }
        }

        public Resource<LeaveCalculation> SelectedPreviousLeaveCalculation
        {
            get {return GetPropertyValue(() => SelectedPreviousLeaveCalculation);}
            set { SetPropertyValue(() => SelectedPreviousLeaveCalculation, value);}
        }

        public ObservableCollection<Resource<LeaveCalculation>> PreviousLeaveCalculationTypes
        {
            get { return GetPropertyValue(() => PreviousLeaveCalculationTypes); }
            set { SetPropertyValue(() => PreviousLeaveCalculationTypes, value); }
        }

        public bool IsPreviousLeaveCalculationPerHour
        {
            get { return SelectedPreviousLeaveCalculation?.Value == LeaveCalculation.Hours; }
        }

        public Resource<LeaveCalculation> SelectedLeaveCalculation
        {
            get {return GetPropertyValue(() => SelectedLeaveCalculation);}
            set { SetPropertyValue(() => SelectedLeaveCalculation, value);}
        }

        public ObservableCollection<Resource<LeaveCalculation>> LeaveCalculationTypes
        {
            get { return GetPropertyValue(() => LeaveCalculationTypes); }
            set { SetPropertyValue(() => LeaveCalculationTypes, value); }
        }

        public bool IsLeaveCalculationPerHour
        {
            get { return SelectedLeaveCalculation?.Value == LeaveCalculation.Hours; }
        }

        public bool CanManageSummary
        {
            // False when there is no authentication. Otherwise it requires the exact permission
            // string in the permissions list.
            get { return Authentication != null && Authentication.Permissions.Contains("summary@manage"); }
        }

        public double AnnualLeaveAsDays
        {
            get { return GetPropertyValue(() => AnnualLeaveAsDays); }
            set { SetPropertyValue(() => AnnualLeaveAsDays, value); }    
        }

        public double? AnnualLeave
        {
            // In Days mode this reports null even if a value was stored, so saving in Days mode
            // writes null to the summary.
            get { return SelectedLeaveCalculation?.Value == LeaveCalculation.Hours ? GetPropertyValue(() => AnnualLeave) : null;  }
            set
            {
                // Recomputes only when the value actually changed.
                if (SetPropertyValue(() => AnnualLeave, value))
                {
                    // The check above zero avoids dividing by zero or a negative rate. For
                    // example, 150 hours at 7.5 per day gives 20 days.
                    if (LeavePerDay > 0)
                    {
                        if (AnnualLeave.HasValue)
                        {
                            AnnualLeaveAsDays = AnnualLeave.Value / LeavePerDay;
                        }
                    }
                }
            }
        }
 
        public double LeavePerDay
        {
            get { return GetPropertyValue(() => LeavePerDay); }
            set
            {
                // Changing the daily rate refreshes the derived amounts only when the rate is
                // positive and AnnualLeave has a value, which also requires Hours mode.
                if (SetPropertyValue(() => LeavePerDay, value))
                {
                    if (LeavePerDay > 0)
                    {
                        if (AnnualLeave.HasValue)
                        {
                            AnnualLeaveAsDays = AnnualLeave.Value / LeavePerDay;
                            // When last year's calculation is in days, additional leave is
                            // converted to hours at the new rate. For example, 3 days at 8 per day
                            // gives 24.
                            if (SelectedPreviousLeaveCalculation?.Value == LeaveCalculation.Days)
                            {
                                AdditionalLeave = AdditionalLeaveAsDays * LeavePerDay;
                            }
                        }
                    }
                }
            }
        }

        public ObservableCollection<Resource<LeaveCarryForward>> LeaveCarryForwards
        {
            get { return GetPropertyValue(() => LeaveCarryForwards); }
            set { SetPropertyValue(() => LeaveCarryForwards, value); }
        }

        public Resource<LeaveCarryForward> SelectedLeaveCarryForward
        {
            get { return GetPropertyValue(() => SelectedLeaveCarryForward); }
            set { SetPropertyValue(() => SelectedLeaveCarryForward, value); }
        }

        public ObservableCollection<Resource<LeaveExpiration>> LeaveExpirations
        {
            get { return GetPropertyValue(() => LeaveExpirations); }
            set { SetPropertyValue(() => LeaveExpirations, value); }
        }

        public Resource<LeaveExpiration> SelectedLeaveExpiration
        {
            get { return GetPropertyValue(() => SelectedLeaveExpiration); }
            set { SetPropertyValue(() => SelectedLeaveExpiration, value); }
        }

        public string PreviousYear
        {
            get { return GetPropertyValue(() => PreviousYear); }
            set { SetPropertyValue(() => PreviousYear, value); }
        }

        public double AdditionalLeaveAsDays
        {
            get { return GetPropertyValue(() => AdditionalLeaveAsDays); }
            set { SetPropertyValue(() => AdditionalLeaveAsDays, value); }
        }

        public double? AdditionalLeave
        {
            // Unlike AnnualLeave, this returns the stored value whatever calculation mode is
            // selected.
            get { return GetPropertyValue(() => AdditionalLeave); }
            set { SetPropertyValue(() => AdditionalLeave, value); }
        }

        public double PreviousLeavePerDay
        {
            get { return GetPropertyValue(() => PreviousLeavePerDay); }
            set { SetPropertyValue(() => PreviousLeavePerDay, value); }
        }
    }
}
