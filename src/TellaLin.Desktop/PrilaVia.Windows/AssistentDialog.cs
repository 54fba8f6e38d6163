/*
 * Hosts a sequence of AssistentControl pages in a fixed-size dialog, placing the current page
 * between a black header and a button bar. StartAssistent shows the first page. Next asks the
 * current page for its successor, pushes the current page on a stack and shows the new one. Back
 * cancels the current page and pops the previous one. The dialog enables Finish and Next from each
 * page's change events, and closes with OK when Finish is clicked or a page returns no successor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TellaLin.Locale;


namespace PrilaVia.Windows
{
    public class AssistentDialog : LocalizedForm
    {
        /// <summary>
        /// Holds the pages left behind by Next, with the most recent on top. Entries are cast back
        /// to AssistentControl when popped, and the count decides whether Back is enabled.
        /// </summary>
        private Stack controlStack = new Stack();
        private string businessTitle;
        private AssistentControl currentShownControl;

        private Panel panel1;
        private Panel panel2;
        private Button cmdFinish;
        private Button cmdNext;
        private Button cmdBack;
        private Button cmdCancel;
        private Label txtName;
        private Label txtStep;


        public AssistentDialog()
        {
            InitializeComponent();
        }

        public AssistentDialog(string pLocalizationSource)
            : base(pLocalizationSource)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call this before the dialog is shown, because OnCreateControl applies the stored title
        /// only when the window is created. Resetting the stack leaves Back disabled on the first
        /// page.
        /// </summary>
        public void StartAssistent(AssistentControl controlObject, string title)
        {
            businessTitle = title;
            controlStack = new Stack();
            SetCurrentControl(controlObject, true);
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            txtName.Text = businessTitle;
            Text = businessTitle;
        }

        /// <summary>
        /// Places the page in the gap between the header and the button bar. With panel1 at 0,0
        /// sized 504 by 66 and panel2 docked at top 328, the page goes to (8, 70) sized 488 by 254.
        /// Subscribing to the page's change events and calling ShowControl happen only when
        /// onShowControlMethod is true. The Back path passes false, so a popped page keeps the
        /// subscriptions from its first display and is not shown again through ShowControl.
        /// </summary>
        private void SetCurrentControl(AssistentControl controlObject, bool onShowControlMethod)
        {

            // Copied before InitControl, so handlers that run inside InitControl already see the
            // dialog's Tag, shared with every page.
            controlObject.Tag = Tag;
            controlObject.InitControl();
            controlObject.Location = new Point(panel1.Left + 8, panel1.Bottom + 4);

            controlObject.Size = new Size(panel1.Width - 16, panel2.Top - panel1.Bottom - 8);
            Controls.Add(controlObject);
            currentShownControl = controlObject;
            cmdBack.Enabled = controlStack.Count !=0;
            cmdFinish.Enabled = controlObject.CanFinishAssistent;
            cmdNext.Enabled = controlObject.IsNextStepEnabled;

            // Finish takes focus over Next when both are enabled; if neither is enabled, focus
            // stays where it was.
            if (cmdFinish.Enabled == true)
            {
                cmdFinish.Focus();
            }
            else if (cmdNext.Enabled == true)
            {
                cmdNext.Focus();
            }


            txtStep.Text = currentShownControl.StepName;
            txtName.Text = Text;

            if (!onShowControlMethod)
            {
                return;
            }

            Refresh();
            controlObject.OnCanFinishChanged += OnCanFinishChanged;
            controlObject.IsNextStepEnabledChanged += OnIsNextStepEnabledChanged;

            controlObject.ShowControl();
        }

        /// <summary>
        /// Page flags may be set from another thread, so both change handlers re-run themselves on
        /// the UI thread through Invoke before touching buttons.
        /// </summary>
        private void OnIsNextStepEnabledChanged()
        {
            if (cmdNext.InvokeRequired)
            {
                Invoke(new Action(OnIsNextStepEnabledChanged));
                return;
            }

            cmdNext.Enabled = currentShownControl.IsNextStepEnabled;

            // Next takes focus only when Finish is unavailable, which keeps the priority used in
            // SetCurrentControl.
            if (cmdNext.Enabled == true && currentShownControl.CanFinishAssistent == false)
            {
                cmdNext.Focus();
            }
        }

        private void OnCanFinishChanged()
        {
            if (cmdFinish.InvokeRequired)
            {
                Invoke(new Action(OnCanFinishChanged));
                return;
            }
            cmdFinish.Enabled = currentShownControl.CanFinishAssistent;
            if(cmdFinish.Enabled == true)
            {
                cmdFinish.Focus();
            }
        }


        /// <summary>
        /// The button's DialogResult is Cancel, so the dialog closes with Cancel after the page's
        /// DoCancel handlers run.
        /// </summary>
        private void OnCancelClick(object sender, EventArgs e)
        {
            if (currentShownControl != null)
            {
                currentShownControl.Cancel();
            }

            Close();
        }

        /// <summary>
        /// A null successor closes the dialog with OK without calling Finish on the page. If the
        /// page returns itself, nothing is pushed and the page stays shown.
        /// </summary>
        private void OnNextClick(object sender, EventArgs e)
        {
            AssistentControl nextControl = currentShownControl.NextStep();

            if (nextControl == null)
            {
                DialogResult = DialogResult.OK;
                Close();
                return;
            }

            if (nextControl != currentShownControl)
            {
                controlStack.Push(currentShownControl);
                Controls.Remove(currentShownControl);
                SetCurrentControl(nextControl, true);
            }

        }

        /// <summary>
        /// The current page is cancelled as it is left, even when the stack is empty and the page
        /// stays on screen.
        /// </summary>
        private void OnBackClick(object sender, EventArgs e)
        {
            if (currentShownControl != null)
            {
                currentShownControl.Cancel();
            }

            if (controlStack.Count > 0)
            {
                AssistentControl nextControl = (AssistentControl)controlStack.Pop();
                Controls.Remove(currentShownControl);
                SetCurrentControl(nextControl, false);
            }
        }

        /// <summary>
        /// Runs the page's DoFinish handlers before closing with OK.
        /// </summary>
        private void OnFinishClick(object sender, EventArgs e)
        {
            currentShownControl.Finish();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void AssistentDialog_Load(object sender, EventArgs e)
        {
            txtName.Text = Text;

            if (currentShownControl != null)
            {
                txtStep.Text = currentShownControl.StepName;
            }

        }

        /// <summary>
        /// The client area is fixed at 502 by 368 through equal minimum and maximum sizes.
        /// AcceptButton makes Enter press Next, and CancelButton makes Escape press Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            panel1 = new Panel();
            txtStep = new Label();
            txtName = new Label();
            panel2 = new Panel();
            cmdCancel = new Button();
            cmdBack = new Button();
            cmdNext = new Button();
            cmdFinish = new Button();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.BackColor = Color.Black;
            panel1.Controls.Add(txtStep);
            panel1.Controls.Add(txtName);
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(504, 66);
            panel1.TabIndex = 0;
            // 
            // txtStep
            // 
            txtStep.Font = new Font("Arial", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            txtStep.ForeColor = Color.White;
            txtStep.Location = new Point(24, 40);
            txtStep.Name = "txtStep";
            txtStep.Size = new Size(432, 24);
            txtStep.TabIndex = 1;
            txtStep.Text = "Step";
            // 
            // txtName
            // 
            txtName.Font = new Font("Arial", 15.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            txtName.ForeColor = Color.White;
            txtName.Location = new Point(8, 8);
            txtName.Name = "txtName";
            txtName.Size = new Size(440, 23);
            txtName.TabIndex = 0;
            txtName.Text = "Überschrift";
            // 
            // panel2
            // 
            panel2.BackColor = SystemColors.Control;
            panel2.Controls.Add(cmdCancel);
            panel2.Controls.Add(cmdBack);
            panel2.Controls.Add(cmdNext);
            panel2.Controls.Add(cmdFinish);
            panel2.Dock = DockStyle.Bottom;
            panel2.Location = new Point(0, 328);
            panel2.Name = "panel2";
            panel2.Size = new Size(502, 40);
            panel2.TabIndex = 1;
            // 
            // cmdCancel
            // 
            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.Location = new Point(168, 8);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Size = new Size(75, 23);
            cmdCancel.TabIndex = 3;
            cmdCancel.Text = "Abbrechen";
            cmdCancel.Click += new EventHandler(OnCancelClick);
            // 
            // cmdBack
            // 
            cmdBack.Location = new Point(248, 8);
            cmdBack.Name = "cmdBack";
            cmdBack.Size = new Size(75, 23);
            cmdBack.TabIndex = 2;
            cmdBack.Text = "< Zurück";
            cmdBack.Click += new EventHandler(OnBackClick);
            // 
            // cmdNext
            // 
            cmdNext.Location = new Point(320, 8);
            cmdNext.Name = "cmdNext";
            cmdNext.Size = new Size(75, 23);
            cmdNext.TabIndex = 1;
            cmdNext.Text = "Weiter >";
            cmdNext.Click += new EventHandler(OnNextClick);
            // 
            // cmdFinish
            // 
            cmdFinish.Location = new Point(400, 8);
            cmdFinish.Name = "cmdFinish";
            cmdFinish.Size = new Size(96, 23);
            cmdFinish.TabIndex = 0;
            cmdFinish.Text = "Fertigstellen";
            cmdFinish.Click += new EventHandler(OnFinishClick);
            // 
            // AssistentDialog
            // 
            AcceptButton = cmdNext;
            AutoScaleBaseSize = new Size(5, 13);
            BackColor = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(231)))));
            CancelButton = cmdCancel;
            ClientSize = new Size(502, 368);
            Controls.Add(panel2);
            Controls.Add(panel1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MaximumSize = new Size(508, 396);
            MinimumSize = new Size(508, 396);
            Name = "AssistentDialog";
            Text = "AssistentDialog";
            Load += new EventHandler(AssistentDialog_Load);
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
