/*
 * Lets the user edit one user's monthly overtime summary: how far overtime is capped, how much is
 * paid out, and how many missing hours are compensated. Initialize must run before the form is
 * shown, because it stores a cloned summary and the connection that OnLoad and OnOk rely on. After
 * that, every button, combo or field change goes through Update. Update copies control values into
 * the cloned summary (TakeData), recomputes the month-end balance into totalOvertime
 * (RefreshContent), then sets which groups are visible and how wide they are (RefreshState). OK
 * saves the edited clone, while Cancel only closes the form.
 */
namespace TellaLin.TelviLia.Controls.Analysis
{
    using System;
    using System.Windows.Forms;

    using TellaLin.CommonDialogs.Core;
    using TellaLin.Utils;

    using PrilaVia.Utils;

    using static TellaLin.Business.Factory;
    using TellaLin.Dao;
    using TellaLin.Dao.Users;
    using TellaLin.Enums.Users;
    using TellaLin.Module.Infrastructure.DatabaseProvider;
    using TellaLin.Locale;

    /// <summary>
    /// Provides a window to edit the overtime settings for an user.
    /// </summary>
    public class OvertimeDialog : TellaLinForm
    {
        #region resources
        /// <summary>
        /// Each member name is passed to Reader.GetRegisteredString as the key of a localized text,
        /// so renaming a member changes which registered string is looked up.
        /// </summary>
        private enum Resources
        { 
            Cumulative,
            Monthly,
            Manually,
            Calculated,
            CompensateMissingHours,
            CompensateMissingHoursTitle,
            CompensateMissingHoursTitleIndirect,
            PayoutOvertime,
            PayoutOvertimeTitle,
            PayoutOvertimeTitleIndirect
        }
        #endregion
        #region fields
        /// <summary>
        /// The total overtime after calculation.
        /// </summary>
        private double totalOvertime = 0;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private TableLayoutPanel tableLayoutPanel1;
        private GroupBox grpInfo;
        private GroupBox grpOvertimeLimits;
        /// <summary>
        /// overtimeIn and minusTimeIn are placed at the same point in the designer and always
        /// receive the same number from RefreshContent.
        /// </summary>
        private TextValuePair overtimeIn;
        private TextValuePair minusTimeIn;
        private ComboBox cboOvertimeLimit;
        private Label lblLimitOvertime;
        private TextValuePair overtimeLimit;
        private Button btnLimitOvertime;
        private Button btnDeleteOvertimeLimit;
        private GroupBox grpPayouts;
        private Button btnPayout;
        private Label lblPayout;
        private ComboBox cboPayoutSettings;
        private Button btnDeletePayout;
        /// <summary>
        /// TakeData switches this field to read-only while the payout combo is on its second entry
        /// and back to editable on the first.
        /// </summary>
        private TextValuePair payout;
        /// <summary>
        /// Initialized with this form in OnLoad and refreshed at the end of every RefreshState;
        /// every control is registered with it through SetControlKey in the designer code.
        /// </summary>
        private CtrlState.ControlStateExtender controlState;
        private GroupBox grpMissingHours;
        private Button btnDeleteMissingHours;
        private TextValuePair missingHours;
        private Button btnMissingHourCompensation;
        private FlowLayoutPanel flowLayoutPanel1;
        public Button cmdCancel;
        public Button cmdOK;
        /// <summary>
        /// minusTimeAtStart and overtimeAtStart share one location and both show PreviousOvertime.
        /// </summary>
        private TextValuePair minusTimeAtStart;
        private TextValuePair overtimeAtStart;
        private Panel panel1;
        /// <summary>
        /// minusTimeUntilEnd and overtimeUntilEnd show the adjusted balance totalOvertime, not the
        /// raw summary total.
        /// </summary>
        private TextValuePair minusTimeUntilEnd;
        private TextValuePair overtimeUntilEnd;
        /// <summary>
        /// The two Original fields show Summary.TotalOvertime, the balance before payout,
        /// compensation or cap are applied, so it can be compared with the adjusted value.
        /// </summary>
        private TextValuePair overtimeUntilEndOriginal;
        private TextValuePair minusTimeUntilEndOriginal;
        #endregion

        #region properties
        /// <summary>
        /// The summary to show.
        /// </summary>
        protected ISummary Summary { get; private set; }

        /// <summary>
        /// The overtime at beginning of the month.
        /// </summary>
        protected double PreviousOvertime { get; private set; }
        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OvertimeDialog"/> class.
        /// </summary>
        public OvertimeDialog()
        {
            // Summary stays null until Initialize is called, and OnLoad then skips all data
            // set-up.
            this.InitializeComponent();
        }
        #endregion

        #region methods


        /// <summary>
        /// This method must be called before the object is shown.
        /// </summary>
        /// <param name="connection">The connection to use.</param>
        /// <param name="previousOvertime">The overtime at the beginning of the month.</param>
        /// <param name="summary">The summary to show.</param>
        public void Initialize(ITellaLinConnection connection, double previousOvertime, ISummary summary)
        {
            // important: clone the summary
            this.Summary = summary.ForceClone<SummaryStub, ISummary>();
            // The clone's total is recomputed as the carried-over balance plus this month's
            // overtime; for example, previous 5.5 and month -2 give 3.5.
            this.Summary.TotalOvertime = previousOvertime + summary.Overtime;
            this.PreviousOvertime = previousOvertime;
            // OnLoad, OnOk and the payout and compensation prompts all read Connection, so
            // Initialize has to run before the dialog is shown.
            this.Connection = connection;
        }
        
        #region methods overriden
        /// <summary>
        /// Fires the <see cref="Control.Load"/> event.
        /// </summary>
        /// <param name="e">Unknown, not used value.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Without a summary, the form keeps its designer captions and empty values, and the
            // combos get no items.
            if (this.Summary != null)
            {
                // initialize captions
                var user = UserService.LoadUser(this.Connection, this.Summary.UserId);
                // The registered caption is formatted with the display name (falling back to the
                // logon name when the user name is empty), the month and the year as arguments 0,
                // 1 and 2.
                var text = Reader.GetRegisteredString(this, "OvertimeDialog");
                this.Text = String.Format(
                    text,
                    String.IsNullOrEmpty(user.UserName) ? user.LogonName : user.UserName,
                    this.Summary.Month,
                    this.Summary.Year);
                // Each label carries a {0} placeholder that is replaced with the month name of
                // Summary.Date in the current culture.
                this.overtimeAtStart.Label = String.Format(this.overtimeAtStart.Label, this.Summary.Date.ToString("MMMM"));
                this.overtimeUntilEnd.Label = String.Format(this.overtimeUntilEnd.Label, this.Summary.Date.ToString("MMMM"));
                this.overtimeUntilEndOriginal.Label = String.Format(this.overtimeUntilEndOriginal.Label, this.Summary.Date.ToString("MMMM"));
                this.overtimeIn.Label = String.Format(this.overtimeIn.Label, this.Summary.Date.ToString("MMMM"));
                this.minusTimeAtStart.Label = String.Format(this.minusTimeAtStart.Label, this.Summary.Date.ToString("MMMM"));
                this.minusTimeUntilEnd.Label = String.Format(this.minusTimeUntilEnd.Label, this.Summary.Date.ToString("MMMM"));
                this.minusTimeUntilEndOriginal.Label = String.Format(this.minusTimeUntilEndOriginal.Label, this.Summary.Date.ToString("MMMM"));
                this.minusTimeIn.Label = String.Format(this.minusTimeIn.Label, this.Summary.Date.ToString("MMMM"));

                this.controlState.Initialize(this);
                // totalOvertime is computed here from the summary alone, before either combo has
                // items.
                this.RefreshContent();

                // initialize combobox cboOvertimeLimit
                this.cboOvertimeLimit.Items.Add(Reader.GetRegisteredString(this, Resources.Cumulative));
                this.cboOvertimeLimit.Items.Add(Reader.GetRegisteredString(this, Resources.Monthly));
                // Any cut mode other than Cumulative selects the second entry, Monthly.
                this.cboOvertimeLimit.SelectedIndex = (this.Summary.OvertimeCutMode == OvertimeCutMode.Cumulative)?0:1;

                // initialize combobox cboPayoutSettings
                this.cboPayoutSettings.Items.Add(Reader.GetRegisteredString(this, Resources.Manually));
                // The Calculated entry is offered only while overtime is cut, because
                // RefreshContent derives a calculated payout from MaximumOvertime.
                if (this.Summary.IsOvertimeCut)
                {
                    this.cboPayoutSettings.Items.Add(Reader.GetRegisteredString(this, Resources.Calculated));
                }

                // Index 1 is the Calculated entry; setting the index raises OnPayoutIndexChanged
                // and so another Update(true).
                this.cboPayoutSettings.SelectedIndex = (this.Summary.IsPaidOvertimeCalculated) ? 1 : 0;
                // Group visibility is set only after both combos are filled and the summary has
                // been updated from them.
                this.RefreshState();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion
       
        /// <summary>
        /// Gets whether the cboPayoutSettings has more than one element.
        /// </summary>
        /// <param name="ctrl">unknown</param>
        /// <returns><b>true</b>, if the control contains more than one value, otherwise <b>false</b>.</returns>
        public bool MoreThanOneElement(object ctrl)
        {
            // True only while the Calculated entry is present, which happens after OnLoad with a
            // cut summary or after OnLimitOvertime; the argument is ignored.
            return (this.cboPayoutSettings.Items.Count > 1);
        }

        /// <summary>
        /// Gets whether the user has minus time at start.
        /// </summary>
        /// <param name="ctrl">unknown</param>
        /// <returns><b>true</b>, if the user has minus time at starte, otherwise <b>false</b></returns>
        public bool HasMinusTimeAtStart(object ctrl)
        {
            // This and the three HasMinusTime methods below are exact negations of their overtime
            // counterparts and ignore their argument; a value of exactly zero therefore counts as
            // overtime, not minus time.
            return !this.HasOvertimeAtStart(ctrl);
        }

        /// <summary>
        /// Gets whether the user has minus time.
        /// </summary>
        /// <param name="ctrl">unknown</param>
        /// <returns><b>true</b>, if the user has minus time, otherwise <b>false</b></returns>
        public bool HasMinusTime(object ctrl)
        {
            return !this.HasOvertime(ctrl);
        }

        /// <summary>
        /// Gets whether the user has origianl minus time.
        /// </summary>
        /// <param name="ctrl">unknown</param>
        /// <returns><b>true</b>, if the user has minus time, otherwise <b>false</b></returns>
        public bool HasMinusTimeOriginal(object ctrl)
        {
            return !this.HasOvertimeOriginal(ctrl);
        }

        /// <summary>
        /// Gets whether the user has minus time in the month.
        /// </summary>
        /// <param name="ctrl">unknown</param>
        /// <returns><b>true</b>, if the user has minus time, otherwise <b>false</b></returns>
        public bool HasMinusTimeInMonth(object ctrl)
        {
            return !this.HasOvertimeInMonth(ctrl);
        }
        
        /// <summary>
        /// Gets whether the user has overtime.
        /// </summary>
        /// <param name="ctrl">unknown</param>
        /// <returns><b>true</b>, if the user has overtime, otherwise <b>false</b></returns>
        public bool HasOvertime(object ctrl)
        {
            // Reads the adjusted balance from the last RefreshContent, so it can differ from
            // HasOvertimeOriginal once a payout, compensation or cap applies.
            return this.totalOvertime >= 0;
        }

        /// <summary>
        /// Gets whether the user has overtime.
        /// </summary>
        /// <param name="ctrl">unknown</param>
        /// <returns><b>true</b>, if the user has overtime, otherwise <b>false</b></returns>
        public bool HasOvertimeOriginal(object ctrl)
        {
            // Summary.TotalOvertime here is the unadjusted previous-plus-month total set in
            // Initialize, or the value loaded into the clone.
            return this.Summary.TotalOvertime >= 0;
        }

        /// <summary>
        /// Gets whether the user has overtime in the month.
        /// </summary>
        /// <param name="ctrl">unknown</param>
        /// <returns><b>true</b>, if the user has overtime, otherwise <b>false</b></returns>
        public bool HasOvertimeInMonth(object ctrl)
        {
            // Looks only at the month's own overtime, without the carried-over balance.
            return this.Summary.Overtime >= 0;
        }

        /// <summary>
        /// Gets whether the user has overtime at start of mointh.
        /// </summary>
        /// <param name="ctrl">unknown</param>
        /// <returns><b>true</b>, if the user has overtime, otherwise <b>false</b></returns>
        public bool HasOvertimeAtStart(object ctrl)
        {
            // PreviousOvertime is fixed by Initialize and never changes while the dialog is open.
            return this.PreviousOvertime >= 0;
        }

        /// <summary>
        /// Gets whether missing hour compensation is calculated.
        /// </summary>
        /// <param name="ctrl">unknown</param>
        /// <returns><b>true</b>, if missing hour compensation is calculated, otherwise <b>false</b></returns>
        public bool IsMissingHourCompensation(object ctrl)
        {
            // Only a positive amount counts; zero or a negative entry is treated as no
            // compensation.
            return this.Summary.MissingHourCompensation > 0;
        }

        /// <summary>
        /// Gets whether overtime is limited.
        /// </summary>
        /// <param name="ctrl">unknown</param>
        /// <returns><b>true</b>, if overtime is limited, otherwise <b>false</b></returns>
        public bool IsOvertimeLimit(object ctrl)
        {
            // This and NoOvertimeLimit read the summary flag that OnLimitOvertime sets and
            // OnDeleteOvertimeLimit clears.
            return this.Summary.IsOvertimeCut;
        }

        /// <summary>
        /// Gets whether overtime is paid out.
        /// </summary>
        /// <param name="ctrl">unknown</param>
        /// <returns><b>true</b>, if overtime is paid out, otherwise <b>false</b></returns>
        public bool IsPayout(object ctrl)
        {
            // A payout counts when it is calculated or has a positive manual amount, but an active
            // compensation always wins; for example, PaidOvertime 2 with MissingHourCompensation 1
            // gives false.
            return (this.Summary.IsPaidOvertimeCalculated || this.Summary.PaidOvertime > 0) && !this.IsMissingHourCompensation(ctrl);
        }

        /// <summary>
        /// Gets whether missing hour compensation is not calculated.
        /// </summary>
        /// <param name="ctrl">unknown</param>
        /// <returns><b>true</b>, if missing hour compensation is not calculated, otherwise <b>false</b></returns>
        public bool NoMissingHourCompensation(object ctrl)
        {
            // This and NoPayout are the negations that OnPayout and OnCompensateMissingHours use
            // to refuse a second kind of adjustment.
            return !this.IsMissingHourCompensation(ctrl);
        }

        /// <summary>
        /// Gets whether overtime is not limited.
        /// </summary>
        /// <param name="ctrl">unknown</param>
        /// <returns><b>true</b>, if overtime is not limited, otherwise <b>false</b></returns>
        public bool NoOvertimeLimit(object ctrl)
        {
            return !this.Summary.IsOvertimeCut;
        }

        /// <summary>
        /// Gets whether overtime is not paid out.
        /// </summary>
        /// <param name="ctrl">unknown</param>
        /// <returns><b>true</b>, if overtime is not paid out, otherwise <b>false</b></returns>
        public bool NoPayout(object ctrl)
        {
            return !this.IsPayout(ctrl);
        }

        /// <summary>
        /// Saves the changes and closes the dialog.
        /// </summary>
        /// <param name="sender">Unknown, not used value.</param>
        /// <param name="e">Unknown, not used value.</param>
        private void OnOk(object sender, EventArgs e)
        {
            // Pulls in edits that have not yet triggered an update, such as text typed in a field
            // that was never left, before the summary is saved.
            this.Update(true);

            try
            {
                // The summary is saved first, then replaced by a freshly calculated one whatever
                // the save result, so the dialog shows stored values afterwards.
                var result = SummaryService.SaveSummary(Connection, this.Summary);
                this.Summary = SummaryService.CalculateSummary(Connection, this.Summary.UserId, this.Summary.Month, this.Summary.Year);

                // Only a Success result closes the dialog with OK; any other result is shown to
                // the user and the dialog stays open.
                if (result != SummaryResult.Success)
                {
                    // In einer Multiuser Konfiguration kann der Benutzer in der Zwischenzeit gesperrt worden sein
                    ApplicationHelper.ShowInformation(this, Reader, result);
                }
                else
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                // An exception from saving or recalculating is reported, and the dialog stays open
                // with the current summary.
                ApplicationHelper.ShowException(this, null, ex);
            }
        }

        /// <summary>
        /// Cancel the changes and closes the dialog.
        /// </summary>
        /// <param name="sender">Unknown, not used value.</param>
        /// <param name="e">Unknown, not used value.</param>
        private void OnCancel(object sender, EventArgs e)
        {
            try
            {
                // cmdCancel also carries DialogResult.Cancel from the designer, and this handler
                // sets it explicitly before closing.
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
            }
        }

        /// <summary>
        /// Calculate missing hours.
        /// </summary>
        /// <param name="sender">Unknown, not used value.</param>
        /// <param name="e">Unknown, not used value.</param>
        private void OnCompensateMissingHours(object sender, EventArgs e)
        {
            // Compensation is refused while a payout is active, since IsPayout and
            // IsMissingHourCompensation exclude each other.
            if (!this.NoPayout(sender))
            {
                return;
            }

            // With a negative balance, the exact shortfall is proposed; for example, totalOvertime
            // -3.25 sets MissingHourCompensation to 3.25, bringing the balance to zero.
            if (this.totalOvertime < 0)
            {
                this.Summary.MissingHourCompensation = (-this.totalOvertime);
            }
            else
            {
                // Auslesen den User als Name
                var user = UserService.LoadUser(Connection, Summary.UserId);

                var message = Reader.GetRegisteredString(this, Resources.CompensateMissingHours);
                // When Principal equals Identity the plain title is used; otherwise the indirect
                // title is formatted with the edited user's SaveAsName.
                var caption = (ApplicationHelper.Principal == ApplicationHelper.Identity)
                    ? Reader.GetRegisteredString(this, Resources.CompensateMissingHoursTitle)
                    : String.Format(Reader.GetRegisteredString(this, Resources.CompensateMissingHoursTitleIndirect), user.SaveAsName);

                // Any answer other than Yes leaves the summary unchanged.
                DialogResult ask = ApplicationHelper.ShowQuestion(this, caption + "\n\n" + message);
                if (DialogResult.Yes != ask)
                {
                    return;
                }

                // With a balance of zero or more, a starting value of 1 hour is set, which the
                // user can then edit in the missingHours field.
                this.Summary.MissingHourCompensation = 1;
            }

            this.missingHours.Value = this.Summary.MissingHourCompensation.ToString("f");
            // Passing false keeps TakeData from reading the controls back over the value that was
            // just set in the summary.
            this.Update(false);
        }

        /// <summary>
        /// The overtime cut mode was changed in the UI.
        /// </summary>
        /// <param name="sender">Unknown, not used value.</param>
        /// <param name="e">Unknown, not used value.</param>
        private void OnCutModeIndexChanged(object sender, EventArgs e)
        {
            // Re-reads all controls so the new cut mode reaches Summary before the balance is
            // recomputed.
            this.Update(true);
        }

        /// <summary>
        /// Deletes missing hour compensation.
        /// </summary>
        /// <param name="sender">Unknown, not used value.</param>
        /// <param name="e">Unknown, not used value.</param>
        private void OnDeleteMissingHourCompensation(object sender, EventArgs e)
        {
            // The calculated-payout flag is cleared as well, so removing compensation cannot leave
            // a derived payout active.
            this.Summary.IsPaidOvertimeCalculated = false;
            this.Summary.MissingHourCompensation = 0;
            this.Update(false);
        }

        /// <summary>
        /// Removes the limitation of overtime.
        /// </summary>
        /// <param name="sender">Unknown, not used value.</param>
        /// <param name="e">Unknown, not used value.</param>
        private void OnDeleteOvertimeLimit(object sender, EventArgs e)
        {
            this.Summary.IsOvertimeCut = false;
            this.Summary.MaximumOvertime = 0;
            // If Calculated was the selected entry, removing it leaves SelectedIndex at -1; the
            // branch below then selects Manually.
            this.cboPayoutSettings.Items.Remove(Reader.GetRegisteredString(this, Resources.Calculated));
            
            if (this.cboPayoutSettings.SelectedIndex == -1)
            {
                // Setting index 0 raises OnPayoutIndexChanged, and the explicit Update(true)
                // afterwards reads the controls once more with the new selection.
                this.cboPayoutSettings.SelectedIndex = 0;
                this.Update(true);
            }
            else
            {
                // Update(false) keeps the limit values just cleared instead of reading them back
                // from the overtimeLimit field.
                this.Update(false);
            }
        }

        /// <summary>
        /// Revomes the overtime payout.
        /// </summary>
        /// <param name="sender">Unknown, not used value.</param>
        /// <param name="e">Unknown, not used value.</param>
        private void OnDeletePayout(object sender, EventArgs e)
        {
            this.Summary.IsPaidOvertimeCalculated = false;
            // Both the flag and the amount are reset, so RefreshContent then subtracts no payout
            // from the balance.
            this.Summary.PaidOvertime = 0;
            this.Update(false);
        }

        /// <summary>
        /// Limits the overtime.
        /// </summary>
        /// <param name="sender">Unknown, not used value.</param>
        /// <param name="e">Unknown, not used value.</param>
        private void OnLimitOvertime(object sender, EventArgs e)
        {
            this.Summary.IsOvertimeCut = true;
            // Enables the Calculated payout option, which depends on a limit existing.
            this.cboPayoutSettings.Items.Add(Reader.GetRegisteredString(this, Resources.Calculated));
            // Update(true) reads the selected cut mode and any limit already typed into
            // overtimeLimit.
            this.Update(true);
        }

        /// <summary>
        /// Initiates the payout of overtime.
        /// </summary>
        /// <param name="sender">Unknown, not used value.</param>
        /// <param name="e">Unknown, not used value.</param>
        private void OnPayout(object sender, EventArgs e)
        {
            // A payout is refused while compensation is active.
            if (!this.NoMissingHourCompensation(sender))
            {
                return;
            }

            // A positive balance is proposed in full; for example, totalOvertime 7.5 sets
            // PaidOvertime to 7.5 and the balance to 0.
            if (this.totalOvertime > 0)
            {
                this.Summary.PaidOvertime = this.totalOvertime;
            }
            else
            {
                // Auslesen den User als Name
                var user = UserService.LoadUser(Connection, Summary.UserId);

                var message = Reader.GetRegisteredString(this, Resources.PayoutOvertime);
                var caption = (ApplicationHelper.Principal == ApplicationHelper.Identity)
                    ? Reader.GetRegisteredString(this, Resources.PayoutOvertimeTitle)
                    : String.Format(Reader.GetRegisteredString(this, Resources.PayoutOvertimeTitleIndirect), user.SaveAsName);

                // Any answer other than Yes leaves the payout unchanged.
                DialogResult ask = ApplicationHelper.ShowQuestion(this, caption + "\n\n" + message);
                if (DialogResult.Yes != ask)
                {
                    return;
                }

                // With a balance of zero or less, a starting value of 1 hour is set for the user
                // to edit.
                this.Summary.PaidOvertime = 1;
            }

            this.payout.Value = this.Summary.PaidOvertime.ToString("f");
            this.Update(false);
        }

        /// <summary>
        /// The payout ìsettings were changed in the UI.
        /// </summary>
        /// <param name="sender">Unknown, not used value.</param>
        /// <param name="e">Unknown, not used value.</param>
        private void OnPayoutIndexChanged(object sender, EventArgs e)
        {
            // Re-reads the combo so TakeData switches between manual and calculated payout.
            this.Update(true);
        }

        /// <summary>
        /// Refreshes the content only.
        /// </summary>
        private void RefreshContent()
        {
            // The manual amount is used unless a calculated payout replaces it below.
            double paidOvertime = this.Summary.PaidOvertime;
            
            if (this.Summary.IsPaidOvertimeCalculated)
            {
                // A calculated payout is the excess over the limit; Cumulative measures it on the
                // total and Monthly on the month alone. For example, total 12 with maximum 10
                // gives 2.
                switch (this.Summary.OvertimeCutMode)
                {
                    case OvertimeCutMode.Cumulative:
                        paidOvertime = Summary.TotalOvertime - Summary.MaximumOvertime;
                        break;
                    case OvertimeCutMode.Monthly:
                        paidOvertime = Summary.Overtime - Summary.MaximumOvertime;
                        break;
                }
            }

            // Balance = total − payout + compensation; for example, total 12, payout 2 and
            // compensation 0 give 10.
            this.totalOvertime =
                this.Summary.TotalOvertime - paidOvertime + this.Summary.MissingHourCompensation;
            if (Summary.IsOvertimeCut && Summary.OvertimeCutMode == OvertimeCutMode.Cumulative)
            {
                // With a cumulative cap, the balance is clipped to the limit; for example, total
                // 12 with no payout and maximum 10 gives 10.
                this.totalOvertime = Math.Min(totalOvertime, Summary.MaximumOvertime);
            }
            if (Summary.IsOvertimeCut && Summary.OvertimeCutMode == OvertimeCutMode.Monthly)
            {
                // With a monthly cap, this replaces the value above: only the month's net overtime
                // is capped, then the carried-over balance is added back. For example, previous 5,
                // month 8, payout 0 and maximum 6 give 5 + 6 = 11.
                this.totalOvertime = PreviousOvertime 
                    + Math.Min(Summary.Overtime - paidOvertime, Summary.MaximumOvertime) 
                    + Summary.MissingHourCompensation;
            }

            // Each overtime and minus-time pair is given the same number, with two decimals from
            // the "f" format.
            this.overtimeAtStart.Value = this.PreviousOvertime.ToString("f");
            this.overtimeUntilEnd.Value = this.totalOvertime.ToString("f");
            this.overtimeUntilEndOriginal.Value = this.Summary.TotalOvertime.ToString("f");
            this.overtimeIn.Value = this.Summary.Overtime.ToString("f");
            this.minusTimeAtStart.Value = this.PreviousOvertime.ToString("f");
            this.minusTimeUntilEnd.Value = this.totalOvertime.ToString("f");
            this.minusTimeUntilEndOriginal.Value = this.Summary.TotalOvertime.ToString("f");
            this.minusTimeIn.Value = this.Summary.Overtime.ToString("f");
            this.missingHours.Value = this.Summary.MissingHourCompensation.ToString("f");

            this.overtimeLimit.Value = this.Summary.MaximumOvertime.ToString("f");
            // The payout field shows the amount actually used, so in Calculated mode it reflects
            // the derived excess instead of the stored manual amount.
            this.payout.Value = paidOvertime.ToString("f");
        }

        /// <summary>
        /// Refreshes states only.
        /// </summary>
        private void RefreshState()
        {
            // An active payout hides the compensation group and widens the payout group across
            // both columns.
            if (this.IsPayout(null))
            {
                this.grpMissingHours.Visible = false;
                this.tableLayoutPanel1.SetColumn(this.grpPayouts, 0);
                this.tableLayoutPanel1.SetColumnSpan(this.grpPayouts, 2);
            }
            else
            {
                this.grpMissingHours.Visible = true;
                this.tableLayoutPanel1.SetColumn(this.grpPayouts, 0);
                this.tableLayoutPanel1.SetColumnSpan(this.grpPayouts, 1);
            }

            // An active compensation hides the payout group and widens its own group; IsPayout
            // excludes compensation, so at most one of the two groups is hidden. When neither is
            // active, payouts sit in column 0 and missing hours in column 1.
            if (this.IsMissingHourCompensation(null))
            {
                this.grpPayouts.Visible = false;
                this.tableLayoutPanel1.SetColumn(this.grpMissingHours, 0);
                this.tableLayoutPanel1.SetColumnSpan(this.grpMissingHours, 2);
            }
            else
            {
                this.grpPayouts.Visible = true;
                this.tableLayoutPanel1.SetColumn(this.grpMissingHours, 1);
                this.tableLayoutPanel1.SetColumnSpan(this.grpMissingHours, 1);
            }

            // Runs after the Visible flags and column spans are set.
            this.controlState.Refresh();
        }

        /// <summary>
        /// Takes the data from the gui to the model.
        /// </summary>
        private void TakeData()
        {
            double temp;

            // Only indices 0 and 1 map to a mode; index -1 leaves the stored mode unchanged.
            switch (this.cboOvertimeLimit.SelectedIndex)
            {
                case 0:
                    this.Summary.OvertimeCutMode = OvertimeCutMode.Cumulative;
                    break;
                case 1:
                    this.Summary.OvertimeCutMode = OvertimeCutMode.Monthly;
                    break;
            }

            // While btnPayout is visible, any payout is reset instead of being taken from the
            // combo.
            if (this.btnPayout.Visible)
            {
                this.Summary.IsPaidOvertimeCalculated = false;
                this.Summary.PaidOvertime = 0;
            }
            else
            {
                // Entry 0 (Manually) keeps the payout field editable; entry 1 (Calculated) makes
                // it read-only. Index -1 changes nothing.
                switch (this.cboPayoutSettings.SelectedIndex)
                {
                    case 0:
                        this.payout.ReadOnly = false;
                        this.Summary.IsPaidOvertimeCalculated = false;
                        break;
                    case 1:
                        this.payout.ReadOnly = true;
                        this.Summary.IsPaidOvertimeCalculated = true;
                        break;
                }
            }
            
            // A numeric field is read only when it is visible and parses in the current culture;
            // text such as "abc" keeps the previous summary value, and RefreshContent then
            // overwrites the field again.
            if (this.overtimeLimit.Visible && double.TryParse(this.overtimeLimit.Value, out temp))
            {
                this.Summary.MaximumOvertime = temp;
            }

            // In Calculated mode this stores the derived amount shown in the field, but
            // RefreshContent ignores PaidOvertime while IsPaidOvertimeCalculated is set.
            if (this.payout.Visible && double.TryParse(this.payout.Value, out temp))
            {
                this.Summary.PaidOvertime = temp;
            }

            if (this.missingHours.Visible && double.TryParse(this.missingHours.Value, out temp))
            {
                this.Summary.MissingHourCompensation = temp;
            }
        }

        /// <summary>
        /// Refresh the whole content.
        /// </summary>
        /// <param name="takeData">Take data or not.</param>
        private void Update(bool takeData = true)
        {
            // An exception from TakeData is reported, yet the finally block still refreshes the
            // display from whatever reached Summary.
            try
            {
                if (takeData)
                {
                    this.TakeData();
                }
            }
            catch (Exception ex)
            {
                ApplicationHelper.ShowException(this, null, ex);
            }
            finally
            {
                // Content comes first so totalOvertime is current before visibility and the
                // control state are refreshed.
                this.RefreshContent();
                this.RefreshState();
            }
        }

        /// <summary>
        /// Something haa changed in the gui.
        /// </summary>
        /// <param name="sender">Unknown, not used value.</param>
        /// <param name="e">Unknown, not used value.</param>
        private void OnUpdate(object sender, EventArgs e)
        {
            // Wired to the Leave event of the editable missingHours, overtimeLimit and payout
            // fields, so typed values take effect when focus moves away.
            this.Update(true);
        }
        #endregion

        #region designer
        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.cmdCancel = new Button();
            this.cmdOK = new Button();
            this.grpMissingHours = new GroupBox();
            this.btnDeleteMissingHours = new Button();
            this.missingHours = new TextValuePair();
            this.btnMissingHourCompensation = new Button();
            this.grpOvertimeLimits = new GroupBox();
            this.overtimeLimit = new TextValuePair();
            this.cboOvertimeLimit = new ComboBox();
            this.lblLimitOvertime = new Label();
            this.btnDeleteOvertimeLimit = new Button();
            this.btnLimitOvertime = new Button();
            this.grpInfo = new GroupBox();
            this.overtimeUntilEndOriginal = new TextValuePair();
            this.minusTimeUntilEndOriginal = new TextValuePair();
            this.minusTimeAtStart = new TextValuePair();
            this.overtimeAtStart = new TextValuePair();
            this.overtimeIn = new TextValuePair();
            this.minusTimeIn = new TextValuePair();
            this.grpPayouts = new GroupBox();
            this.btnDeletePayout = new Button();
            this.payout = new TextValuePair();
            this.cboPayoutSettings = new ComboBox();
            this.lblPayout = new Label();
            this.btnPayout = new Button();
            this.panel1 = new Panel();
            this.minusTimeUntilEnd = new TextValuePair();
            this.overtimeUntilEnd = new TextValuePair();
            this.controlState = new CtrlState.ControlStateExtender();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.grpMissingHours.SuspendLayout();
            this.grpOvertimeLimits.SuspendLayout();
            this.grpInfo.SuspendLayout();
            this.grpPayouts.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.controlState.SetControlKey(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.grpMissingHours, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.grpOvertimeLimits, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.grpInfo, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.grpPayouts, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 3);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new Padding(4, 5, 4, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 215F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 154F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 154F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 62F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 62F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(632, 657);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.controlState.SetControlKey(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.cmdCancel);
            this.flowLayoutPanel1.Controls.Add(this.cmdOK);
            this.flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(330, 600);
            this.flowLayoutPanel1.Margin = new Padding(14, 14, 14, 14);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(288, 43);
            this.flowLayoutPanel1.TabIndex = 9;
            // 
            // cmdCancel
            // 
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.controlState.SetControlKey(this.cmdCancel, "cmdCancel");
            this.cmdCancel.Cursor = Cursors.Default;
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(162, 5);
            this.cmdCancel.Margin = new Padding(4, 5, 4, 5);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = RightToLeft.No;
            this.cmdCancel.Size = new System.Drawing.Size(122, 38);
            this.cmdCancel.TabIndex = 18;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = false;
            this.cmdCancel.Click += new EventHandler(this.OnCancel);
            // 
            // cmdOK
            // 
            this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
            this.controlState.SetControlKey(this.cmdOK, "cmdOK");
            this.cmdOK.Cursor = Cursors.Default;
            this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOK.Location = new System.Drawing.Point(32, 5);
            this.cmdOK.Margin = new Padding(4, 5, 4, 5);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = RightToLeft.No;
            this.cmdOK.Size = new System.Drawing.Size(122, 38);
            this.cmdOK.TabIndex = 17;
            this.cmdOK.Text = "&Ok";
            this.cmdOK.UseVisualStyleBackColor = false;
            this.cmdOK.Click += new EventHandler(this.OnOk);
            // 
            // grpMissingHours
            // 
            this.controlState.SetControlKey(this.grpMissingHours, "grpMissingHours");
            this.grpMissingHours.Controls.Add(this.btnDeleteMissingHours);
            this.grpMissingHours.Controls.Add(this.missingHours);
            this.grpMissingHours.Controls.Add(this.btnMissingHourCompensation);
            this.grpMissingHours.Dock = DockStyle.Fill;
            this.grpMissingHours.Location = new System.Drawing.Point(328, 381);
            this.grpMissingHours.Margin = new Padding(12, 12, 12, 12);
            this.grpMissingHours.Name = "grpMissingHours";
            this.grpMissingHours.Padding = new Padding(4, 12, 4, 5);
            this.grpMissingHours.Size = new System.Drawing.Size(292, 130);
            this.grpMissingHours.TabIndex = 8;
            this.grpMissingHours.TabStop = false;
            this.grpMissingHours.Text = "Missing hours compensation";
            // 
            // btnDeleteMissingHours
            // 
            this.controlState.SetControlKey(this.btnDeleteMissingHours, "btnDeleteMissingHours");
            this.btnDeleteMissingHours.FlatAppearance.BorderSize = 0;
            this.btnDeleteMissingHours.FlatStyle = FlatStyle.Flat;
            this.btnDeleteMissingHours.Image = global::TellaLin.TelviLia.Properties.Resources.DeleteHS;
            this.btnDeleteMissingHours.Location = new System.Drawing.Point(561, 22);
            this.btnDeleteMissingHours.Margin = new Padding(4, 5, 4, 5);
            this.btnDeleteMissingHours.Name = "btnDeleteMissingHours";
            this.btnDeleteMissingHours.Size = new System.Drawing.Size(30, 31);
            this.btnDeleteMissingHours.TabIndex = 20;
            this.btnDeleteMissingHours.UseVisualStyleBackColor = true;
            this.btnDeleteMissingHours.Click += new EventHandler(this.OnDeleteMissingHourCompensation);
            // 
            // missingHours
            // 
            this.controlState.SetControlKey(this.missingHours, "MissingHours");
            this.missingHours.Label = "Missing Hours";
            this.missingHours.LocalizationSource = null;
            this.missingHours.Location = new System.Drawing.Point(9, 75);
            this.missingHours.Margin = new Padding(9, 12, 9, 12);
            this.missingHours.Name = "missingHours";
            this.missingHours.ReadOnly = false;
            this.missingHours.Size = new System.Drawing.Size(496, 40);
            this.missingHours.TabIndex = 19;
            this.missingHours.Unit = "h";
            this.missingHours.Value = "";
            this.missingHours.Leave += new EventHandler(this.OnUpdate);
            // 
            // btnMissingHourCompensation
            // 
            this.controlState.SetControlKey(this.btnMissingHourCompensation, "btnMissingHours");
            this.btnMissingHourCompensation.Location = new System.Drawing.Point(9, 22);
            this.btnMissingHourCompensation.Margin = new Padding(4, 5, 4, 5);
            this.btnMissingHourCompensation.Name = "btnMissingHourCompensation";
            this.btnMissingHourCompensation.Size = new System.Drawing.Size(267, 98);
            this.btnMissingHourCompensation.TabIndex = 7;
            this.btnMissingHourCompensation.Text = "Compensate missing hours";
            this.btnMissingHourCompensation.UseVisualStyleBackColor = true;
            this.btnMissingHourCompensation.Click += new EventHandler(this.OnCompensateMissingHours);
            // 
            // grpOvertimeLimits
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.grpOvertimeLimits, 2);
            this.controlState.SetControlKey(this.grpOvertimeLimits, "grpOvertimeLimits");
            this.grpOvertimeLimits.Controls.Add(this.overtimeLimit);
            this.grpOvertimeLimits.Controls.Add(this.cboOvertimeLimit);
            this.grpOvertimeLimits.Controls.Add(this.lblLimitOvertime);
            this.grpOvertimeLimits.Controls.Add(this.btnDeleteOvertimeLimit);
            this.grpOvertimeLimits.Controls.Add(this.btnLimitOvertime);
            this.grpOvertimeLimits.Dock = DockStyle.Fill;
            this.grpOvertimeLimits.Location = new System.Drawing.Point(12, 227);
            this.grpOvertimeLimits.Margin = new Padding(12, 12, 12, 12);
            this.grpOvertimeLimits.Name = "grpOvertimeLimits";
            this.grpOvertimeLimits.Padding = new Padding(4, 12, 4, 5);
            this.grpOvertimeLimits.Size = new System.Drawing.Size(608, 130);
            this.grpOvertimeLimits.TabIndex = 5;
            this.grpOvertimeLimits.TabStop = false;
            this.grpOvertimeLimits.Text = "Overtime Limitation";
            // 
            // overtimeLimit
            // 
            this.controlState.SetControlKey(this.overtimeLimit, "OvertimeLimit");
            this.overtimeLimit.Label = "Overtime limit";
            this.overtimeLimit.LocalizationSource = null;
            this.overtimeLimit.Location = new System.Drawing.Point(9, 75);
            this.overtimeLimit.Margin = new Padding(9, 12, 9, 12);
            this.overtimeLimit.Name = "overtimeLimit";
            this.overtimeLimit.ReadOnly = false;
            this.overtimeLimit.Size = new System.Drawing.Size(496, 40);
            this.overtimeLimit.TabIndex = 18;
            this.overtimeLimit.Unit = "h";
            this.overtimeLimit.Value = "";
            this.overtimeLimit.Leave += new EventHandler(this.OnUpdate);
            // 
            // cboOvertimeLimit
            // 
            this.controlState.SetControlKey(this.cboOvertimeLimit, "cboOvertimeLimit");
            this.cboOvertimeLimit.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboOvertimeLimit.FormattingEnabled = true;
            this.cboOvertimeLimit.Location = new System.Drawing.Point(232, 34);
            this.cboOvertimeLimit.Margin = new Padding(4, 5, 4, 5);
            this.cboOvertimeLimit.Name = "cboOvertimeLimit";
            this.cboOvertimeLimit.Size = new System.Drawing.Size(202, 28);
            this.cboOvertimeLimit.TabIndex = 1;
            this.cboOvertimeLimit.SelectedIndexChanged += new EventHandler(this.OnCutModeIndexChanged);
            // 
            // lblLimitOvertime
            // 
            this.lblLimitOvertime.AutoSize = true;
            this.controlState.SetControlKey(this.lblLimitOvertime, "lblLimitOvertime");
            this.lblLimitOvertime.Location = new System.Drawing.Point(14, 38);
            this.lblLimitOvertime.Margin = new Padding(4, 0, 4, 0);
            this.lblLimitOvertime.Name = "lblLimitOvertime";
            this.lblLimitOvertime.Size = new System.Drawing.Size(133, 20);
            this.lblLimitOvertime.TabIndex = 0;
            this.lblLimitOvertime.Text = "Limit the overtime";
            // 
            // btnDeleteOvertimeLimit
            // 
            this.controlState.SetControlKey(this.btnDeleteOvertimeLimit, "btnDeleteOvertimeLimit");
            this.btnDeleteOvertimeLimit.FlatAppearance.BorderSize = 0;
            this.btnDeleteOvertimeLimit.FlatStyle = FlatStyle.Flat;
            this.btnDeleteOvertimeLimit.Image = global::TellaLin.TelviLia.Properties.Resources.DeleteHS;
            this.btnDeleteOvertimeLimit.Location = new System.Drawing.Point(561, 17);
            this.btnDeleteOvertimeLimit.Margin = new Padding(4, 5, 4, 5);
            this.btnDeleteOvertimeLimit.Name = "btnDeleteOvertimeLimit";
            this.btnDeleteOvertimeLimit.Size = new System.Drawing.Size(30, 31);
            this.btnDeleteOvertimeLimit.TabIndex = 6;
            this.btnDeleteOvertimeLimit.UseVisualStyleBackColor = true;
            this.btnDeleteOvertimeLimit.Click += new EventHandler(this.OnDeleteOvertimeLimit);
            // 
            // btnLimitOvertime
            // 
            this.controlState.SetControlKey(this.btnLimitOvertime, "btnLimitOvertime");
            this.btnLimitOvertime.Location = new System.Drawing.Point(122, 22);
            this.btnLimitOvertime.Margin = new Padding(4, 5, 4, 5);
            this.btnLimitOvertime.Name = "btnLimitOvertime";
            this.btnLimitOvertime.Size = new System.Drawing.Size(384, 98);
            this.btnLimitOvertime.TabIndex = 6;
            this.btnLimitOvertime.Text = "Limit Overtime";
            this.btnLimitOvertime.UseVisualStyleBackColor = true;
            this.btnLimitOvertime.Click += new EventHandler(this.OnLimitOvertime);
            // 
            // grpInfo
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.grpInfo, 2);
            this.controlState.SetControlKey(this.grpInfo, "grpInfo");
            this.grpInfo.Controls.Add(this.overtimeUntilEndOriginal);
            this.grpInfo.Controls.Add(this.minusTimeUntilEndOriginal);
            this.grpInfo.Controls.Add(this.minusTimeAtStart);
            this.grpInfo.Controls.Add(this.overtimeAtStart);
            this.grpInfo.Controls.Add(this.overtimeIn);
            this.grpInfo.Controls.Add(this.minusTimeIn);
            this.grpInfo.Dock = DockStyle.Fill;
            this.grpInfo.Location = new System.Drawing.Point(12, 12);
            this.grpInfo.Margin = new Padding(12, 12, 12, 12);
            this.grpInfo.Name = "grpInfo";
            this.grpInfo.Padding = new Padding(4, 12, 4, 5);
            this.grpInfo.Size = new System.Drawing.Size(608, 191);
            this.grpInfo.TabIndex = 3;
            this.grpInfo.TabStop = false;
            this.grpInfo.Text = "Info";
            // 
            // overtimeUntilEndOriginal
            // 
            this.controlState.SetControlKey(this.overtimeUntilEndOriginal, "OvertimeUntilEndOriginal");
            this.overtimeUntilEndOriginal.Label = "Overtime until end of {0}";
            this.overtimeUntilEndOriginal.LocalizationSource = null;
            this.overtimeUntilEndOriginal.Location = new System.Drawing.Point(9, 118);
            this.overtimeUntilEndOriginal.Margin = new Padding(9, 12, 9, 12);
            this.overtimeUntilEndOriginal.Name = "overtimeUntilEndOriginal";
            this.overtimeUntilEndOriginal.ReadOnly = true;
            this.overtimeUntilEndOriginal.Size = new System.Drawing.Size(496, 40);
            this.overtimeUntilEndOriginal.TabIndex = 22;
            this.overtimeUntilEndOriginal.TabStop = false;
            this.overtimeUntilEndOriginal.Unit = "h";
            this.overtimeUntilEndOriginal.Value = "";
            // 
            // minusTimeUntilEndOriginal
            // 
            this.minusTimeUntilEndOriginal.BackColor = System.Drawing.SystemColors.Control;
            this.controlState.SetControlKey(this.minusTimeUntilEndOriginal, "MinusTimeUntilEndOriginal");
            this.minusTimeUntilEndOriginal.Label = "Minus Time until end of {0}";
            this.minusTimeUntilEndOriginal.LocalizationSource = null;
            this.minusTimeUntilEndOriginal.Location = new System.Drawing.Point(9, 118);
            this.minusTimeUntilEndOriginal.Margin = new Padding(9, 12, 9, 12);
            this.minusTimeUntilEndOriginal.Name = "minusTimeUntilEndOriginal";
            this.minusTimeUntilEndOriginal.ReadOnly = true;
            this.minusTimeUntilEndOriginal.Size = new System.Drawing.Size(496, 40);
            this.minusTimeUntilEndOriginal.TabIndex = 21;
            this.minusTimeUntilEndOriginal.TabStop = false;
            this.minusTimeUntilEndOriginal.Unit = "h";
            this.minusTimeUntilEndOriginal.Value = "";
            // 
            // minusTimeAtStart
            // 
            this.controlState.SetControlKey(this.minusTimeAtStart, "MinusTimeAtStart");
            this.minusTimeAtStart.Label = "Minus Time at start of {0}";
            this.minusTimeAtStart.LocalizationSource = null;
            this.minusTimeAtStart.Location = new System.Drawing.Point(9, 29);
            this.minusTimeAtStart.Margin = new Padding(9, 12, 9, 12);
            this.minusTimeAtStart.Name = "minusTimeAtStart";
            this.minusTimeAtStart.ReadOnly = true;
            this.minusTimeAtStart.Size = new System.Drawing.Size(496, 40);
            this.minusTimeAtStart.TabIndex = 20;
            this.minusTimeAtStart.TabStop = false;
            this.minusTimeAtStart.Unit = "h";
            this.minusTimeAtStart.Value = "";
            // 
            // overtimeAtStart
            // 
            this.controlState.SetControlKey(this.overtimeAtStart, "OvertimeAtStart");
            this.overtimeAtStart.Label = "Overtime at start of {0}";
            this.overtimeAtStart.LocalizationSource = null;
            this.overtimeAtStart.Location = new System.Drawing.Point(9, 29);
            this.overtimeAtStart.Margin = new Padding(9, 12, 9, 12);
            this.overtimeAtStart.Name = "overtimeAtStart";
            this.overtimeAtStart.ReadOnly = true;
            this.overtimeAtStart.Size = new System.Drawing.Size(496, 40);
            this.overtimeAtStart.TabIndex = 19;
            this.overtimeAtStart.TabStop = false;
            this.overtimeAtStart.Unit = "h";
            this.overtimeAtStart.Value = "";
            // 
            // overtimeIn
            // 
            this.controlState.SetControlKey(this.overtimeIn, "OvertimeIn");
            this.overtimeIn.Label = "Overtime in {0}";
            this.overtimeIn.LocalizationSource = null;
            this.overtimeIn.Location = new System.Drawing.Point(9, 74);
            this.overtimeIn.Margin = new Padding(9, 12, 9, 12);
            this.overtimeIn.Name = "overtimeIn";
            this.overtimeIn.ReadOnly = true;
            this.overtimeIn.Size = new System.Drawing.Size(496, 40);
            this.overtimeIn.TabIndex = 17;
            this.overtimeIn.TabStop = false;
            this.overtimeIn.Unit = "h";
            this.overtimeIn.Value = "";
            // 
            // minusTimeIn
            // 
            this.controlState.SetControlKey(this.minusTimeIn, "MinusTimeIn");
            this.minusTimeIn.Label = "Minus Time in {0}";
            this.minusTimeIn.LocalizationSource = null;
            this.minusTimeIn.Location = new System.Drawing.Point(9, 74);
            this.minusTimeIn.Margin = new Padding(9, 12, 9, 12);
            this.minusTimeIn.Name = "minusTimeIn";
            this.minusTimeIn.ReadOnly = true;
            this.minusTimeIn.Size = new System.Drawing.Size(496, 40);
            this.minusTimeIn.TabIndex = 16;
            this.minusTimeIn.TabStop = false;
            this.minusTimeIn.Unit = "h";
            this.minusTimeIn.Value = "";
            // 
            // grpPayouts
            // 
            this.controlState.SetControlKey(this.grpPayouts, "grpPayouts");
            this.grpPayouts.Controls.Add(this.btnDeletePayout);
            this.grpPayouts.Controls.Add(this.payout);
            this.grpPayouts.Controls.Add(this.cboPayoutSettings);
            this.grpPayouts.Controls.Add(this.lblPayout);
            this.grpPayouts.Controls.Add(this.btnPayout);
            this.grpPayouts.Dock = DockStyle.Fill;
            this.grpPayouts.Location = new System.Drawing.Point(12, 381);
            this.grpPayouts.Margin = new Padding(12, 12, 12, 12);
            this.grpPayouts.Name = "grpPayouts";
            this.grpPayouts.Padding = new Padding(4, 12, 4, 5);
            this.grpPayouts.Size = new System.Drawing.Size(292, 130);
            this.grpPayouts.TabIndex = 6;
            this.grpPayouts.TabStop = false;
            this.grpPayouts.Text = "Overtime payout";
            // 
            // btnDeletePayout
            // 
            this.controlState.SetControlKey(this.btnDeletePayout, "btnDeletePayout");
            this.btnDeletePayout.FlatAppearance.BorderSize = 0;
            this.btnDeletePayout.FlatStyle = FlatStyle.Flat;
            this.btnDeletePayout.Image = global::TellaLin.TelviLia.Properties.Resources.DeleteHS;
            this.btnDeletePayout.Location = new System.Drawing.Point(561, 22);
            this.btnDeletePayout.Margin = new Padding(4, 5, 4, 5);
            this.btnDeletePayout.Name = "btnDeletePayout";
            this.btnDeletePayout.Size = new System.Drawing.Size(30, 31);
            this.btnDeletePayout.TabIndex = 20;
            this.btnDeletePayout.UseVisualStyleBackColor = true;
            this.btnDeletePayout.Click += new EventHandler(this.OnDeletePayout);
            // 
            // payout
            // 
            this.controlState.SetControlKey(this.payout, "Payout");
            this.payout.Label = "Payout";
            this.payout.LocalizationSource = null;
            this.payout.Location = new System.Drawing.Point(9, 75);
            this.payout.Margin = new Padding(9, 12, 9, 12);
            this.payout.Name = "payout";
            this.payout.ReadOnly = false;
            this.payout.Size = new System.Drawing.Size(496, 40);
            this.payout.TabIndex = 19;
            this.payout.Unit = "h";
            this.payout.Value = "";
            this.payout.Leave += new EventHandler(this.OnUpdate);
            // 
            // cboPayoutSettings
            // 
            this.controlState.SetControlKey(this.cboPayoutSettings, "cboPayoutSettings");
            this.cboPayoutSettings.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboPayoutSettings.FormattingEnabled = true;
            this.cboPayoutSettings.Location = new System.Drawing.Point(232, 34);
            this.cboPayoutSettings.Margin = new Padding(4, 5, 4, 5);
            this.cboPayoutSettings.Name = "cboPayoutSettings";
            this.cboPayoutSettings.Size = new System.Drawing.Size(202, 28);
            this.cboPayoutSettings.TabIndex = 9;
            this.cboPayoutSettings.SelectedIndexChanged += new EventHandler(this.OnPayoutIndexChanged);
            // 
            // lblPayout
            // 
            this.lblPayout.AutoSize = true;
            this.controlState.SetControlKey(this.lblPayout, "lblPayout");
            this.lblPayout.Location = new System.Drawing.Point(14, 38);
            this.lblPayout.Margin = new Padding(4, 0, 4, 0);
            this.lblPayout.Name = "lblPayout";
            this.lblPayout.Size = new System.Drawing.Size(153, 20);
            this.lblPayout.TabIndex = 8;
            this.lblPayout.Text = "Payout the overtime ";
            // 
            // btnPayout
            // 
            this.controlState.SetControlKey(this.btnPayout, "btnPayout");
            this.btnPayout.Location = new System.Drawing.Point(18, 22);
            this.btnPayout.Margin = new Padding(4, 5, 4, 5);
            this.btnPayout.Name = "btnPayout";
            this.btnPayout.Size = new System.Drawing.Size(264, 98);
            this.btnPayout.TabIndex = 7;
            this.btnPayout.Text = "Payout overtime";
            this.btnPayout.UseVisualStyleBackColor = true;
            this.btnPayout.Click += new EventHandler(this.OnPayout);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.tableLayoutPanel1.SetColumnSpan(this.panel1, 2);
            this.controlState.SetControlKey(this.panel1, "panel1");
            this.panel1.Controls.Add(this.minusTimeUntilEnd);
            this.panel1.Controls.Add(this.overtimeUntilEnd);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(4, 528);
            this.panel1.Margin = new Padding(4, 5, 4, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(624, 52);
            this.panel1.TabIndex = 10;
            // 
            // minusTimeUntilEnd
            // 
            this.minusTimeUntilEnd.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.controlState.SetControlKey(this.minusTimeUntilEnd, "MinusTimeUntilEnd");
            this.minusTimeUntilEnd.Label = "Minus Time until end of {0}";
            this.minusTimeUntilEnd.LocalizationSource = null;
            this.minusTimeUntilEnd.Location = new System.Drawing.Point(16, 6);
            this.minusTimeUntilEnd.Margin = new Padding(9, 12, 9, 12);
            this.minusTimeUntilEnd.Name = "minusTimeUntilEnd";
            this.minusTimeUntilEnd.ReadOnly = true;
            this.minusTimeUntilEnd.Size = new System.Drawing.Size(496, 40);
            this.minusTimeUntilEnd.TabIndex = 20;
            this.minusTimeUntilEnd.TabStop = false;
            this.minusTimeUntilEnd.Unit = "h";
            this.minusTimeUntilEnd.Value = "";
            // 
            // overtimeUntilEnd
            // 
            this.controlState.SetControlKey(this.overtimeUntilEnd, "OvertimeUntilEnd");
            this.overtimeUntilEnd.Label = "Overtime until end of {0}";
            this.overtimeUntilEnd.LocalizationSource = null;
            this.overtimeUntilEnd.Location = new System.Drawing.Point(16, 6);
            this.overtimeUntilEnd.Margin = new Padding(9, 12, 9, 12);
            this.overtimeUntilEnd.Name = "overtimeUntilEnd";
            this.overtimeUntilEnd.ReadOnly = true;
            this.overtimeUntilEnd.Size = new System.Drawing.Size(496, 40);
            this.overtimeUntilEnd.TabIndex = 19;
            this.overtimeUntilEnd.TabStop = false;
            this.overtimeUntilEnd.Unit = "h";
            this.overtimeUntilEnd.Value = "";
            // 
            // controlState
            // 
            this.controlState.Section = "OvertimeDialog";
            // 
            // OvertimeDialog
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(632, 657);
            this.controlState.SetControlKey(this, "OvertimeDialog");
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Margin = new Padding(6, 8, 6, 8);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(644, 687);
            this.Name = "OvertimeDialog";
            this.ShowIcon = false;
            this.Text = "Overtime settings for User in month/year";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.grpMissingHours.ResumeLayout(false);
            this.grpOvertimeLimits.ResumeLayout(false);
            this.grpOvertimeLimits.PerformLayout();
            this.grpInfo.ResumeLayout(false);
            this.grpPayouts.ResumeLayout(false);
            this.grpPayouts.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
