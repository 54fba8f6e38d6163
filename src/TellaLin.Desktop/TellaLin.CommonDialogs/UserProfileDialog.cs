/*
 * Edits one user's profile through embedded controls and writes the result back together with that
 * user's month summaries. The constructor loads the user and their summary lock state, builds the
 * layout, and then hands the user to each child control. OnOk makes each control take its data,
 * saves the user, and copies the new defaults into the summary for the month of currentDate and
 * its yearly summary. It then deletes forecast summaries and recalculates. The employment buttons
 * push one contract flag into two controls.
 */
using System;
using System.Windows.Forms;
using TellaLin.UIDataModel.Settings;
using static TellaLin.Business.Factory;
using TellaLin.CommonDialogs.Core;
using TellaLin.Dao;
using TellaLin.Utils;
using TellaLin.Dao.Users;
using TellaLin.Business.Client;

namespace TellaLin.CommonDialogs
{
    /// <summary>
    /// Summary description for UserProfileDialog.
    /// </summary>
    public partial class UserProfileDialog : TellaLinForm
    {
        private readonly IUser user;

        private DateTime currentDate;

        /// <summary>
        /// Filled by GetSummaryLocking; whether it has a value decides which recalculation path
        /// OnOk takes, and it is passed to userDefaultsControl as a bool.
        /// </summary>
        private readonly DateTime? lockedUpTo;

        /// <summary>
        /// Builds only the layout: user stays null and no child control is initialized.
        /// </summary>
        public UserProfileDialog()
            : base("TpCommonDialogs")
        {
            // 
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public UserProfileDialog(ITellaLinConnection connectionParam, Guid identityIdParam, DateTime currentDateParm)
            : base(connectionParam, "TpCommonDialogs")
        {
            // The user and lock state must exist before the Initialize calls below, which need
            // them.
            user = UserService.LoadUser(Connection, identityIdParam);
            SummaryService.GetSummaryLocking(Connection, user.Id, out lockedUpTo);
            currentDate = currentDateParm;

            // 
            // Required for Windows Form Designer support
            //

            InitializeComponent();
            // These calls must follow InitializeComponent, which creates the controls.
            holidaySelection.Initialize(identityIdParam);
            worktimeSettingsControl.Initialize(user);
            userDefaultsControl.Initialize(user, lockedUpTo.HasValue);
            userWorkContractControl.Initialize(user);
            controlState.Initialize(this);
        }

        private void OnLoad(object sender, System.EventArgs e)
        {
            Text += (" - " + user.SaveAsName);
            var settings = ClientFactory.TelviLiaProvider.LoadRegTpClientSettings();
            // On the RFID product line the minimum height drops to 280, but the window is only
            // shrunk if its height is exactly 400.
            if (settings.ProductLine == Enums.Core.ProductLine.RFID)
            {
                MinimumSize = new System.Drawing.Size(MinimumSize.Width, 280);
                if (Size.Height == 400)
                    Size = new System.Drawing.Size(Size.Width, 280);
            }
        }


        private void OnOk(object sender, EventArgs e)
        {
            // Without the "Full" role the dialog closes without saving anything and without
            // setting DialogResult to OK.
            if (!System.Threading.Thread.CurrentPrincipal.IsInRole("Full"))
            {
                Close();
                return;
            }

            try
            {
				// All TakeData calls run before the user is saved and its defaults are copied into
				// the summaries below.
				worktimeSettingsControl.TakeData();
				userDefaultsControl.TakeData();
                userWorkContractControl.TakeData();

                user.DefaultCountryId = holidaySelection.SelectedCountryId;
                user.DefaultDistrictId = holidaySelection.SelectedRegionId;

                UserService.SaveUser(Connection, user);

				// If no summary exists for currentDate's month, only the unlocked recalculation
				// below can run.
				var summary = SummaryService.LoadSummary(Connection, user.Id, currentDate.Month, currentDate.Year);

				if (summary != null)
					{
					summary.CountryId = user.DefaultCountryId;
					summary.DistrictId = user.DefaultDistrictId;
					var yearlySummary = SummaryService.LoadYearlySummary(Connection, user.Id, currentDate.Month, currentDate.Year);
					if (yearlySummary != null)
					{
						yearlySummary.DefaultAnnualLeaveAsDays = user.DefaultAnnualLeaveAsDays;
						SummaryService.SaveYearlySummaryOrUpdateUserDetails(Connection, yearlySummary);
					}
					summary.IsOvertimeCut = user.DefaultIsOvertimeCut;
					summary.IsPaidOvertimeCalculated = user.DefaultIsOvertimePaid;
					summary.OvertimeCutMode = user.DefaultOvertimeCutMode;
					summary.MaximumOvertime = user.DefaultMaximumOvertime;
					SummaryService.SaveSummary(Connection, summary);

					SummaryService.DeleteForecastSummaries(Connection, summary.UserId);

					// When locked, only this month is recalculated; when not locked, recalculation
					// starts from the month of the first time entry, e.g. entries from March 2020
					// give CalculateSummary(…, 3, 2020).
					if (lockedUpTo != null)
						SummaryService.CalculateSummary(Connection, summary.UserId, summary.Month, summary.Year);
				}

				if (lockedUpTo == null)
				{
					DateTime? beginDate, finalDate;
					TimeEntryService.GetTimeEntryRange(Connection, user.Id, out beginDate, out finalDate);

					if (beginDate != null)
					{
						SummaryService.CalculateSummary(Connection, user.Id, beginDate.Value.Month, beginDate.Value.Year);
					}
				}

				DialogResult = DialogResult.OK;
				Close();
            }
            catch (Exception ex)
            {
				// On failure the error is shown and the dialog stays open.
				ApplicationHelper.ShowException(this, null, ex);
            }
        }


        private void OnCancel(object sender, EventArgs e)
        {
            UserService.InvalidateUser(Connection, user.Id);

            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void OnWorkingTimeModel(object sender, EventArgs e)
        {
            WorkModelDialog dialog = new WorkModelDialog(Connection, user);
            dialog.ShowDialog(this);

            // Reloads the work models from user, since WorkModelDialog was given the same user.
            worktimeSettingsControl.InitializeWorkModels(user);            
        }

        private void OnEmployed()
        {
            // The chained assignment gives both controls the same contract flag.
            controlState.Refresh();
            userDefaultsControl.EmployeedContract =  worktimeSettingsControl.EmployeedContract = true;
        }

        private void OnSelfEmployed()
        {
            controlState.Refresh();
            userDefaultsControl.EmployeedContract = worktimeSettingsControl.EmployeedContract = false;
        }

        public bool IfEmployeedContract(object sender)
        {
            // sender is not used.
            return userWorkContractControl.Employed;
        }
    }
}
