/*
 * Date panel for a report filter: the user picks a timeframe and a Since/Until range, and the
 * panel reads and writes a shared TimeEntrySearchDto. The host calls Initialize, then one of the
 * base setters, then BindData. BindData fills the timeframe list and runs OnChangeTimeFrame. That
 * handler stores the chosen timeframe in the filter and presets both pickers, from the filter or
 * from the user's first and last logon entries fetched through the authentication service.
 * TakeData writes the pickers back into the same filter object.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;
using PrilaVia.Utils;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums;
using TellaLin.Enums.Reports;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Locale;
using TellaLin.Module.Infrastructure.Core;
using System.Linq;
using static PrilaVia.Utils.IoC.IoC;
using TellaLin.Utils;

namespace TellaLin.TelviLia.Controls.ReportFilter {
    public partial class DateSelection : LocalizedControl {
        #region Fields

        /// <summary>
        /// Held by reference from Initialize, so the TimeFrame and logon/logoff times written here
        /// reach the caller's filter; BindData reads it without a null check, so Initialize must
        /// come first.
        /// </summary>
        private TimeEntrySearchDto filterFilter;
        private Guid userId;
        /// <summary>
        /// Set only by SetDailyBase, SetWeeklyBase and SetMonthlyBase; BindData and
        /// OnChangeTimeFrame throw ArgumentOutOfRangeException when it is none of Day, Week or
        /// Month.
        /// </summary>
        private TimeBase timeBase;
        private readonly Func<AuthenticationServiceDelegate> authenticationService;

        #endregion Fields

        #region Constructors

        public DateSelection() {
            InitializeComponent();
            // The container is asked for the delegate on every access of AuthenticationService,
            // not once here.
            authenticationService = () => Kernel.Get<AuthenticationServiceDelegate>(); ;
        }

        #endregion Constructors

        #region Properties

        private TpAuthentication Authentication { get; set; }
        public AuthenticationServiceDelegate AuthenticationService => authenticationService();

        #endregion Properties

        #region Methods

        public void Initialize(TimeEntrySearchDto timeEntryFilter, TpAuthentication authentication, Guid identityId) {
            filterFilter = timeEntryFilter;
            Authentication = authentication;
            userId = identityId;
            controlState.Initialize(this);
        }

        private void OnChangeTimeFrame(object sender, EventArgs e) {
            try {
                switch (this.timeBase) {
                    case TimeBase.Day:
                    case TimeBase.Week:
                        // Day and week lists are built from TimeEntrySearchTimeFrame in enum
                        // order, so the combo index is cast to that enum and then to
                        // TimeFrameFiltering by underlying value.
                        this.filterFilter.TimeFrame = (TimeFrameFiltering)(TimeEntrySearchTimeFrame) this.cboTimeFrame.SelectedIndex;
                        break;
                    case TimeBase.Month:
                        var userTimeFrame = (TimeFrameFiltering) this.cboTimeFrame.SelectedIndex;
                        // Month lists hold TimeFrameFiltering values; the chosen value is matched
                        // by name to TimeEntrySearchTimeFrame, and a name with no counterpart
                        // falls back to Month.
                        if (Enum.TryParse(userTimeFrame.ToString(), out TimeEntrySearchTimeFrame searchTimeFrame))
                            this.filterFilter.TimeFrame = (TimeFrameFiltering)searchTimeFrame;
                        else
                            this.filterFilter.TimeFrame = (TimeFrameFiltering)TimeEntrySearchTimeFrame.Month;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                string error;
                UserLogonDto result = null;
                TpFault fault = null;
                AuthenticationService(service =>
                    StaticServiceCallHelper.SecuredWebCall(service as ICommunicationObject, out error,
                        () => {
                            result = service.SearchUserLogons(out fault,
                                Authentication,
                                new UserSearchDto {
                                    UserFiltering = UserFiltering.Ids,
                                    UserIds = new[] {userId}
                                })
                                .FirstOrDefault();
                        }));
                // Rethrowing the fault lets the catch below report it through
                // ApplicationHelper.ShowException.
                if (fault != null)
                    throw new FaultException(fault.Message);

                // When no logon record comes back, both range ends default to today.
                var firstEntry = result?.FirstEntry ?? TimeHelper.Today;
                var lastEntry = result?.LastEntry ?? TimeHelper.Today;

                // A stored time wins only if it is later than DateTime.MinValue; a null LogonTime
                // compares false and so also falls back to the first entry.
                dteSince.Value = filterFilter?.LogonTime > DateTime.MinValue ? filterFilter.LogonTime ?? firstEntry : firstEntry;
                dteUntil.Value = filterFilter?.LogoffTime > DateTime.MinValue ? filterFilter.LogoffTime ?? lastEntry : lastEntry;

                controlState.Refresh();
            }
            catch (Exception exception) {
                ApplicationHelper.ShowException(this, null, exception);
            }
        }

        /// <summary>
        /// In the designer, base.OnLoad is skipped, so Load handlers do not run there.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            if (DesignMode)
                return;
            base.OnLoad(e);
        }

        public void TakeData() {
            // Pickers keep a full date even in monthly mode, where only month and year are shown,
            // so the picked day is passed on as well.
            filterFilter.LogonTime = dteSince.Value;
            filterFilter.LogoffTime = dteUntil.Value;

            if (filterFilter.LogonTime > filterFilter.LogoffTime) {
                // if user entered since date after until date, swap filter dates to get logical search result.
                var sinceDatetime = filterFilter.LogonTime;
                filterFilter.LogonTime = filterFilter.LogoffTime;
                filterFilter.LogoffTime = sinceDatetime;
            }

            // Daily and monthly bases stop here, keeping the picker values as entered after any
            // swap.
            if (timeBase != TimeBase.Week) return;
            // for weekly reports: get all time entries between monday and sunday
            filterFilter.LogonTime = TimeHelper.PreviousWeekday(DayOfWeek.Monday, filterFilter.LogonTime ?? DateTime.Today);
            filterFilter.LogoffTime = TimeHelper.NextWeekday(DayOfWeek.Sunday, filterFilter.LogoffTime ?? DateTime.Today);
        }

        public void BindData() {
            cboTimeFrame.Items.Clear();
            switch (this.timeBase) {
                case TimeBase.Day:
                case TimeBase.Week:
                    foreach (TimeEntrySearchTimeFrame timeFrame in Enum.GetValues(typeof(TimeEntrySearchTimeFrame))) {
                        cboTimeFrame.Items.Add(Reader.GetRegisteredString(typeof(TimeEntrySearchTimeFrame), timeFrame));
                    }
                    break;
                case TimeBase.Month:
                    foreach (TimeFrameFiltering timeFrame in Enum.GetValues(typeof(TimeFrameFiltering))) {
                        cboTimeFrame.Items.Add(Reader.GetRegisteredString(typeof(TimeEntrySearchTimeFrame), timeFrame));
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // The current TimeFrame is found by its localized text; if that text is not in the
            // list, index 1 is selected.
            var selectedIndex = cboTimeFrame.Items.IndexOf(Reader.GetRegisteredString(typeof(TimeEntrySearchTimeFrame), filterFilter.TimeFrame));
            cboTimeFrame.SelectedIndex = selectedIndex >= 0 ? selectedIndex : 1;
            controlState.Refresh();
            // Moving SelectedIndex off the -1 left by Items.Clear already raises
            // SelectedIndexChanged, so the handler can run twice during BindData.
            OnChangeTimeFrame(this, EventArgs.Empty);
        }

        public bool UserDefinedTimeFrame(object sender) {
            // True when no filter is set yet or its TimeFrame equals UserDefined, compared by
            // underlying value across the two enum types.
            return filterFilter == null || (TimeEntrySearchTimeFrame)filterFilter.TimeFrame == TimeEntrySearchTimeFrame.UserDefined;
        }

        /// <summary>
        /// These setters change only the picker display and timeBase; call one before BindData so
        /// the timeframe list matches the base.
        /// </summary>
        public void SetDailyBase() {
            dteSince.Format = DateTimePickerFormat.Short;
            dteUntil.Format = DateTimePickerFormat.Short;
            timeBase = TimeBase.Day;
        }

        public void SetWeeklyBase() {
            dteSince.Format = DateTimePickerFormat.Short;
            dteUntil.Format = DateTimePickerFormat.Short;
            timeBase = TimeBase.Week;
        }

        public void SetMonthlyBase() {
            dteSince.Format = DateTimePickerFormat.Custom;
            dteSince.CustomFormat = "MMM. yyyy"; // Set format to display month and year.

            dteUntil.Format = DateTimePickerFormat.Custom;
            dteUntil.CustomFormat = "MMM. yyyy";

            timeBase = TimeBase.Month;
        }

        #endregion Methods
    }
}
