/*
 * Shows a user's work contract as two radio buttons in one group box; Initialize loads them from
 * an IUser that TakeData later writes back to, and selection changes are raised as two events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TellaLin.Dao.Users;
using TellaLin.Locale;

namespace TellaLin.CommonDialogs.Common.Controls
{
    public class UserWorkContractControl : LocalizedControl
    {
        public event Action OnEmployedClicked;
        public event Action OnSelfEmployedClicked;

        private IUser user;

        private IContainer components;
        private GroupBox workContract;
        private RadioButton radSelfEmployed;
        private RadioButton radEmployed;

        #region Constructor(s)

        public UserWorkContractControl() : base("TpCommonDialogs")
        {
            InitializeComponent();
        }

        #endregion

        #region Events

        /// <summary>
        /// Both buttons share this handler, so one switch can run it twice; each run raises the
        /// event of whichever button is checked at that moment.
        /// </summary>
        private void OnCheckedChanged(object sender, EventArgs e)
        {
            if (radEmployed.Checked && OnEmployedClicked != null)
            {
                OnEmployedClicked();
            }

            if (radSelfEmployed.Checked && OnSelfEmployedClicked != null)
            {
                OnSelfEmployedClicked();
            }
        }

        #endregion

        #region Public methods & properties

        public void Initialize(IUser userParameter)
        {
            user = userParameter;

            // These assignments raise CheckedChanged, so subscribers hear the loaded state; with
            // both flags false neither button is checked.
            radSelfEmployed.Checked = user.SelfEmployed;
            radEmployed.Checked = user.Employed;
        }

        public void TakeData()
        {
            // Only SelfEmployed is written back; the employed choice is read through Employed.
            user.SelfEmployed = radSelfEmployed.Checked;
        }

        public bool Employed
        {
            get { return radEmployed.Checked; }
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            workContract = new GroupBox();
            radSelfEmployed = new RadioButton();
            radEmployed = new RadioButton();
            workContract.SuspendLayout();
            SuspendLayout();
            // 
            // workContract
            // 
            workContract.Controls.Add(radSelfEmployed);
            workContract.Controls.Add(radEmployed);
            workContract.Dock = DockStyle.Fill;
            workContract.Location = new Point(0, 0);
            workContract.Margin = new Padding(0);
            workContract.Name = "workContract";
            workContract.Size = new Size(296, 179);
            workContract.TabIndex = 1;
            workContract.TabStop = false;
            workContract.Text = "Work Contract";
            // 
            // radSelfEmployed
            // 
            radSelfEmployed.AutoSize = true;
            radSelfEmployed.Location = new Point(17, 47);
            radSelfEmployed.Name = "radSelfEmployed";
            radSelfEmployed.Size = new Size(92, 17);
            radSelfEmployed.TabIndex = 1;
            radSelfEmployed.TabStop = true;
            radSelfEmployed.Text = "Self Employed";
            radSelfEmployed.UseVisualStyleBackColor = true;
            radSelfEmployed.CheckedChanged += OnCheckedChanged;
            // 
            // radEmployed
            // 
            radEmployed.AutoSize = true;
            radEmployed.Location = new Point(17, 23);
            radEmployed.Name = "radEmployed";
            radEmployed.Size = new Size(71, 17);
            radEmployed.TabIndex = 0;
            radEmployed.TabStop = true;
            radEmployed.Text = "Employed";
            radEmployed.UseVisualStyleBackColor = true;
            radEmployed.CheckedChanged += OnCheckedChanged;
            // 
            // UserWorkContractControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(workContract);
            Name = "UserWorkContractControl";
            Size = new Size(296, 179);
            workContract.ResumeLayout(false);
            workContract.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
