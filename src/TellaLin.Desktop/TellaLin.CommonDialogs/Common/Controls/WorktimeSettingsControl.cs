using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using PrilaVia.Utils;
using TellaLin.CommonDialogs.Core;
using TellaLin.Dao.Users;
using TellaLin.Enums.Users;

namespace TellaLin.CommonDialogs.Common.Controls
{
    /// <summary>
    /// A control to edit all settings related to the working time ie. number of vacation days, overtime,
    /// working days per week etc
    /// </summary>
    public partial class WorktimeSettingsControl : TellaLinControl
    {
        private IUser user;
        private bool employeedContract;

        /// <summary>
        /// If true this control shows some additional information about the effects a change of the worktime 
        /// settings has. Default is true. Using this control in a dialog you can set it to false since the 
        /// dialog will show the same information.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Assistent")]
        public bool ShowInformation
        {
            get { return showInformation; }
            // Keeps the backing field and the hint box visibility in step. The constructor applies
            // the default of true.
            set { grpWorktimeHint.Visible = showInformation = value; }
        }
        private bool showInformation = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorktimeSettingsControl"/> class.
        /// </summary>
        public WorktimeSettingsControl() : base("TpCommonDialogs")
        {
            InitializeComponent();
            controlState.Initialize(this);
            grpWorktimeHint.Visible = ShowInformation;
        }

        /// <summary>
        /// The user object which has the working time settings
        /// </summary>
        public IUser User
        {
            get { return user; }
        }

        /// <summary>
        /// Switches the control between employee and self employee settings
        /// </summary>
        public bool EmployeedContract
        {
            set
            {
                employeedContract = value;
                controlState.Refresh();
            }
        }

        /// <summary>
        /// Gets the state of the overtime restriction.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public bool GetOvertimeRestrictedState(object sender)
        {
            // Reports a restriction only for employed contracts, so a freelancer never counts as
            // restricted even when the checkbox is still ticked.
            return chkRestrictMaxOvertime.Checked && employeedContract;
        }

        /// <summary>
        /// Determines whether [is employeed contract] [the specified sender].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <returns>
        ///   <c>true</c> if [is employeed contract] [the specified sender]; otherwise, <c>false</c>.
        /// </returns>
        public bool IfEmployeedContract(object sender)
        {
            return employeedContract;
        }

        /// <summary>
        /// Determines whether [is freelancer contract] [the specified sender].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <returns>
        ///   <c>true</c> if [is freelancer contract] [the specified sender]; otherwise, <c>false</c>.
        /// </returns>
        public bool IfFreelancerContract(object sender)
        {
            return !employeedContract;
        }

        /// <summary>
        /// Initializes the specified user.
        /// </summary>
        /// <param name="userParameter">The user.</param>
        public void Initialize(IUser userParameter)
        {
            // Clears the items first so the combo box does not collect duplicate entries when
            // Initialize is called more than once.
            cboCutMode.Items.Clear();
            cboCutMode.Items.Add(Reader.GetRegisteredString(this, OvertimeCutMode.UntilZero));
            cboCutMode.Items.Add(Reader.GetRegisteredString(this, OvertimeCutMode.AGreaterThenXprercentOfB));
            user = userParameter;

            // Picks the last work model whose ValidSince is not after today, so WorkModels must be
            // ordered by ascending ValidSince. If none has started yet, the user's default work
            // model is used instead.
            IWorkModel workModel = user.WorkModels.AsEnumerable().Reverse().FirstOrDefault(wm => wm.ValidSince <= TimeHelper.Today) ?? user.DefaultWorkModel;

            txtAnnualVacation.Text = User.DefaultAnnualVacation.ToString(CultureInfo.InvariantCulture);
            chkRestrictMaxOvertime.Checked = User.DefaultOvertimeCutMode != OvertimeCutMode.None;
            txtMaximumOvertime.Text = User.DefaultMaximumOvertime.ToString(CultureInfo.InvariantCulture);
            chkOvertimePaid.Checked = User.DefaultIsPaidOvertimeCalculated;
            txtChargingJourneyTime.Text = User.DefaultChargingJourneyTime.ToString(CultureInfo.InvariantCulture);
            dteTimeEntryStartsAt.Value = User.DefaultBeginOfWork;

            txtWorkingDays.Text = workModel.WorkdaysPerWeek.ToString(CultureInfo.InvariantCulture);
            txtWeeklyHours.Text = workModel.HoursPerWeek.ToString(CultureInfo.InvariantCulture);

            // The second item stands for AGreaterThenXprercentOfB and the first for any other cut
            // mode, as TakeData reads them back.
            cboCutMode.SelectedIndex = User.DefaultOvertimeCutMode == OvertimeCutMode.AGreaterThenXprercentOfB ? 1 : 0;
            // This goes through the setter so that controlState refreshes once all fields are
            // filled in.
            EmployeedContract = user.Employed;
        }

        /// <summary>
        /// Shows the working days and weekly hours of the work model valid today for the specified user.
        /// </summary>
        /// <param name="user1">The user.</param>
        public void InitializeWorkModels(IUser user1)
        {
            IWorkModel workModel = user1.WorkModels.AsEnumerable().Reverse().FirstOrDefault(wm => wm.ValidSince <= TimeHelper.Today) ?? user1.DefaultWorkModel;

            txtWorkingDays.Text = workModel.WorkdaysPerWeek.ToString(CultureInfo.InvariantCulture);
            txtWeeklyHours.Text = workModel.HoursPerWeek.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Takes the data.
        /// </summary>
        public void TakeData()
        {
            // Annual vacation is parsed with the current culture, while the other numbers use the
            // invariant culture. Non-numeric text makes any of these Parse calls throw, and it
            // does so before the remaining fields are written.
            user.DefaultAnnualVacation = int.Parse(txtAnnualVacation.Text);
            // The maximum overtime is stored even when the restriction checkbox is cleared. Only
            // the cut mode records whether a restriction applies.
            user.DefaultMaximumOvertime = double.Parse(txtMaximumOvertime.Text, CultureInfo.InvariantCulture);
            user.DefaultOvertimeCutMode = !chkRestrictMaxOvertime.Checked ? OvertimeCutMode.None : (cboCutMode.SelectedIndex == 1 ? OvertimeCutMode.AGreaterThenXprercentOfB : OvertimeCutMode.UntilZero);
            // Paid overtime is stored only when a cut mode other than None is selected. With None,
            // the checkbox state is dropped and false is saved.
            user.DefaultIsPaidOvertimeCalculated = user.DefaultOvertimeCutMode != OvertimeCutMode.None && chkOvertimePaid.Checked;
            user.DefaultChargingJourneyTime = double.Parse(txtChargingJourneyTime.Text, CultureInfo.InvariantCulture);
            user.DefaultBeginOfWork = dteTimeEntryStartsAt.Value;
        }

        /// <summary>
        /// Re-evaluates control states whenever the restriction checkbox changes.
        /// </summary>
        private void OnUpdate(object sender, EventArgs e)
        {
            controlState.Refresh();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
