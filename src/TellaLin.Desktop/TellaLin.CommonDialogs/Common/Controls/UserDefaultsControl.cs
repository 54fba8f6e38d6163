/*
 * A Windows Forms control that edits one IUser's name, e-mail, previous sick days, previous
 * overtime and default leave remainder. Initialize copies the user's values into text boxes and
 * radio buttons and stores the lock flag; TakeData later writes the boxes back onto that same
 * object, so Initialize must run first. A ControlStateExtender, created in InitializeComponent and
 * bound in the constructor, queries the public predicate methods whenever it is refreshed. The
 * EmployeedContract setter and both radio buttons' CheckedChanged events trigger that refresh.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using CtrlState;
using TellaLin.CommonDialogs.Core;
using TellaLin.Dao.Users;

namespace TellaLin.CommonDialogs.Common.Controls
{
    /// <summary>
    /// UserDefaultsControl purpose is to let the user select administrator defaults for a given user
    /// It must be initialized with an IUser object before use
    /// </summary>
    public class UserDefaultsControl : TellaLinControl
    {
        /// <summary>
        /// Defaults to true; the constructor copies it onto the hint box, because the box does not
        /// exist until InitializeComponent has run.
        /// </summary>
        private bool showInformation =  true;

        ///<summary>
        /// Property that may show or hide information 
        ///</summary>
        [System.ComponentModel.Category("Assistent"), System.ComponentModel.Browsable(true)]
        public bool ShowInformation
        {
            get { return showInformation; }
            // The chained assignment keeps the field and the hint box's visibility equal in one
            // step.
            set { grpDefaultHint.Visible = showInformation = value; }
        }
        
        #region UI Elements
        /// <summary>
        /// Null until Initialize runs; TakeData dereferences it without a check.
        /// </summary>
        private IUser user;
        private bool employeedContract;
        /// <summary>
        /// Read by IfNotDataLocked and TakeData; when true, only name and e-mail are written back.
        /// </summary>
        private bool hasLockedData;
        private IContainer components;
        private GroupBox defaults;
        private GroupBox grpDefaultHint;
        private Label lblDefaultHint;
        private ControlStateExtender controlState;
        private FlowLayoutPanel flowLayoutPanel1;
        private Panel panel2;
        private TextBox txtAllLeftVacation;
        private Label lblAllLeftVacation;
        private RadioButton radNo;
        private RadioButton radYes;
        private Label lblAdditionalVacation;
        private Label lblHours03;
        private TextBox txtPreviousOvertime;
        private Label lblDays04;
        private TextBox txtRemainingVacation;
        private Label lblPreviousOvertime;
        private Label lblRemainingVacation;
        private Panel panel1;
        private Label lblDays03;
        private TextBox txtPreviousSickdays;
        private Label lblPreviousSickDays;
        private TextBox txtUserName;
        private Label lblName;
        private TextBox txtEmail;
        private Label lblEmail;
        #endregion

        #region Constructors
        ///<summary>
        /// Constructor of UserDefaultControl
        ///</summary>
        public UserDefaultsControl() : base("TpCommonDialogs")
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates controlState and registers every
            // control key it uses.
            controlState.Initialize(this);
            grpDefaultHint.Visible = showInformation;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// The user the control was initialized with
        /// </summary>
        public IUser User
        {
            // Returns null if Initialize has not been called.
            get { return user; }
        }

        /// <summary>
        /// Initialize the control with a user
        /// </summary>
        /// <param name="userParameter"></param>
        /// <param name="hasLockedDataParameter"></param>
        public void Initialize(IUser userParameter,bool hasLockedDataParameter)
        {
            user = userParameter;
            txtUserName.Text = user.UserName;
            // Formatting with the UI culture gives, for example, "1,5" instead of "1.5" under a
            // culture with a decimal comma; TakeData parses with the same culture.
            txtPreviousSickdays.Text = user.PreviousSickdays.ToString(Thread.CurrentThread.CurrentUICulture);
            txtPreviousOvertime.Text = user.PreviousOvertime.ToString(Thread.CurrentThread.CurrentUICulture);
            txtEmail.Text = user.Email;

            // A zero or negative stored remainder means the "No" option: the box shows annual
            // vacation plus the (non-positive) remainder. Example: annual 25, remainder -5 gives
            // 20.
            if (user.DefaultRemainingLeaveAsDays <= 0)
            {
                radNo.Checked = true;
                radYes.Checked = false;
                txtAllLeftVacation.Text = (user.DefaultAnnualVacation + user.DefaultRemainingLeaveAsDays).ToString(Thread.CurrentThread.CurrentUICulture);
                // The hidden "Yes" box is reset so a later switch to "Yes" starts from zero rather
                // than from a negative figure.
                txtRemainingVacation.Text = "0";
            }
            else
            {
                radNo.Checked = false;
                radYes.Checked = true;
                // A positive remainder is shown as is; the "No" box gets the plain annual
                // vacation, i.e. nothing has been deducted.
                txtRemainingVacation.Text = user.DefaultRemainingLeaveAsDays.ToString(Thread.CurrentThread.CurrentUICulture);
                txtAllLeftVacation.Text = user.DefaultAnnualVacation.ToString(Thread.CurrentThread.CurrentUICulture);
            }

            // This is set before EmployeedContract's refresh, so IfNotDataLocked is evaluated there
            // with the current value.
            hasLockedData = hasLockedDataParameter;
            // Setting the property refreshes the control states, so the employment predicate is
            // current before the control is shown.
            EmployeedContract = user.Employed;
        }

        /// <summary>
        /// Will take the user settings made in the control and
        /// apply them to the user object that was used to initialize the control
        /// </summary>
        public void TakeData()
        {
            user.UserName = txtUserName.Text;
            user.Email = txtEmail.Text;

            // Name and e-mail are always written back; the counted defaults are left untouched
            // once a month is locked. When not locked, an empty or non-numeric box makes
            // double.Parse throw after the name and e-mail were already changed.
            if (hasLockedData)
                return;

            // Parsing uses the UI culture, matching how Initialize formatted the values, so
            // decimal separators round-trip.
            user.PreviousSickdays = double.Parse(txtPreviousSickdays.Text, Thread.CurrentThread.CurrentUICulture);
            user.PreviousOvertime = double.Parse(txtPreviousOvertime.Text, Thread.CurrentThread.CurrentUICulture);

            // The checked radio button decides which vacation box is read; the other box's text is
            // ignored.
            if (radYes.Checked)
                user.DefaultRemainingLeaveAsDays = double.Parse(txtRemainingVacation.Text, Thread.CurrentThread.CurrentUICulture);
            else
                user.DefaultRemainingLeaveAsDays = -(user.DefaultAnnualVacation - double.Parse(txtAllLeftVacation.Text, Thread.CurrentThread.CurrentUICulture));
        }

        ///<summary>
        /// Property reflecting if user has an employeed contract
        ///</summary>
        public bool EmployeedContract
        {
            // The property is write-only; the value can be read back only through
            // IfEmployeedContract.
            set
            {
                employeedContract = value;
                // The extender re-evaluates its predicates, such as IfEmployeedContract, only on
                // Refresh, so a changed value needs one.
                controlState.Refresh();
            }
        }
   
        /// <summary>
        /// Predicate for the ControlStateExtender
        /// </summary>
        public bool IfEmployeedContract(object sender)
        {
            return employeedContract;
        }

        /// <summary>
        /// Predicate for the ControlStateExtender
        /// </summary>
        public bool IfNotDataLocked(object sender)
        {
            // Before Initialize, hasLockedData is false, so this returns true.
            return ! hasLockedData;
        }
        
        /// <summary>
        /// Predicate for the ControlStateExtender
        /// </summary>
        public bool RemainingVisible(object sender)
        {
            // Before Initialize, neither radio button is checked, so this and AllLeftVisible both
            // return false.
            return radYes.Checked;
        }
        /// <summary>
        /// Predicate for the ControlStateExtender
        /// </summary>
        public bool AllLeftVisible(object sender)
        {
            return radNo.Checked;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Wired to both radio buttons, so switching between them toggles which vacation box
        /// RemainingVisible and AllLeftVisible expose.
        /// </summary>
        private void RefreshStates(object sender, EventArgs e)
        {
            // CheckedChanged fires on the button being cleared as well as the one being checked,
            // so a single switch refreshes twice.
            controlState.Refresh();
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the child controls are released
            // through base.Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each control is registered with the extender under a string key, and the extender uses
        /// "UserDefaultsControl" as its section. The two vacation text boxes share one location,
        /// and so do their two labels, so the visibility predicates must leave only one of each
        /// visible. Layout is suspended during setup and resumed at the end so that positions are
        /// computed once.
        /// </summary>
        private void InitializeComponent()
        {
            defaults = new GroupBox();
            flowLayoutPanel1 = new FlowLayoutPanel();
            panel1 = new Panel();
            txtEmail = new TextBox();
            lblEmail = new Label();
            lblDays03 = new Label();
            txtPreviousSickdays = new TextBox();
            lblPreviousSickDays = new Label();
            txtUserName = new TextBox();
            lblName = new Label();
            panel2 = new Panel();
            txtAllLeftVacation = new TextBox();
            lblAllLeftVacation = new Label();
            radNo = new RadioButton();
            radYes = new RadioButton();
            lblAdditionalVacation = new Label();
            lblHours03 = new Label();
            txtPreviousOvertime = new TextBox();
            lblDays04 = new Label();
            txtRemainingVacation = new TextBox();
            lblPreviousOvertime = new Label();
            lblRemainingVacation = new Label();
            grpDefaultHint = new GroupBox();
            lblDefaultHint = new Label();
            controlState = new ControlStateExtender();
            defaults.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            grpDefaultHint.SuspendLayout();
            SuspendLayout();
            // 
            // defaults
            // 
            controlState.SetControlKey(defaults, "defaults");
            defaults.Controls.Add(flowLayoutPanel1);
            defaults.Controls.Add(grpDefaultHint);
            defaults.Dock = DockStyle.Fill;
            defaults.Location = new Point(0, 0);
            defaults.Margin = new Padding(0, 9, 9, 9);
            defaults.Name = "defaults";
            defaults.Size = new Size(320, 283);
            defaults.TabIndex = 3;
            defaults.TabStop = false;
            defaults.Text = "Defaults";
            // 
            // flowLayoutPanel1
            // 
            controlState.SetControlKey(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Controls.Add(panel1);
            flowLayoutPanel1.Controls.Add(panel2);
            flowLayoutPanel1.Dock = DockStyle.Fill;
            flowLayoutPanel1.FlowDirection = FlowDirection.TopDown;
            flowLayoutPanel1.Location = new Point(3, 16);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(314, 198);
            flowLayoutPanel1.TabIndex = 12;
            // 
            // panel1
            // 
            controlState.SetControlKey(panel1, "panel1");
            panel1.Controls.Add(txtEmail);
            panel1.Controls.Add(lblEmail);
            panel1.Controls.Add(lblDays03);
            panel1.Controls.Add(txtPreviousSickdays);
            panel1.Controls.Add(lblPreviousSickDays);
            panel1.Controls.Add(txtUserName);
            panel1.Controls.Add(lblName);
            panel1.Location = new Point(3, 3);
            panel1.Margin = new Padding(3, 3, 3, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(269, 72);
            panel1.TabIndex = 0;
            // 
            // txtEmail
            // 
            txtEmail.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            controlState.SetControlKey(txtEmail, "txtEmail");
            txtEmail.Location = new Point(41, 26);
            txtEmail.Name = "txtEmail";
            txtEmail.Size = new Size(225, 20);
            txtEmail.TabIndex = 8;
            // 
            // lblEmail
            // 
            lblEmail.AutoSize = true;
            controlState.SetControlKey(lblEmail, "lblEmail");
            lblEmail.Location = new Point(3, 30);
            lblEmail.Name = "lblEmail";
            lblEmail.Size = new Size(32, 13);
            lblEmail.TabIndex = 11;
            lblEmail.Text = "Email";
            // 
            // lblDays03
            // 
            lblDays03.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblDays03.AutoSize = true;
            controlState.SetControlKey(lblDays03, "lblDays03");
            lblDays03.Location = new Point(233, 52);
            lblDays03.Name = "lblDays03";
            lblDays03.Size = new Size(29, 13);
            lblDays03.TabIndex = 10;
            lblDays03.Text = "days";
            // 
            // txtPreviousSickdays
            // 
            txtPreviousSickdays.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            controlState.SetControlKey(txtPreviousSickdays, "txtPreviousSickdays");
            txtPreviousSickdays.Location = new Point(189, 49);
            txtPreviousSickdays.Name = "txtPreviousSickdays";
            txtPreviousSickdays.Size = new Size(37, 20);
            txtPreviousSickdays.TabIndex = 9;
            // 
            // lblPreviousSickDays
            // 
            lblPreviousSickDays.AutoSize = true;
            controlState.SetControlKey(lblPreviousSickDays, "lblPreviousSickdays");
            lblPreviousSickDays.Location = new Point(3, 52);
            lblPreviousSickDays.Name = "lblPreviousSickDays";
            lblPreviousSickDays.Size = new Size(95, 13);
            lblPreviousSickDays.TabIndex = 8;
            lblPreviousSickDays.Text = "Previous sick days";
            // 
            // txtUserName
            // 
            txtUserName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            controlState.SetControlKey(txtUserName, "txtUserName");
            txtUserName.Location = new Point(122, 3);
            txtUserName.Name = "txtUserName";
            txtUserName.Size = new Size(144, 20);
            txtUserName.TabIndex = 7;
            // 
            // lblName
            // 
            lblName.AutoSize = true;
            controlState.SetControlKey(lblName, "lblName");
            lblName.Location = new Point(3, 7);
            lblName.Name = "lblName";
            lblName.Size = new Size(58, 13);
            lblName.TabIndex = 6;
            lblName.Text = "User name";
            // 
            // panel2
            // 
            controlState.SetControlKey(panel2, "panel2");
            panel2.Controls.Add(txtAllLeftVacation);
            panel2.Controls.Add(lblAllLeftVacation);
            panel2.Controls.Add(radNo);
            panel2.Controls.Add(radYes);
            panel2.Controls.Add(lblAdditionalVacation);
            panel2.Controls.Add(lblHours03);
            panel2.Controls.Add(txtPreviousOvertime);
            panel2.Controls.Add(lblDays04);
            panel2.Controls.Add(txtRemainingVacation);
            panel2.Controls.Add(lblPreviousOvertime);
            panel2.Controls.Add(lblRemainingVacation);
            panel2.Location = new Point(3, 78);
            panel2.Name = "panel2";
            panel2.Size = new Size(269, 116);
            panel2.TabIndex = 1;
            // 
            // txtAllLeftVacation
            // 
            txtAllLeftVacation.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            controlState.SetControlKey(txtAllLeftVacation, "txtAllLeftVacation");
            txtAllLeftVacation.Location = new Point(190, 83);
            txtAllLeftVacation.Name = "txtAllLeftVacation";
            txtAllLeftVacation.Size = new Size(37, 20);
            txtAllLeftVacation.TabIndex = 13;
            // 
            // lblAllLeftVacation
            // 
            controlState.SetControlKey(lblAllLeftVacation, "lblAllLeftVacation");
            lblAllLeftVacation.Location = new Point(28, 86);
            lblAllLeftVacation.Name = "lblAllLeftVacation";
            lblAllLeftVacation.Size = new Size(154, 30);
            lblAllLeftVacation.TabIndex = 21;
            lblAllLeftVacation.Text = "No, I only have the following vacation remaining.";
            // 
            // radNo
            // 
            radNo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            controlState.SetControlKey(radNo, "radNo");
            radNo.Location = new Point(190, 60);
            radNo.Name = "radNo";
            radNo.Size = new Size(59, 17);
            radNo.TabIndex = 12;
            radNo.TabStop = true;
            radNo.Text = "No";
            radNo.UseVisualStyleBackColor = true;
            radNo.CheckedChanged += RefreshStates;
            // 
            // radYes
            // 
            radYes.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            controlState.SetControlKey(radYes, "radYes");
            radYes.Location = new Point(190, 37);
            radYes.Name = "radYes";
            radYes.Size = new Size(59, 17);
            radYes.TabIndex = 11;
            radYes.TabStop = true;
            radYes.Text = "Yes";
            radYes.UseVisualStyleBackColor = true;
            radYes.CheckedChanged += RefreshStates;
            // 
            // lblAdditionalVacation
            // 
            controlState.SetControlKey(lblAdditionalVacation, "lblAdditionalVacation");
            lblAdditionalVacation.Location = new Point(3, 29);
            lblAdditionalVacation.Name = "lblAdditionalVacation";
            lblAdditionalVacation.Size = new Size(166, 57);
            lblAdditionalVacation.TabIndex = 18;
            lblAdditionalVacation.Text = "Do you have additional vacation from before using TellaLin, that may be added to your yearly vacation?`";
            // 
            // lblHours03
            // 
            lblHours03.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblHours03.AutoSize = true;
            controlState.SetControlKey(lblHours03, "lblHours03");
            lblHours03.Location = new Point(232, 7);
            lblHours03.Name = "lblHours03";
            lblHours03.Size = new Size(33, 13);
            lblHours03.TabIndex = 14;
            lblHours03.Text = "hours";
            // 
            // txtPreviousOvertime
            // 
            txtPreviousOvertime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            controlState.SetControlKey(txtPreviousOvertime, "txtPreviousOvertime");
            txtPreviousOvertime.Location = new Point(189, 2);
            txtPreviousOvertime.Name = "txtPreviousOvertime";
            txtPreviousOvertime.Size = new Size(37, 20);
            txtPreviousOvertime.TabIndex = 10;
            // 
            // lblDays04
            // 
            lblDays04.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblDays04.AutoSize = true;
            controlState.SetControlKey(lblDays04, "lblDays04");
            lblDays04.Location = new Point(233, 86);
            lblDays04.Name = "lblDays04";
            lblDays04.Size = new Size(29, 13);
            lblDays04.TabIndex = 16;
            lblDays04.Text = "days";
            // 
            // txtRemainingVacation
            // 
            txtRemainingVacation.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            controlState.SetControlKey(txtRemainingVacation, "txtRemainingVacation");
            txtRemainingVacation.Location = new Point(190, 83);
            txtRemainingVacation.Name = "txtRemainingVacation";
            txtRemainingVacation.Size = new Size(37, 20);
            txtRemainingVacation.TabIndex = 17;
            // 
            // lblPreviousOvertime
            // 
            lblPreviousOvertime.AutoSize = true;
            controlState.SetControlKey(lblPreviousOvertime, "lblPreviousOvertime");
            lblPreviousOvertime.Location = new Point(3, 7);
            lblPreviousOvertime.Name = "lblPreviousOvertime";
            lblPreviousOvertime.Size = new Size(91, 13);
            lblPreviousOvertime.TabIndex = 12;
            lblPreviousOvertime.Text = "Previous overtime";
            // 
            // lblRemainingVacation
            // 
            controlState.SetControlKey(lblRemainingVacation, "lblRemainingVacation");
            lblRemainingVacation.Location = new Point(28, 86);
            lblRemainingVacation.Name = "lblRemainingVacation";
            lblRemainingVacation.Size = new Size(166, 30);
            lblRemainingVacation.TabIndex = 13;
            lblRemainingVacation.Text = "Remaining vacation that will be added to your yearly vacation";
            // 
            // grpDefaultHint
            // 
            grpDefaultHint.BackColor = SystemColors.Info;
            controlState.SetControlKey(grpDefaultHint, "grpDefaultHint");
            grpDefaultHint.Controls.Add(lblDefaultHint);
            grpDefaultHint.Dock = DockStyle.Bottom;
            grpDefaultHint.Location = new Point(3, 214);
            grpDefaultHint.Name = "grpDefaultHint";
            grpDefaultHint.Size = new Size(314, 66);
            grpDefaultHint.TabIndex = 6;
            grpDefaultHint.TabStop = false;
            grpDefaultHint.Text = "Information";
            // 
            // lblDefaultHint
            // 
            controlState.SetControlKey(lblDefaultHint, "lblDefaultHint");
            lblDefaultHint.Dock = DockStyle.Fill;
            lblDefaultHint.Location = new Point(3, 16);
            lblDefaultHint.Name = "lblDefaultHint";
            lblDefaultHint.Size = new Size(308, 47);
            lblDefaultHint.TabIndex = 0;
            lblDefaultHint.Text = "These settings are pre-adjustments for TellaLin. The defaults can only be changed if no month has been locked.";
            lblDefaultHint.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // controlState
            // 
            controlState.Section = "UserDefaultsControl";
            // 
            // UserDefaultsControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            controlState.SetControlKey(this, "LocalizedControl");
            Controls.Add(defaults);
            Name = "UserDefaultsControl";
            Size = new Size(320, 283);
            defaults.ResumeLayout(false);
            flowLayoutPanel1.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            grpDefaultHint.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
