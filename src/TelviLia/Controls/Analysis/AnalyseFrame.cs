/*
 * Drives a tabbed analysis panel for one user, covering worktime, overtime, leave, sickness, wage
 * payment and rule settings. It loads monthly, yearly and daily summaries plus the work model from
 * remote services and shows them through two binding sources and directly set fields. Initialize
 * must run before any date event, because it fills the two combo boxes whose item order the switch
 * statements depend on, and it sets up the service factories. A date-range change records the
 * requested month, year and user, then queues a background load that waits half a second, drops
 * out if a newer period was requested, and marshals every GUI update onto the UI thread. The apply
 * and extend handlers edit the bound summaries, save or reload them, and force a fresh load of the
 * current period.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using CtrlState;
using TellaLin.Business.Client;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Core.Services.SummaryService.Dto;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Core.Services.WorkModelService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.SummaryService;
using TellaLin.Core.Wcf.Client.WorkModelService;
using TellaLin.CommonDialogs.Core;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Locale;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.MVVM.Controller;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.UIDataModel.Settings;
using TellaLin.Utils;
using TellaLin.Wpf.Common.UI.Configuration;

using MonthlySummaryDto = TellaLin.Core.Services.SummaryService.Dto.MonthlySummaryDto;
using TellaLin.Enums.Core;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.CommonDialogs.Common.Controls;

#endregion

namespace TellaLin.TelviLia.Controls.Analysis
{
    #region Locales

    public partial class AnalyseFrame {
        /// <summary>
        /// Keys for localized combo-box texts looked up through Reader.GetRegisteredString. The
        /// order of the items in cboWorkingContract comes from the Add calls in Initialize, not
        /// from the order of these members.
        /// </summary>
        public enum Resources {
            [Description("Template content")]
            Employee,
            [Description("Template content")]
            WageWorker,
            [Description("Template content")]
            Freelancer,
            [Description("Template content")]
            Shiftworker,
            [Description("Template content")]
            Wage_BasedOnModel,
            [Description("Template content")]
            Wage_HoursQuota,
            [Description("Template content")]
            Wage_MaxHoursQuota,
        }
    }

    #endregion

    [SuppressMessage("ReSharper", "AssignNullToNotNullAttribute")]
    [SuppressMessage( "Microsoft.Usage", "CA2213" )]
    [SuppressMessage( "Microsoft.Usage", "CA1001" )]
    public partial class AnalyseFrame: TellaLinControl {
        #region Employe member class

        /// <summary>
        /// Identifies a requested period as user, month and year. The value of the last request is
        /// kept in lastEssentials, so that repeated date-range events for the same month can be
        /// skipped and stale background loads can notice they were superseded.
        /// </summary>
        private struct EssentialData {
            public Guid UserId;
            public int Month;
            public int Year;


            /// <summary>
            /// Any object that is not an EssentialData is compared as a default instance, so a
            /// non-matching type only counts as equal when all three fields of this instance hold
            /// their default values.
            /// </summary>
            public override bool Equals(object obj) {
                var v = (obj is EssentialData) ? ((EssentialData) obj) : new EssentialData();
                return (v.UserId == UserId && v.Month == Month && v.Year == Year);
            }


            /// <summary>
            /// Defers to the ValueType implementation; only Equals is used by the shown code.
            /// </summary>
            public override int GetHashCode() {
                return base.GetHashCode();
            }
        }

        #endregion

        #region Fields

// ReSharper disable HeuristicallyNamedParameter
        private EssentialData lastEssentials;
// ReSharper restore HeuristicallyNamedParameter
        private DateTime currentDate;
        /// <summary>
        /// User whose data is shown. It is set once by Initialize and is copied into every
        /// EssentialData built by OnDateRangeChanged.
        /// </summary>
        private Guid userId;
        /// <summary>
        /// Set by Initialize so that the first OnSelectedDateChanged updates the per-day figures
        /// even when the date equals currentDate; cleared on first use.
        /// </summary>
        private Boolean invalidate;
        /// <summary>
        /// Daily summaries of the last loaded range. They are written by the background load and
        /// searched by UpdateCurrentDateTimes; a null value means no per-day figures are shown yet.
        /// </summary>
        private List<DailySummaryDto> dailySumaries;
        /// <summary>
        /// Stays null when no IClientRegistry is registered; OnExtendMonthlySummary then falls back
        /// to ViewingSystem.ByHours.
        /// </summary>
        private IClientRegistry registry;
        /// <summary>
        /// Contract used to pick the per-day formula in UpdateCurrentDateTimes. It changes only
        /// when a loaded monthly summary is a MonthlySummarySaveDto; otherwise the previous value
        /// is kept.
        /// </summary>
        private WorkContract workContract;

        #endregion

        #region Events
        
        /// <summary>
        /// Raised by OnApplyRules after a save attempt, with the button's sender and event
        /// arguments passed on.
        /// </summary>
        public event EventHandler RulesChangedEvent;

        #endregion
        
        #region Constructor

        /// <summary>
        /// The controls and their state keys are created in InitializeComponent, so
        /// controlState.Initialize has to run after it.
        /// </summary>
        public AnalyseFrame() {
            InitializeComponent();
            controlState.Initialize( this );
        }

        #endregion

        #region Public methods
        
        /// <summary>
        /// The four contract items are added in the order Employee, WageWorker, Shiftworker,
        /// Freelancer, and the wage items in the order model, fixed quota, quota until limit, max
        /// quota. UpdateMonthlySummary, OnApplyRules, OnApplyWagePayment and the
        /// IsBasedOnHoursQuota checks map SelectedIndex 0 to 3 to exactly this order. Calling
        /// Initialize again appends the items a second time.
        /// </summary>
        public void Initialize(Guid identityIdParam) {
            registry = IoC.Kernel.IsRegistered<IClientRegistry>() ? IoC.Kernel.Get<IClientRegistry>() : null;
            userId = identityIdParam;
            invalidate = true;

            holidaySelection.Initialize( userId );

            // register work contracts
            cboWorkingContract.Items.Add(Reader.GetRegisteredString(this, Resources.Employee));
            cboWorkingContract.Items.Add(Reader.GetRegisteredString(this, Resources.WageWorker));
            cboWorkingContract.Items.Add(Reader.GetRegisteredString(this, Resources.Shiftworker));
            cboWorkingContract.Items.Add(Reader.GetRegisteredString(this, Resources.Freelancer));

            // register wage payments
            cboWagePayment.Items.Add(WagePaymentRes.BasedOnWorkingTimeModel);
            cboWagePayment.Items.Add(WagePaymentRes.BasedOnFixedQuotaOfHours);
            cboWagePayment.Items.Add(WagePaymentRes.BasedOnFixedQuotaOfHoursUntilLimit);
            cboWagePayment.Items.Add(WagePaymentRes.BasedOnMaxQuotaOfHours);
            
            #region Fix Wcf services moq

            // The factories resolve a fresh service delegate from the IoC kernel on every property
            // access. Until this line has run, accessing SummaryService, WorkmodelService or
            // LoggingService throws NullReferenceException.
            summaryServiceFunc		= () => IoC.Kernel.Get<SummaryServiceDelegate>();
            workModelServiceFunc	= () => IoC.Kernel.Get<WorkModelServiceDelegate>();
            loggingServiceFunc		= () => IoC.Kernel.Get<TimeEntryLoggingServiceDelegate>();

            #endregion
        }

        #endregion
        
        #region Wcf services

        /// <summary>
        /// Each read calls the matching factory, so two consecutive Invoke calls may go through
        /// different delegate instances.
        /// </summary>
        private SummaryServiceDelegate      SummaryService		=> summaryServiceFunc();
        private WorkModelServiceDelegate    WorkmodelService	=> workModelServiceFunc();
        private TimeEntryLoggingServiceDelegate  LoggingService => loggingServiceFunc();

        private Func<SummaryServiceDelegate>        summaryServiceFunc;
        private Func<WorkModelServiceDelegate>      workModelServiceFunc;
        private Func<TimeEntryLoggingServiceDelegate> loggingServiceFunc;
        
        #endregion

        #region Event handlers

        /// <summary>
        /// Re-applies the control state after data or a selection changed; every handler that
        /// alters bound data or combo selections ends here.
        /// </summary>
        private void RefreshState() {
            controlState.Refresh();
        }


        /// <summary>
        /// Debounces period changes. Only the month and year of e.Start matter, so moving within
        /// one month triggers no reload, while moving to another month queues a load for that
        /// month.
        /// </summary>
        public void OnDateRangeChanged(object sender, DateRangeEventArgs e) {
            if (DesignMode) {
                return;
            }
            EssentialData essentials;
            essentials.Month = e.Start.Date.Month;
            essentials.Year = e.Start.Date.Year;
            essentials.UserId = userId;
            // An unchanged user, month and year ends the call; ForceUpdate clears the stored user
            // id to push a reload through this check.
            if (lastEssentials.Equals( essentials ))  {
                return;
            }
            // Stored before the MinValue check, so a MinValue start still becomes the last
            // requested period.
            lastEssentials = essentials;
            try {
                // A start of DateTime.MinValue is treated as having no range and loads nothing.
                if (e.Start.Date == DateTime.MinValue) {
                    return;
                }
                var queryDate = e.Start.Date;
                // The try/catch around this call covers only the code that runs before queuing.
                // Everything inside the lambda runs later on a thread-pool thread.
                ThreadPool.QueueUserWorkItem((object x) => {

                    // Waits half a second so that rapid navigation over several months leaves only
                    // the last request to reach the services.
                    Thread.Sleep( 500 );
                    // If another date-range change replaced lastEssentials during the wait, this
                    // item belongs to an outdated month and stops. The same test is repeated
                    // inside the lock, because a change can also arrive while waiting for the
                    // lock.
                    if (lastEssentials.Month != queryDate.Month || lastEssentials.Year != queryDate.Year) {
                        return;
                    }
                    // Serializes background loads for this frame, so only one of them writes the
                    // shared summary fields and calls the services at a time.
                    lock (this) {
                        if (lastEssentials.Month != queryDate.Month || lastEssentials.Year != queryDate.Year) {
                            return;
                        }

                        // Resolved here rather than read from the field; unlike the field, this
                        // assumes an IClientRegistry is registered.
                        var registry = IoC.Kernel.Get<IClientRegistry>();
                        #region Fill Summary & Hour Pyramid

                        MonthlySummaryDto monthlySummary = null;
                        YearlySummaryDto yearlySummary = null;
                        WorkModelDto model = null;
                        var auth = TpClientServiceLocator.Authentication;

                        // Each service call ignores its fault output, so a failed load leaves the
                        // local variable null. A null monthly or yearly summary later hides the
                        // frame.
                        SummaryService.Invoke(delegate(ISummaryService s) {
                            TpFault fault;
                            monthlySummary = s.LoadMonthlySummary(out fault, auth, queryDate);
                        }, ClientSetting.DefaultClientSetting, false);

                        SummaryService.Invoke(delegate(ISummaryService s) {
                            TpFault fault;
                            yearlySummary = s.LoadYearlySummary(out fault, auth, queryDate);
                        }, ClientSetting.DefaultClientSetting, false);

                        SummaryService.Invoke(delegate(ISummaryService s) {
                            TpFault fault;
                            // Covers whole months from the start of e.Start's month to the end of
                            // e.End's month. For example, a range from the 10th of one month to
                            // the 5th of the next loads daily summaries for both full months.
                            dailySumaries = s.LoadDailySummaries(out fault,
                                                                 auth,
                                                                 e.Start.Date.FirstDateInMonth(),
                                                                 e.End.Date.LastDateInMonth());
                        }, ClientSetting.DefaultClientSetting, false);
                        
                        // The work model is requested for the first day of the queried month and
                        // supplies the weekly figures on the rules page.
                        WorkmodelService.Invoke(delegate(IWorkModelService s) {
                            TpFault fault;
                            model = s.GetWorkModel(out fault, auth, queryDate.FirstDateInMonth());
                        }, ClientSetting.DefaultClientSetting, false);
                        
                        #endregion

                        #region Update GUI

                        // Without a window handle Invoke cannot marshal to the UI thread, so the
                        // loaded data is discarded.
                        if (((Control)this).IsHandleCreated){
                            Invoke(new Action(() => {
                                    // All control updates below run on the UI thread. The month
                                    // name is taken from e.Start in the current culture and fills
                                    // the {0} placeholder of the monthly labels.
                                    string month = e.Start.Date.ToString("MMMM");

                                    // Update Summary
                                    workContract = (monthlySummary as MonthlySummarySaveDto)?.WorkContract ?? workContract;
                                    worktimeIn.SetLabelParameter(month);
                                    estimatedWorktimeIn.SetLabelParameter(month);
                                    minusTimeUntilEnd.SetLabelParameter(month);
                                    minusTimeIn.SetLabelParameter(month);
                                    minusTimeAtStart.SetLabelParameter(month);
                                    minusTimeUntilEndOriginal.SetLabelParameter(month);
                                    minusTimeUntilEndUnchanged.SetLabelParameter(month);
                                    sicknessIn.SetLabelParameter(month);
                                    sicknessNotPaidIn.SetLabelParameter(month);
                                    holidaysInMonthDays.SetLabelParameter(month);
                                    holidaysInMonthHours.SetLabelParameter(month);
                                    overtimeUntilEnd.SetLabelParameter(month);
                                    overtimeIn.SetLabelParameter(month);
                                    overtimeAtStart.SetLabelParameter(month);
                                    overtimeUntilEndOriginal.SetLabelParameter(month);
                                    overtimeUntilEndUnchanged.SetLabelParameter(month);
                                    lblWeeklyWorkTime.SetLabelParameter(month);
                                    // The whole frame is shown only when both the monthly and the
                                    // yearly summary loaded. The update methods skip null input,
                                    // so the previous data stays bound while the frame is hidden.
                                    Visible = (monthlySummary != null && yearlySummary != null);
                                    // Runs before the tab checks below, because IsEmployee and
                                    // IsWagePayment read the summary that this call binds.
                                    UpdateMonthlySummary(monthlySummary, registry.ViewingSystem);

                                    // Update Yearly Summary
                                    UpdateYearlySummary( yearlySummary,e.Start  );

                                    // Example: seven workday models, five with HasToWork and 8
                                    // hours each and two with 0 hours, give 5 workdays and 40
                                    // hours. The sum includes days that do not have to be worked.
                                    if (model != null) {
                                        txtWeeklyWorkdays.Text = model.WorkdayModels.Count(wm => wm.HasToWork).ToString(CultureInfo.InvariantCulture);
                                        txtWeeklyWorktime.Text = model.WorkdayModels.Sum(wm => wm.EstimatedWorkingTime).ToString(CultureInfo.InvariantCulture);
                                    }

                                    // Recomputes the per-day figures from the newly loaded daily
                                    // summaries, for the first day of the new range.
                                    UpdateCurrentDateTimes(queryDate);
                                    HideShowOverviewTab();
                                    HideShowPaymentTab();
                                    RefreshState();
                                }));
                        }
                        #endregion
                    }
                });
                
            } catch (Exception exc) {
                // Reached only by failures before the work item is queued; errors in the
                // background load are not caught here.
                ApplicationHelper.ShowException(this, null, exc);
            }
        }

        /// <summary>
        /// Insertion uses fixed indexes and skips pages already present. Example with only Worktime
        /// and Rules shown, for an employee with the just-time-tracking flag: Overtime at 1 gives
        /// Worktime, Overtime, Rules; Leave at 2 then self-employed Leave at 2 then Sickness at 2
        /// end as Worktime, Overtime, Sickness, Leave (self-employed), Leave, Rules.
        /// </summary>
        private void HideShowOverviewTab()
        {
            if (IsEmployee(this))
            {
                InsertPage(1, pageOvertime);
                InsertPage(2, pageLeave);
                // Without the flag, the self-employed leave and sickness pages are neither added
                // nor removed here and keep whatever presence they already have.
                if (IoC.Kernel.Get<IClientRegistry>().IsFlaggedForJustTimeTracking)
                {
                    InsertPage(2, pageLeaveSelfEmployed);
                    InsertPage(2, pageSickness);
                }
            }
            else
            {
                RemovePage(pageOvertime);
                RemovePage(pageLeave);
                if (IoC.Kernel.Get<IClientRegistry>().IsFlaggedForJustTimeTracking)
                {
                    RemovePage(pageLeaveSelfEmployed);
                    RemovePage(pageSickness);
                }
            }
        }

        /// <summary>
        /// The payment page is shown only for wage or shift workers and only when the registry is
        /// not flagged for just-time tracking.
        /// </summary>
        private void HideShowPaymentTab()
        {
            var registry = IoC.Kernel.Get<IClientRegistry>();
            if (IsWagePayment(this) && !registry.IsFlaggedForJustTimeTracking)
            {
                InsertPage(5, pagePayment);
            }
            else
            {
                RemovePage(pagePayment);
            }
        }

        /// <summary>
        /// A null summary leaves the previous yearly binding and labels untouched.
        /// </summary>
        private void UpdateYearlySummary( YearlySummaryDto yearlySummary, DateTime date )
        {
            if (yearlySummary != null) {
                yearlySummaryBinding.DataSource = yearlySummary;
                yearlySummaryBinding.ResetBindings( false );

                // The year is formatted with the invariant culture and fills the {0} placeholder
                // of every yearly label.
                var year = yearlySummary.Year.ToString(CultureInfo.InvariantCulture);
                remainingHolidaysAsDays.SetLabelParameter(year);
                holidaysInAsDays.SetLabelParameter(year );
                annualHolidaysAsDays.SetLabelParameter(year);
                remainingHolidays.SetLabelParameter(year);
                holidaysIn.SetLabelParameter(year);
                annualHolidays.SetLabelParameter(year);
                holidaysInYearHours.SetLabelParameter(year);
                holidaysInYearDays.SetLabelParameter(year);
                sicknessInYear.SetLabelParameter(year);
                sicknessNotPaidInYear.SetLabelParameter(year);
                // The range text comes from a registered localized format with three placeholders:
                // year, start date and end date in short date form.
                lblYearRange.Text = String.Format(Reader.GetRegisteredString("analyseFrame", "analyseOverview_tabbedAnalyse_lblYearRange"), year, yearlySummary.StartDate.ToShortDateString(), yearlySummary.EndDate.ToShortDateString());
                

                // Before LeaveExpirationDate, annual leave includes the additional leave and the
                // remaining leave is counted until expiration; from that date on, only the annual
                // leave and the remainder of the new period are shown.
                if (date < yearlySummary.LeaveExpirationDate) {
                    annualHolidaysAsDays.Value = (yearlySummary.AdditionalLeaveAsDays + yearlySummary.AnnualLeaveAsDays).ToString("N2");
                    // The sum is taken before ?? applies, so if either part is null the shown
                    // value is 0; for example, 16 additional hours with a null annual leave
                    // display 0.
                    annualHolidays.Hours = yearlySummary.AdditionalLeave + yearlySummary.AnnualLeave ?? 0;
                    remainingHolidaysAsDays.Value = yearlySummary.RemainingLeaveAsDaysUntilExpiration.ToString("N2");
                    remainingHolidays.Hours = (yearlySummary.RemainingLeaveUntilExpiration ?? 0);
                }
                else {
                    annualHolidaysAsDays.Value = yearlySummary.AnnualLeaveAsDays.ToString("N2");
                    annualHolidays.Hours = yearlySummary.AnnualLeave ?? 0;
                    remainingHolidaysAsDays.Value = yearlySummary.RemainingLeaveAsDaysNewPeriod.ToString("N2");
                    remainingHolidays.Hours = yearlySummary.RemainingLeaveNewPeriod ?? 0;
                }
            }
        }

        /// <summary>
        /// Binds the monthly summary and fills the fields that need per-contract or per-payment
        /// logic. Callers are the background load and both extend handlers; a null summary changes
        /// nothing.
        /// </summary>
        private void UpdateMonthlySummary( MonthlySummaryDto monthlySummary, ViewingSystem viewingSystem )
        {
            if (monthlySummary != null) {
                this.summaryBinding.DataSource = monthlySummary;
                this.summaryBinding.ResetBindings( false ); 
                
                // Both "original" fields show the same text, previous overtime plus this month's
                // overtime, formatted for the viewing system; for example, 5 h carried over and 3
                // h this month show 8 h. The text stays empty when either part is null.
                minusTimeUntilEndOriginal.Value = overtimeUntilEndOriginal.Value = 
                    (monthlySummary.PreviousOvertime == null || monthlySummary.Overtime == null) ? String.Empty :
                     TimeEntryHelper.ToString( (monthlySummary.PreviousOvertime.Value + monthlySummary.Overtime.Value), viewingSystem, String.Empty, true );

                // A summary without country or region resets the holiday selection to Guid.Empty.
                this.holidaySelection.SelectedCountryId = (monthlySummary.Country?.Id) ?? Guid.Empty;
                this.holidaySelection.SelectedRegionId = (monthlySummary.Region?.Id) ?? Guid.Empty;

                // Worktime includes bank holidays only for wage workers, and the freelancer target
                // is reduced by spare time. Example: worktime 120, bank holiday 8, spare time 2
                // gives 130 for a wage worker and 122 for an employee. An unknown contract leaves
                // both the combo and the hours unchanged.
                switch (monthlySummary.WorkContract) {
                    case WorkContract.Employee:
                        this.cboWorkingContract.SelectedIndex = 0;
                        this.worktimeIn.Hours = monthlySummary.Worktime + monthlySummary.Sparetime;
                        this.estimatedWorktimeIn.Hours = monthlySummary.EstimatedWorktime;
                        break;
                    case WorkContract.WageWorker:
                        this.cboWorkingContract.SelectedIndex = 1;
                        this.worktimeIn.Hours = monthlySummary.Worktime + monthlySummary.BankHoliday + monthlySummary.Sparetime;
                        this.estimatedWorktimeIn.Hours = monthlySummary.EstimatedWorktime + monthlySummary.BankHoliday;
                        break;
                    case WorkContract.Shiftworker:
                        this.cboWorkingContract.SelectedIndex = 2;
                        this.worktimeIn.Hours = monthlySummary.Worktime + monthlySummary.Sparetime;
                        this.estimatedWorktimeIn.Hours = monthlySummary.EstimatedWorktime;
                        break;
                    case WorkContract.Freelancer:
                        this.cboWorkingContract.SelectedIndex = 3;
                        this.worktimeIn.Hours = monthlySummary.Worktime;
                        this.estimatedWorktimeIn.Hours = monthlySummary.EstimatedWorktime - monthlySummary.Sparetime;
                        break;
                    default:
                        break;
                }

                // The lower limit is shown for every payment mode, although OnApplyWagePayment
                // only writes it back for the quota-until-limit mode.
                this.lowerOvertimeLimit.Hours = monthlySummary.LowerOvertimeLimit;
                // The selected index follows the item order set in Initialize. The model mode
                // shows a quota of 0, the fixed mode shows PaidTime as quota, and the two limited
                // modes show MaxPaidTime as quota and PaidTime as actually paid hours.
                switch (monthlySummary.WagePayment) { 
                    case WagePayment.BasedOnWorkingTimeModel:
                        this.cboWagePayment.SelectedIndex = 0;
                        this.paidHoursQuota.Hours = 0;
                        switch (monthlySummary.WorkContract) {
                            case WorkContract.Employee:
                                // With a model-based payment, paid hours are the estimated
                                // worktime for employees, that value minus spare time for
                                // freelancers, and the estimated paid time for wage and shift
                                // workers.
                                this.realPaidHours.Hours = monthlySummary.EstimatedWorktime;
                                break;
                            case WorkContract.Freelancer:
                                this.realPaidHours.Hours = monthlySummary.EstimatedWorktime - monthlySummary.Sparetime;
                                break;
                            case WorkContract.WageWorker:
                                this.realPaidHours.Hours = monthlySummary.EstimatedPaidtime;
                                break;
                            case WorkContract.Shiftworker:
                                this.realPaidHours.Hours = monthlySummary.EstimatedPaidtime;
                                break;
                        }
                        break;
                    case WagePayment.BasedOnFixedQuotaOfHours:
                        this.cboWagePayment.SelectedIndex = 1;
                        this.paidHoursQuota.Hours = monthlySummary.PaidTime ?? 0;
                        this.realPaidHours.Hours = monthlySummary.PaidTime ?? 0;
                        break;
                    case WagePayment.BasedOnChangingQuotaOfHoursUntilLimit:
                        this.cboWagePayment.SelectedIndex = 2;
                        this.paidHoursQuota.Hours = monthlySummary.MaxPaidTime ?? 0;
                        this.realPaidHours.Hours = monthlySummary.PaidTime ?? 0;
                        break;
                    case WagePayment.BasedOnMaxQuotaOfHours:
                        this.cboWagePayment.SelectedIndex = 3;
                        this.paidHoursQuota.Hours = monthlySummary.MaxPaidTime ?? 0;
                        this.realPaidHours.Hours = monthlySummary.PaidTime ?? 0;
                        break;
                    default:
                        // Any other payment value throws out of this method, after the binding and
                        // the contract fields have already been updated.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        #region Tab handler

        /// <summary>
        /// A page already in the control is left where it is, so calling this with another index
        /// does not move it.
        /// </summary>
        private void InsertPage(int position, TabPage page) {
            if (this.tabbedAnalyse.TabPages.Contains(page)) {
                return;
            }
            this.tabbedAnalyse.TabPages.Insert(position, page);
            // Runs after each actual insertion, whichever page was inserted.
            this.pageOvertime.ResetBindings();
        }


        /// <summary>
        /// Removing a page that is not shown is a no-op, so callers can hide pages without checking
        /// first.
        /// </summary>
        private void RemovePage(TabPage page) {
            if (!this.tabbedAnalyse.TabPages.Contains(page)) {
                return;
            }
            this.tabbedAnalyse.TabPages.Remove(page);
        }

        #endregion

        /// <summary>
        /// Updates the per-day figures only when the day differs from currentDate or on the first
        /// call after Initialize.
        /// </summary>
        public void OnSelectedDateChanged(object sender, DateRangeEventArgs e) {
            if (DesignMode) {
                return;
            }
            if (invalidate || currentDate.Date != e.Start.Date) {
                invalidate = false;
                UpdateCurrentDateTimes(e.Start.Date);
            }
        }


        /// <summary>
        /// Computes the "at" figures for one day. Daily summaries must already be loaded; with a
        /// null list nothing is filled, and a day missing from a loaded list uses a fresh
        /// DailySummaryDto.
        /// </summary>
        private void UpdateCurrentDateTimes(DateTime date) {
            currentDate = date;
            try {
                string strDate = currentDate.ToShortDateString();
                estimatedWorktimeAt.SetLabelParameter(strDate);
                worktimeAt.SetLabelParameter(strDate);
                RefreshState();
                // The lookup compares whole DateTime values, so it matches only when the stored
                // dates and currentDate carry the same time of day.
                var s = dailySumaries == null ? null : (dailySumaries.FirstOrDefault(d => d.Date == currentDate) ?? new DailySummaryDto());

                if (s != null) {
                    double runningTime = 0;
                    // Only for today does the frame ask the logging service for a running entry,
                    // synchronously on the calling thread.
                    if (date.Date == TimeHelper.Today) {
                        var tpAuthentication = TpClientServiceLocator.Authentication;
                        ActiveTimeEntryDto activeEntry = null;
                        LoggingService.Invoke(service =>
                        {
                            TpFault fault;
                            activeEntry = service.GetActiveTimeEntry(out fault, tpAuthentication);
                        }, ClientSetting.DefaultClientSetting, false);
                            
                        // Running time is now minus logon time minus break hours; for example,
                        // logon at 08:00, now 12:30 and a 0.5 h break give 4.0 hours.
                        runningTime = activeEntry == null ? 0 : (TimeHelper.Now() - activeEntry.LogonTime).Add(-TimeSpan.FromHours(activeEntry.BreakTime)).TotalHours;
                    }
                    // Wage workers count bank holiday, sickness and leave as worked time and add
                    // bank holidays to the target; shift workers count sickness and leave but not
                    // bank holidays.
                    if (this.workContract == WorkContract.WageWorker) {
                        worktimeAt.Hours = s.Worktime + s.BankHoliday + s.Sick + s.Leave  + runningTime;
                        estimatedWorktimeAt.Hours = s.EstimatedWorktime + s.BankHoliday;

                    } else if(this.workContract == WorkContract.Shiftworker) {
                        worktimeAt.Hours = s.Worktime + s.Sick + s.Leave + runningTime;
                        estimatedWorktimeAt.Hours = s.EstimatedWorktime;

                    } else if(this.workContract == WorkContract.Employee || this.workContract == WorkContract.Freelancer) {
                        // Employees and freelancers count only logged worktime plus the running
                        // entry. Any other contract value leaves both day fields unchanged.
                        worktimeAt.Hours = s.Worktime + runningTime;
                        estimatedWorktimeAt.Hours = s.EstimatedWorktime;

                    }
                }
            } catch(Exception exc){
                // Errors are only logged, so a failed service call leaves the old day values in
                // place without a message.
                IoC.TechLogService.LogException(GetType(), exc);
            }
        }

        /// <summary>
        /// Does nothing until a monthly summary is bound. Otherwise it reissues the date events for
        /// currentDate.
        /// </summary>
        public void RefreshContent() {
            var monthlySummary = summaryBinding.DataSource as MonthlySummaryDto;
            if (monthlySummary == null) {
                return;
            }
            // This only reloads when lastEssentials no longer matches, as after ForceUpdate;
            // otherwise the call returns at the equality check.
            this.OnDateRangeChanged(this, new DateRangeEventArgs(currentDate, currentDate));
            // With invalidate cleared and an unchanged currentDate, this call does not recompute
            // the day figures.
            this.OnSelectedDateChanged(this, new DateRangeEventArgs(currentDate, currentDate));
        }

        public Boolean OriginalNotDiffers(Object ctrl) {
            return !OriginalDiffers(ctrl);
        }

        /// <summary>
        /// True when the carried-over plus monthly overtime differs from the total. For example,
        /// previous 5 and month 3 against a total of 6 give true. Missing data, including a null
        /// TakenOvertime, gives false.
        /// </summary>
        public Boolean OriginalDiffers(Object ctrl) {
            var dto = summaryBinding.DataSource as MonthlySummaryDto;
            if (dto == null 
                || dto.PreviousOvertime == null
                || dto.Overtime == null
                || dto.TakenOvertime == null){
                return false;
            }
            return (dto.PreviousOvertime + dto.Overtime) != dto.TotalOvertime;
        }

        /// <summary>
        /// Each minus-time check is the plain negation of its overtime counterpart, so it returns
        /// true also when no summary is bound.
        /// </summary>
        public Boolean HasMinusTimeAtStart( Object ctrl ) {
            return !HasOvertimeAtStart( ctrl );
        }

        public Boolean HasMinusTime( Object ctrl ) {
            return !HasOvertime( ctrl );
        }

        public Boolean HasMinusTimeOriginal( Object ctrl ) {
            return !HasOvertimeOriginal( ctrl );
        }

        public Boolean HasMinusTimeInMonth( Object ctrl ) {
            return !HasOvertimeInMonth( ctrl );
        }

        /// <summary>
        /// Zero counts as overtime: a total of 0 gives true here and false for HasMinusTime.
        /// </summary>
        public Boolean HasOvertime( Object ctrl ) {
            var dto = summaryBinding.DataSource as MonthlySummaryDto;
            return (dto != null && dto.TotalOvertime >= 0.0);
        }

        /// <summary>
        /// Same sign test as HasOvertime, but on previous plus monthly overtime instead of the
        /// stored total.
        /// </summary>
        public Boolean HasOvertimeOriginal( Object ctrl ) {
            var dto = summaryBinding.DataSource as MonthlySummaryDto;
            if (dto == null 
                || dto.PreviousOvertime == null
                || dto.Overtime == null) {
                return false;
            }
            return (dto.PreviousOvertime + dto.Overtime) >= 0.0;
        }

        /// <summary>
        /// Tests only this month's overtime; null data gives false.
        /// </summary>
        public Boolean HasOvertimeInMonth(Object ctrl) {
            var dto = summaryBinding.DataSource as MonthlySummaryDto;
            if (dto == null 
                || dto.Overtime == null) {
                return false;
            }
            return dto.Overtime >= 0.0;
        }

        /// <summary>
        /// Tests only the overtime carried into the month; null data gives false.
        /// </summary>
        public Boolean HasOvertimeAtStart( Object ctrl ) {
            var dto = summaryBinding.DataSource as MonthlySummaryDto;
            if (dto == null
                || dto.PreviousOvertime == null)
            {
                return false;
            }
            return dto.PreviousOvertime >= 0.0;
        }

        /// <summary>
        /// Any of the three quota modes counts; no selection (index -1) gives false.
        /// </summary>
        public Boolean IsBasedOnHoursQuota( Object ctrl ) {
            return cboWagePayment.SelectedIndex == 1 || cboWagePayment.SelectedIndex == 2 || cboWagePayment.SelectedIndex == 3;
        }

        /// <summary>
        /// Index 2 is the quota-until-limit item, which is the only mode that also edits the lower
        /// overtime limit.
        /// </summary>
        public Boolean IsBasedOnHoursQuotaWithLimit( Object ctrl ) {
            return cboWagePayment.SelectedIndex == 2;
        }

        /// <summary>
        /// Both leave-unit checks return false while no yearly summary is bound.
        /// </summary>
        public Boolean IsHolidayAsHours( Object ctrl ) {
            var dto = yearlySummaryBinding.DataSource as YearlySummaryDto;
            return dto != null && dto.LeaveCalculation == LeaveCalculation.Hours;
        }
        
        public Boolean IsHolidayAsDays( Object ctrl ) {
            var dto = yearlySummaryBinding.DataSource as YearlySummaryDto;
            return dto != null && dto.LeaveCalculation == LeaveCalculation.Days;
        }

        /// <summary>
        /// Freelancers count as not employed. With no summary bound, the answer depends only on the
        /// product line, which is read from the client settings on each call.
        /// </summary>
        public Boolean IsEmployee( Object ctrl ) {
            var dto = summaryBinding.DataSource as MonthlySummaryDto;
            var setting = ClientFactory.TelviLiaProvider.LoadRegTpClientSettings();

            return ((dto == null || dto.WorkContract == WorkContract.Employee || dto.WorkContract == WorkContract.WageWorker
                || dto.WorkContract == WorkContract.Shiftworker) && 
                // so workContract selection is reachable for justtimetracking
                 setting.ProductLine != ProductLine.JustTimeTracking); 
        }
        
        /// <summary>
        /// Like IsEmployee, but restricted to wage and shift workers; HideShowPaymentTab also
        /// checks the registry flag.
        /// </summary>
        public Boolean IsWagePayment( Object ctrl ) {
            var dto = summaryBinding.DataSource as MonthlySummaryDto;
            var setting = ClientFactory.TelviLiaProvider.LoadRegTpClientSettings();

            return ((dto == null || dto.WorkContract == WorkContract.WageWorker
                || dto.WorkContract == WorkContract.Shiftworker) &&
                // so workContract selection is reachable for justtimetracking
                 setting.ProductLine != ProductLine.JustTimeTracking);
        }

        #region Event Handler

        /// <summary>
        /// A changed holiday country or region is only saved when Apply is pressed.
        /// </summary>
        private void OnRulesChanged(object sender, EventArgs e) {
            this.RefreshState();
        }

        /// <summary>
        /// The finally block runs even after the early return, so ForceUpdate and RefreshState
        /// always follow a click.
        /// </summary>
        private void OnApplyRules(object sender, EventArgs e) {
            try {
                var summary = summaryBinding.DataSource as MonthlySummaryDto;
                if (summary == null) {
                    return;
                }
                // Index order matches Initialize. Switching to employee or freelancer clears
                // PaidTime; no selection leaves the contract unchanged.
                switch (cboWorkingContract.SelectedIndex) {
                    case 0:
                        summary.WorkContract = WorkContract.Employee;
                        summary.PaidTime = null;
                        break;
                    case 1:
                        summary.WorkContract = WorkContract.WageWorker;
                        break;
                    case 2:
                        summary.WorkContract = WorkContract.Shiftworker;
                        break;
                    case 3:
                        summary.WorkContract = WorkContract.Freelancer;
                        summary.PaidTime = null;
                        break;
                    default:
                        // do nothing
                        break;
                }
                // Country and region are taken from the selection control as they are, including
                // no selection.
                summary.Country = this.holidaySelection.SelectedCountry;
                summary.Region = this.holidaySelection.SelectedRegion;

                // Commits pending edits of the bound controls into the summary before it is sent.
                this.summaryBinding.EndEdit();
                var auth = TpClientServiceLocator.Authentication;
                TpFault fault = null;
                SummaryService.Invoke(delegate(ISummaryService s) {
                    summary = s.SaveMonthlySummary(out fault, auth, summary);
                }, ClientSetting.DefaultClientSetting, false);
                
                // A service fault is shown as information, and the rules event is still raised
                // afterwards.
                if (fault != null) {
                    ApplicationHelper.ShowInformation(this, fault.Message);
                }
                if (this.RulesChangedEvent != null) {
                    this.RulesChangedEvent(sender, e);
                }

            } catch (Exception exc) {
                ApplicationHelper.ShowException(this, null, exc);
            } finally {
                // Clearing the stored user id and re-running the date events makes the frame
                // reload the saved month from the service.
                this.ForceUpdate();
                this.RefreshState();
            }
        }
        
        /// <summary>
        /// Reloads the holiday selection and, when a monthly summary is bound, the whole current
        /// period.
        /// </summary>
        internal void ForceUpdate() {
            // Makes the next equality check in OnDateRangeChanged differ from the stored period.
            this.lastEssentials.UserId = Guid.Empty;
            this.holidaySelection.Initialize(userId);
            this.RefreshContent();
        }

        /// <summary>
        /// Opens the yearly summary editor through the event aggregator; after a confirmed edit,
        /// both summaries are reloaded for currentDate and rebound.
        /// </summary>
        private void OnExtendYearlySummary( object sender, EventArgs e ) {
            try {
                var yearlySummary = yearlySummaryBinding.DataSource as YearlySummaryDto;
                if (yearlySummary == null) {
                    return;
                }

                // PublishMessage is expected to fill DialogResult before it returns, because the
                // result is read on the next line.
                var eventParameter = new NavigateToEditYearlySummary(TpClientServiceLocator.Authentication, yearlySummary);
                Kernel.Instance.EventAggregator.PublishMessage( eventParameter );

                // A null or false result leaves the bound data untouched.
                if(eventParameter.DialogResult == true)
                {
                    yearlySummary = null;
                    MonthlySummaryDto monthlySummary = null;
                    TpFault fault = null;

                    // Both reloads share one fault variable that is never read, so a failed load
                    // passes null into the update methods, which then skip it.
                    SummaryService.Invoke(delegate (ISummaryService s) {
                        monthlySummary = s.LoadMonthlySummary(out fault, TpClientServiceLocator.Authentication, currentDate);
                    }, ClientSetting.DefaultClientSetting, false);

                    SummaryService.Invoke(delegate (ISummaryService s) {
                        yearlySummary = s.LoadYearlySummary(out fault, TpClientServiceLocator.Authentication, currentDate);
                    }, ClientSetting.DefaultClientSetting, false);

                    var registry = IoC.Kernel.Get<IClientRegistry>();
                    // Rebinds on the UI thread without the half-second delay or the period check
                    // used by OnDateRangeChanged.
                    UpdateYearlySummary( yearlySummary,currentDate );
                    UpdateMonthlySummary( monthlySummary, registry.ViewingSystem );
                }
            } catch (Exception exc) {
                ApplicationHelper.ShowException(this, null, exc);
            } finally {
                RefreshState();
            }
        }


        /// <summary>
        /// Opens the monthly summary editor. After a confirmed edit, the returned summary is bound
        /// directly, without reloading from the service.
        /// </summary>
        private void OnExtendMonthlySummary( object sender, EventArgs e ) {
            try {
                var monthlySummary = summaryBinding.DataSource as MonthlySummaryDto;
                if (monthlySummary == null) {
                    return;
                }

                var eventParameter = new NavigateToEditMonthlySummary(TpClientServiceLocator.Authentication, monthlySummary);
                Kernel.Instance.EventAggregator.PublishMessage( eventParameter );

                if(eventParameter.DialogResult == true)
                {
                    // Uses the registry cached by Initialize, falling back to
                    // ViewingSystem.ByHours when none was registered.
                    UpdateMonthlySummary(eventParameter.ResultSummary, this.registry?.ViewingSystem ?? ViewingSystem.ByHours );
                }
            } catch (Exception exc) {
                ApplicationHelper.ShowException(this, null, exc);
            }finally {
                RefreshState();
            }
        }


        /// <summary>
        /// Wired to the wage payment combo, so the selection state is re-applied as soon as the
        /// mode changes, before anything is saved.
        /// </summary>
        private void OnRefreshState(Object sender, EventArgs e) {
            RefreshState();
        }


        /// <summary>
        /// Copies the chosen mode and quota into the bound summary, saves it, and always forces a
        /// reload in the finally block, even after the early return.
        /// </summary>
        private void OnApplyWagePayment(Object sender, EventArgs e) {
            try {
                var summary = summaryBinding.DataSource as MonthlySummaryDto;
                if (summary == null) {
                    return;
                }
                // Index order matches Initialize. The model mode clears both paid-time values, and
                // the fixed mode stores the quota as PaidTime and clears MaxPaidTime.
                switch (cboWagePayment.SelectedIndex) {
                    case 0:
                        summary.PaidTime = null;
                        summary.MaxPaidTime = null;
                        summary.WagePayment = WagePayment.BasedOnWorkingTimeModel;
                        break;
                    case 1:
                        summary.PaidTime = paidHoursQuota.Hours;
                        summary.MaxPaidTime = null;
                        summary.WagePayment = WagePayment.BasedOnFixedQuotaOfHours;
                        break;
                    // The quota-until-limit mode stores the quota as MaxPaidTime together with the
                    // lower overtime limit, and leaves PaidTime as loaded.
                    case 2:
                        summary.MaxPaidTime = paidHoursQuota.Hours;
                        summary.LowerOvertimeLimit = this.lowerOvertimeLimit.Hours;
                        summary.WagePayment = WagePayment.BasedOnChangingQuotaOfHoursUntilLimit;
                        break;
                    // The max-quota mode stores only MaxPaidTime; PaidTime and the lower limit
                    // keep their loaded values.
                    case 3:
                        summary.MaxPaidTime = paidHoursQuota.Hours;
                        summary.WagePayment = WagePayment.BasedOnMaxQuotaOfHours;
                        break;
                    default:
                        // do nothing
                        break;
                }

                var auth = TpClientServiceLocator.Authentication;
                TpFault fault = null;
                // The reloaded data comes from ForceUpdate in the finally block, not from the
                // summary returned here.
                SummaryService.Invoke(delegate(ISummaryService s) {
                    summary = s.SaveMonthlySummary(out fault, auth, summary);
                }, ClientSetting.DefaultClientSetting, false);
                
                if (fault != null) {
                    ApplicationHelper.ShowInformation(this, fault.Message);
                }

            } catch (Exception exc) {
                ApplicationHelper.ShowException(this, null, exc);
            } finally {
                // Rebinds the month so the payment fields show the saved values.
                this.ForceUpdate();
                this.RefreshState();
            }
        }

        #endregion

        #endregion
    }
}
