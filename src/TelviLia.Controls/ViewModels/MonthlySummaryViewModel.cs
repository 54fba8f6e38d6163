/*
 * Backs an editor for one monthly working-time summary: InitializePage copies the summary passed
 * in navigation data into bindable properties, computes the corrected overtime, then loads custom
 * fields and then every monthly summary before it applies the stored paid values and clears
 * IsLoading. Property setters feed one another: the start threshold and exception flag recompute
 * OvertimeInCorrected and OvertimeUntilEndUnchanged, which recompute OvertimeUntilEndCorrected
 * and, in automatic mode, PaidOvertime. PaidOvertime in turn rebuilds the month-by-month taken
 * overtime from MonthlySummaries. The OK command copies the edits back into Summary, saves it,
 * then saves the custom fields, and only then runs the base OK handling.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using Ninject;
using TellaLin.Business.Client;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomFieldService.Dto;
using TellaLin.Core.Services.SummaryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.MVVM.Commands;
using TellaLin.MVVM.EventAggregation;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.UIDataModel.Entities;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Common.UI.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CoreStrings = TellaLin.Wpf.Common.UI.Resources.CoreStrings;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public class MonthlySummaryViewModel : TpViewModelBase
    {
        #region Fields

        /// <summary>
        /// Factories rather than instances: each access to SummaryService or CustomFieldService
        /// calls the factory again.
        /// </summary>
        private readonly Func<SummaryServiceDelegate> summaryService;
        private readonly Func<CustomFieldServiceDelegate> customFieldService;
        /// <summary>
        /// Kept from InitializePage so that SaveSummary can hand the saved summary back through
        /// ResultSummary.
        /// </summary>
        private NavigateToEditMonthlySummary navigationData;
        #endregion

        #region Properties

        public SummaryServiceDelegate SummaryService => summaryService();

        public CustomFieldServiceDelegate CustomFieldService => customFieldService();

        /// <summary>
        /// Passes null for every dependency, so both services are resolved from the IoC kernel when
        /// first used.
        /// </summary>
        public MonthlySummaryViewModel() : this(null)
        {
        }

        public MonthlySummaryViewModel(
            Func<SummaryServiceDelegate> summaryServiceFunc,
            Func<CustomFieldServiceDelegate> customFieldServiceFunc = null,
            IClientRegistry clientRegistry = null,
            ITechLogService techLogService = null,
            IEventAggregator eventAggregator = null) : base(clientRegistry, techLogService, eventAggregator)
        {
            // A null factory is replaced by a lambda that asks the kernel on every call, so
            // resolution is deferred until a service is actually used.
            summaryService = summaryServiceFunc ?? (() => IoC.Kernel.Get<SummaryServiceDelegate>());
            customFieldService = customFieldServiceFunc ?? (() => IoC.Kernel.Get<CustomFieldServiceDelegate>());
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Dependent notifications are registered here so that bound controls re-read derived
        /// values.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // A change of Authentication refreshes OkDialogCommand and CanManageSummary, which
            // together gate the OK button through CanExecuteOkDialogCommand.
            AddPropertyChangedNotification(() => Authentication, OkDialogCommand);
            AddPropertyChangedNotification<TpAuthentication, bool>(() => Authentication, () => CanManageSummary);
            AddPropertyChangedNotification<WorkContract, bool>(() => WorkContract, () => IsWageWorkerOrShiftWorker);
            AddPropertyChangedNotification<ObservableCollection<CustomFieldDto>, bool>(() => CustomFields, () => HasCustomFields);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);

            // Without navigation data of the expected type, nothing is loaded and every property
            // keeps its default.
            navigationData = extraData as NavigateToEditMonthlySummary;
            if (navigationData == null) return;

            Authentication = navigationData.Authentication;
            Summary = navigationData.Summary;

            // The title is filled with the user's SaveAsName, the two-digit month and the
            // four-digit year of the summary date.
            Title = string.Format(
                Resources.MonthlySummaryView.Title,
                Summary.User.SaveAsName,
                Summary.Date.ToString("MM"),
                Summary.Date.ToString("yyyy"));
            // "MMMM" gives the full month name in the current culture.
            MonthName = Summary.Date.ToString("MMMM");

            OvertimeAtStart = Summary.PreviousOvertime;
            OvertimeIn = Summary.CalculatedOvertime;
            // These setters recompute only when their value changes, and they may run with the
            // other inputs still stale; the explicit call below recomputes with all four loaded
            // values.
            OvertimeStartsAt = Summary.OvertimeStartsAt;
            ExceptionForMinusWorkingTimeAccount = Summary.ExceptionForMinusWorkingTimeAccount;
            // Example: previous overtime 3, calculated overtime 10, threshold 2, exception off
            // gives max(0, 10 - 2) = 8.
            OvertimeInCorrected = OvertimeStartCut(
                OvertimeAtStart,
                OvertimeIn,
                OvertimeStartsAt,
                ExceptionForMinusWorkingTimeAccount);
            // Only wage and shift workers with a PaidTime get unpaid time, reduced by the
            // corrected overtime: unpaid 12 and corrected 8 give 4. A null corrected value makes
            // the result null.
            UnpaidTime = (Summary.WorkContract == WorkContract.Worker || Summary.WorkContract == WorkContract.ShiftWorker)
                         && Summary.PaidTime.HasValue
                             ? Summary.UnpaidTime - OvertimeInCorrected
                             : 0.0;
            // Lifted nullable addition, so any null part gives null. Continuing the example, 3 + 8
            // + 4 = 15.
            OvertimeUntilEndUnchanged = OvertimeAtStart + OvertimeInCorrected + UnpaidTime;
            MaximumOvertime = Summary.MaximumOvertime;
            WorkContract = Summary.WorkContract;
            OvertimeCutModes = new List<Resource<OvertimeCutMode>>
                               {
                                   new Resource<OvertimeCutMode>(
                                       Resources.MonthlySummaryView.Manually,
                                       OvertimeCutMode.Manually),
                                   new Resource<OvertimeCutMode>(
                                       Resources.MonthlySummaryView.Cumulative,
                                       OvertimeCutMode.Cumulative),
                                   new Resource<OvertimeCutMode>(
                                       Resources.MonthlySummaryView.Monthly,
                                       OvertimeCutMode.Monthly)
                               };
            // FirstOrDefault leaves the selection null when the stored mode is not one of the
            // three listed, and ValidateViewModel then reports the field as mandatory.
            SelectedOvertimeLimitation = OvertimeCutModes.FirstOrDefault(cm => cm.Value == Summary.OvertimeCutMode);

            // The steps run in a chain: custom fields, then all monthly summaries, then the paid
            // values. If either load fails, the later steps do not run and IsLoading stays set.
            IsLoading = true;
            LoadCustomFields(Summary.Id, () => UpdateMonthlySummaries(()
                                                                          =>
                                                                      {
                                                                          // PaidOvertime is assigned only after
                                                                          // MonthlySummaries is filled, because its setter
                                                                          // rebuilds MonthlyTakenOvertime from that list.
                                                                          PaidOvertime =
                                                                              Summary.PaidOvertime;
                                                                          MissingHourCompensation =
                                                                              Summary.MissingHourCompensation;
                                                                          DecreasePaidTime =
                                                                              Summary.DecreasePaidTime;
                                                                          // If this switches the flag to true, its setter
                                                                          // resets the DecreasePaidTime just loaded to 0 and
                                                                          // recomputes PaidOvertime.
                                                                          IsPaidOvertimeCalculated = Summary
                                                                              .IsOvertimeAboveLimitPaid;
                                                                          // Called explicitly because the flag's setter
                                                                          // recomputes only when the value changes.
                                                                          CalculatePaidOvertime();
                                                                          IsLoading = false;
                                                                      }));
        }

        /// <summary>
        /// Starts an asynchronous load. The callback ends the call inside SecuredWebCall and stores
        /// the results only if EvaluateFault accepts them and both lists are non-null. Otherwise
        /// onOkAction is not invoked.
        /// </summary>
        protected void LoadCustomFields(Guid summaryId, Action onOkAction)
        {
            CustomFieldService(
                s =>
                    {
                        s.BeginLoadCustomFields(
                            Authentication,
                            SourceData.User,
                            summaryId,
                            delegate(IAsyncResult async)
                                {
                                    TpFault fault = null;
                                    List<CustomFieldContentDto> customFieldContent = null;
                                    List<CustomFieldDto> customFields = null;

                                    bool canContinue = SecuredWebCall(
                                        s,
                                        () => { fault = s.EndLoadCustomFields(out customFieldContent, out customFields, async); });

                                    if (EvaluateFault(canContinue, fault, null, Authentication)
                                        && customFieldContent != null
                                        && customFields != null)
                                    {
                                        CustomFieldContent = customFieldContent.ToObservableCollection();
                                        // Assigning CustomFields also raises HasCustomFields,
                                        // through the registration made in Initialize.
                                        CustomFields = customFields.ToObservableCollection();
                                        onOkAction?.Invoke();
                                    }
                                },
                            null);
                    });
        }

        /// <summary>
        /// Sends the current CustomFieldContent for this summary. onOkAction is invoked without a
        /// null check, so callers must pass one.
        /// </summary>
        protected void SaveCustomFields(Action onOkAction)
        {
            IsLoading = true;
            CustomFieldService(
                s =>
                    {
                        s.BeginSaveCustomFields(
                            Authentication,
                            SourceData.User,
                            Summary.Id,
                            CustomFieldContent.ToList(),
                            delegate(IAsyncResult async)
                                {
                                    TpFault fault = null;

                                    bool canContinue = SecuredWebCall(
                                        s,
                                        () => { fault = s.EndSaveCustomFields(async); });

                                    // Cleared before the fault check, so the loading state ends on
                                    // failure as well as on success.
                                    IsLoading = false;
                                    if (EvaluateFault(canContinue, fault, OkDialogCommand, Authentication)) onOkAction();
                                },
                            null);
                    });
        }

        public override Dictionary<string, string> ValidateViewModel()
        {
            var validationResult = base.ValidateViewModel();

            // The error is keyed by the property name so the binding can show it on the mode
            // selector.
            if (SelectedOvertimeLimitation == null)
                validationResult.Add(
                    nameof(SelectedOvertimeLimitation),
                    string.Format(CoreStrings.MandatoryField, Resources.MonthlySummaryView.LimitOvertime));
            
            return validationResult;
        }

        #endregion

        #region Bindable Properties

        public MonthlySummaryDto Summary
        {
            get => GetPropertyValue(() => Summary);
            set
            {
                SetPropertyValue(() => Summary, value);
                // SummaryId follows the summary's Id and becomes Guid.Empty when the summary is
                // null.
                SummaryId = value?.Id ?? Guid.Empty;
            }
        }

        public Guid SummaryId { get => GetPropertyValue(() => SummaryId); set => SetPropertyValue(() => SummaryId, value); }

        public string Title { get => GetPropertyValue(() => Title); set => SetPropertyValue(() => Title, value); }

        public double? OvertimeAtStart
        {
            get => GetPropertyValue(() => OvertimeAtStart);
            set => SetPropertyValue(() => OvertimeAtStart, value);
        }

        public double? OvertimeIn { get => GetPropertyValue(() => OvertimeIn); set => SetPropertyValue(() => OvertimeIn, value); }

        public double OvertimeStartsAt
        {
            get => GetPropertyValue(() => OvertimeStartsAt);
            set
            {
                // When the threshold changes, the corrected overtime and the unchanged total are
                // both recomputed. Their setters then cascade into CalculateOvertimeUntilEnd and
                // CalculatePaidOvertime.
                if (SetPropertyValue(() => OvertimeStartsAt, value))
                {
                    OvertimeInCorrected = OvertimeStartCut(
                        OvertimeAtStart,
                        OvertimeIn,
                        OvertimeStartsAt,
                        ExceptionForMinusWorkingTimeAccount);
                    OvertimeUntilEndUnchanged = OvertimeAtStart + OvertimeInCorrected + UnpaidTime;
                }
            }
        }

        public bool ExceptionForMinusWorkingTimeAccount
        {
            get => GetPropertyValue(() => ExceptionForMinusWorkingTimeAccount);
            set
            {
                if (SetPropertyValue(() => ExceptionForMinusWorkingTimeAccount, value))
                {
                    // The new value is passed directly; after SetPropertyValue it equals the
                    // property.
                    OvertimeInCorrected = OvertimeStartCut(OvertimeAtStart, OvertimeIn, OvertimeStartsAt, value);
                    OvertimeUntilEndUnchanged = OvertimeAtStart + OvertimeInCorrected + UnpaidTime;
                }
            }
        }

        public double? OvertimeInCorrected
        {
            get => GetPropertyValue(() => OvertimeInCorrected);
            set
            {
                // Any change in corrected overtime moves the corrected end balance.
                if (SetPropertyValue(() => OvertimeInCorrected, value)) CalculateOvertimeUntilEnd();
            }
        }

        public double? OvertimeUntilEndUnchanged
        {
            get => GetPropertyValue(() => OvertimeUntilEndUnchanged);
            set
            {
                // The Cumulative branch of CalculatePaidOvertime reads this total, so a change
                // recomputes the paid overtime.
                if (SetPropertyValue(() => OvertimeUntilEndUnchanged, value)) CalculatePaidOvertime();
            }
        }
        public string MonthName { get => GetPropertyValue(() => MonthName); set => SetPropertyValue(() => MonthName, value); }

        public List<Resource<OvertimeCutMode>> OvertimeCutModes
        {
            get => GetPropertyValue(() => OvertimeCutModes);
            set => SetPropertyValue(() => OvertimeCutModes, value);
        }

        public Resource<OvertimeCutMode> SelectedOvertimeLimitation
        {
            get => GetPropertyValue(() => SelectedOvertimeLimitation);
            set
            {
                // Monthly and Cumulative count as limited. Manually switches automatic payment
                // off, which leaves PaidOvertime as entered, and the end balance is recomputed for
                // the new mode.
                if (SetPropertyValue(() => SelectedOvertimeLimitation, value))
                {
                    IsOvertimeLimited = SelectedOvertimeLimitation != null
                                        && SelectedOvertimeLimitation.Value != OvertimeCutMode.Manually;
                    if (SelectedOvertimeLimitation != null
                        && SelectedOvertimeLimitation.Value == OvertimeCutMode.Manually)
                        IsPaidOvertimeCalculated = false;
                    CalculateOvertimeUntilEnd();
                }
            }
        }

        public bool IsOvertimeLimited { get => GetPropertyValue(() => IsOvertimeLimited); set => SetPropertyValue(() => IsOvertimeLimited, value); }

        public double MaximumOvertime
        {
            get => GetPropertyValue(() => MaximumOvertime);
            set
            {
                // Paid overtime is recomputed first because the end balance subtracts it. The
                // second call also covers the case where PaidOvertime did not change and so its
                // setter did not recompute.
                if (SetPropertyValue(() => MaximumOvertime, value))
                {
                    CalculatePaidOvertime();
                    CalculateOvertimeUntilEnd();
                }
            }
        }

        public bool IsPaidOvertimeCalculated
        {
            get => GetPropertyValue(() => IsPaidOvertimeCalculated);
            set
            {
                if (SetPropertyValue(() => IsPaidOvertimeCalculated, value))
                {
                    // Automatic payment and a manual paid-time decrease are kept exclusive:
                    // turning the flag on zeroes DecreasePaidTime.
                    if (IsPaidOvertimeCalculated) DecreasePaidTime = 0;
                    CalculatePaidOvertime();
                }
            }
        }

        /// <summary>
        /// True only when the authenticated user holds the summary-manage permission. The OK
        /// command is disabled otherwise.
        /// </summary>
        public bool CanManageSummary =>
            Authentication != null && Authentication.Permissions.Contains("summary@manage");

        public WorkContract WorkContract { get => GetPropertyValue(() => WorkContract); set => SetPropertyValue(() => WorkContract, value); }

        public double? UnpaidTime { get => GetPropertyValue(() => UnpaidTime); set => SetPropertyValue(() => UnpaidTime, value); }

        public double PaidOvertime
        {
            get => GetPropertyValue(() => PaidOvertime);
            set
            {
                // A new paid amount changes both the end balance and how the taken overtime is
                // spread over the months.
                if (SetPropertyValue(() => PaidOvertime, value))
                {
                    CalculateOvertimeUntilEnd();
                    CalculateMonthlyTakenOvertime();
                }
            }
        }

        /// <summary>
        /// Works from MonthlySummaries, the summary's date and PaidOvertime, so it needs
        /// UpdateMonthlySummaries to have filled the list first.
        /// </summary>
        private void CalculateMonthlyTakenOvertime()
        {
            var takenOvertime = new TakenOvertimeCalculationService(MonthlySummaries,Summary.Date,PaidOvertime);
            takenOvertime.CalculateTakenOvertime();

            MonthlyTakenOvertime = takenOvertime.MonthlyTakenOvertime.ToObservableCollection();
        }

        public double MissingHourCompensation
        {
            get => GetPropertyValue(() => MissingHourCompensation);
            set
            {
                if (SetPropertyValue(() => MissingHourCompensation, value))
                {
                    // Compensation feeds the automatic paid amount only in automatic mode. The end
                    // balance always includes it.
                    if (IsPaidOvertimeCalculated)
                        CalculatePaidOvertime();
                    CalculateOvertimeUntilEnd();
                }
            }
        }

        public double DecreasePaidTime
        {
            get => GetPropertyValue(() => DecreasePaidTime);
            set
            {
                // Only the end balance depends on this value.
                if (SetPropertyValue(() => DecreasePaidTime, value))
                    CalculateOvertimeUntilEnd();
            }
        }

        public double OvertimeUntilEndCorrected
        {
            get => GetPropertyValue(() => OvertimeUntilEndCorrected);
            set => SetPropertyValue(() => OvertimeUntilEndCorrected, value);
        }

        public ObservableCollection<CustomFieldContentDto> CustomFieldContent
        {
            get => GetPropertyValue(() => CustomFieldContent);
            set => SetPropertyValue(() => CustomFieldContent, value);
        }

        public ObservableCollection<CustomFieldDto> CustomFields { get => GetPropertyValue(() => CustomFields); set => SetPropertyValue(() => CustomFields, value); }

        /// <summary>
        /// False for both a null collection and an empty one.
        /// </summary>
        public bool HasCustomFields => CustomFields?.Any() ?? false;

        public bool IsWageWorkerOrShiftWorker => WorkContract == WorkContract.ShiftWorker || WorkContract == WorkContract.Worker;

        #endregion

        /// <summary>
        /// Computes the end-of-month balance for the selected mode. It stays unchanged until the
        /// start overtime, the corrected overtime and a mode are all present, which is why the
        /// early setter calls during InitializePage have no effect.
        /// </summary>
        private void CalculateOvertimeUntilEnd()
        {
            if (OvertimeAtStart == null || OvertimeInCorrected == null || SelectedOvertimeLimitation == null) return;

            double overtime = 0;
            // Net movement this month. Example: corrected 8 + unpaid 4 - paid 5 = 7, with a null
            // UnpaidTime counted as 0.
            var overtimeOut = OvertimeInCorrected.Value + UnpaidTime.GetValueOrDefault() - PaidOvertime;
            switch (SelectedOvertimeLimitation.Value)
            {
                case OvertimeCutMode.Manually:
                    // No cap: with start 3, missing-hour compensation 1 and decrease 0, the
                    // balance is 3 + 7 + 1 + 0 = 11.
                    overtime = OvertimeAtStart.Value + overtimeOut + MissingHourCompensation + DecreasePaidTime;
                    break;
                case OvertimeCutMode.Monthly:
                    // Only this month's net movement is capped: with a maximum of 6, the balance
                    // is 3 + min(7, 6) + 1 = 10.
                    overtime = OvertimeAtStart.Value + Math.Min(overtimeOut, MaximumOvertime) + MissingHourCompensation + DecreasePaidTime;
                    break;
                case OvertimeCutMode.Cumulative:
                    // The whole balance is capped: min(3 + 7 + 1 + 0, 6) = 6. A mode outside these
                    // three would leave 0.
                    overtime = Math.Min(OvertimeAtStart.Value + overtimeOut + MissingHourCompensation + DecreasePaidTime, MaximumOvertime);
                    break;
            }

            OvertimeUntilEndCorrected = overtime;
        }

        private void CalculatePaidOvertime()
        {
            // Runs only in automatic mode when both totals exist. Manually has no case, so
            // PaidOvertime keeps its entered value.
            if (IsPaidOvertimeCalculated && OvertimeUntilEndUnchanged != null && OvertimeIn != null)
                switch (SelectedOvertimeLimitation.Value)
                {
                    case OvertimeCutMode.Monthly:
                        // Uses the raw OvertimeIn, not the corrected value. Example: max(0, 10 + 1
                        // - 6) = 5, and anything at or below the maximum pays 0.
                        PaidOvertime = Math.Max(0, OvertimeIn.Value + MissingHourCompensation - MaximumOvertime);
                        break;
                    case OvertimeCutMode.Cumulative:
                        // Uses the accumulated unchanged total instead: max(0, 15 + 1 - 6) = 10.
                        PaidOvertime = Math.Max(0, OvertimeUntilEndUnchanged.Value + MissingHourCompensation
                                                   - MaximumOvertime);
                        break;
                }
        }

        /// <summary> In this approach source of data for start counting overtime is an Overtime of previous month
        /// Previous month overtime is value representing absolute difference between working hours accumulated
        /// in the current month and the number of hours from all the previous month's working time accounts (summaries) for which 
        /// this employee had </br></br>
        /// Rules for interpretation of the values:</br>
        /// 1) Value greater than 0.0 represents that employee has worked more than the sum of working time accounts from the
        /// previous months
        /// 2) Value equal to 0.0 represents that employee account balance is even in each period
        /// 3) Value smaller than 0.0 represents that employee should work more to supplement the number of hours required from
        /// the previous working time account </br></br>        
        /// Scenarios: </br>
        /// 1) If employee worked only part of the working hours (e.g. 2.0 hours "of" 8.0 hours) he should not have overtime recognized
        /// incomplete day would take negative workingTAccountBalance </br>
        /// 2) If employee worked only part of the working - but it is in compensation for the missing ours that exceeds count of required
        /// hours - value should be greater than 0 </br></br>
        /// OvertimeStartsAt is value set by admin in Client Management, this value is to indicate after what time register marked by
        /// employee time is counted se value returned by <see cref="OvertimeStartCut"/> is working time account for the period </br></br>
        /// Exceptions: </br>
        /// Some of the enterprises allow to minimize negative overtime between periods to ensure equal working hours within the whole
        /// year </br>
        /// If exceptionForMinusOvertime is turned on, even if accumulated working time is below required this minus time is not counted
        /// in the working account balance in total </br></br> </summary>
        private static double? OvertimeStartCut(
            double? previousMonthOvertime,
            double? currentOvertime,
            double overtimeStartsCountingFrom,
            bool exceptionForMinusWorkingTimeAccount)
        {
            // Null or non-positive current overtime is returned unchanged, so a negative month
            // stays negative. A null previous balance also skips the cut.
            if (currentOvertime <= 0 || currentOvertime == null || previousMonthOvertime == null) return currentOvertime;

            // A negative threshold is treated as 0, so the cut can never add hours.
            overtimeStartsCountingFrom = Math.Max(0, overtimeStartsCountingFrom);
            var overtime = currentOvertime.Value;

            // to ensure year round equal working hours there is an exception when employee can't get minus in working time account
            if (!exceptionForMinusWorkingTimeAccount || previousMonthOvertime >= 0)
                overtime = Math.Max(0, overtime - overtimeStartsCountingFrom);

            // Example: current 10 and threshold 2 give 8. With the exception on and a previous
            // balance of -4, the cut is skipped and 10 is returned.
            return overtime;
        }

        /// <summary>
        /// Loads every monthly summary visible to the current authentication and stores them before
        /// running okAction. okAction must not be null.
        /// </summary>
        private void UpdateMonthlySummaries(Action okAction)
        {
            SummaryService(
                s => s.BeginLoadAllMonthlySummaries(
                    Authentication,
                    delegate(IAsyncResult async)
                        {
                            TpFault fault = null;
                            List<MonthlySummaryDto> summaries = null;

                            var canContinue = SecuredWebCall(s, () => { summaries = s.EndLoadAllMonthlySummaries(out fault, async); });
                            if (EvaluateFault(canContinue, fault, null, Authentication))
                            {
                                MonthlySummaries = summaries;
                                okAction();
                            }
                        },
                    null));
        }


        public override void CanExecuteOkDialogCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            base.CanExecuteOkDialogCommand(sender, eventArgs);
            // Keeps the base decision and additionally requires the manage permission.
            eventArgs.CanExecute &= CanManageSummary;
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Published before any property is read, so that handlers of the event act before the
            // values are copied.
            EventAggregator.PublishMessage(new TpForceBindingUpdateEvent());

            Summary.OvertimeStartsAt = OvertimeStartsAt;
            Summary.ExceptionForMinusWorkingTimeAccount = ExceptionForMinusWorkingTimeAccount;

            Summary.MaximumOvertime = MaximumOvertime;
            Summary.OvertimeCutMode = SelectedOvertimeLimitation.Value;
            Summary.IsOvertimeAboveLimitPaid = IsPaidOvertimeCalculated;
            Summary.PaidOvertime = PaidOvertime;
            Summary.MissingHourCompensation = MissingHourCompensation;
            Summary.DecreasePaidTime = DecreasePaidTime;

            // Each save starts only after the previous one succeeds; the base OK handling runs
            // last.
            SaveSummary(() => SaveCustomFields(() => base.ExecuteOkDialogCommand(sender, eventArgs)));
        }

        public void SaveSummary(Action okAction)
        {
            // The summary delegate is resolved from the kernel here rather than through the
            // summaryService factory.
            IoC.Kernel.Get<SummaryServiceDelegate>()(
                s => s.BeginSaveMonthlySummary(
                    Authentication,
                    Summary,
                    delegate(IAsyncResult async)
                    {
                        TpFault fault = null;
                        MonthlySummaryDto savedSummary = null;

                        var c = SecuredWebCall(s, () => { savedSummary = s.EndSaveMonthlySummary(out fault, async); });

                        // On a fault, EvaluateFault receives a command that repeats SaveSummary
                        // with the same continuation.
                        if (EvaluateFault(c, fault, new DynamicCommand(x => SaveSummary(okAction)), Authentication))
                        {
                            // The server's copy replaces the local one, which also refreshes
                            // SummaryId, and is handed back to the caller, who shows it.
                            Summary = savedSummary;
                            // Requires InitializePage to have received navigation data, because
                            // navigationData is dereferenced here.
                            navigationData.ResultSummary = savedSummary;
                            okAction();
                        }
                    },
                    null));
        }

        /// <summary>
        /// Rebuilt as a new collection by CalculateMonthlyTakenOvertime whenever PaidOvertime
        /// changes.
        /// </summary>
        public ObservableCollection<MonthTakenOvertime> MonthlyTakenOvertime
        {
            get => GetPropertyValue(() => MonthlyTakenOvertime);

            set => SetPropertyValue(() => MonthlyTakenOvertime, value);
        }

        /// <summary>
        /// Filled by UpdateMonthlySummaries and read by CalculateMonthlyTakenOvertime.
        /// </summary>
        public List<MonthlySummaryDto> MonthlySummaries
        {
            get => GetPropertyValue(() => MonthlySummaries);

            set => SetPropertyValue(() => MonthlySummaries, value);
        }
    }
}
