/*
 * Keeps a time-entry search filter and four three-state checkboxes in step, in both directions.
 * Initialize stores the caller's TimeEntrySearchDto, BindData pushes its payment and marker values
 * onto the checkboxes, and TakeData writes the checkbox states back into that same object. Each
 * checkbox maps its indeterminate state to "no restriction", checked to the positive value and
 * unchecked to the negative one. Initialize has to run before either of the other two methods,
 * because both read the stored filter.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Enums.TimeEntries;
using TellaLin.Locale;

namespace TellaLin.TelviLia.Controls.ReportFilter
{
    public class PaymentSelection : LocalizedControl
    {
        /// <summary>
        /// The filter object is kept by reference, not copied, so TakeData changes the object the
        /// caller passed to Initialize.
        /// </summary>
        private TimeEntrySearchDto filterFilter;
        private IContainer components;
        private GroupBox groupPayment;
        private CheckBox chkOnsite;
        private CheckBox chkImportant;
        private CheckBox chkPaid;
        private CheckBox chkNotInvoiced;

        public PaymentSelection()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only stores the reference; the checkboxes are not updated until BindData is called.
        /// </summary>
        public void Initialize(TimeEntrySearchDto timeEntryFilter)
        {
            filterFilter = timeEntryFilter;
        }

        /// <summary>
        /// For example, if chkPaid is checked, Payment becomes Paid; if chkImportant is
        /// indeterminate, IsImportant becomes null, so the search is not restricted on that marker.
        /// Each group of three ifs matches exactly one CheckState, so every field is overwritten on
        /// each call.
        /// </summary>
        public void TakeData()
        {
            if (chkPaid.CheckState == CheckState.Indeterminate) filterFilter.Payment = TimeEntrySearchPayment.Both;
            if (chkPaid.CheckState == CheckState.Checked)
                filterFilter.Payment = TimeEntrySearchPayment.Paid;
            if (chkPaid.CheckState == CheckState.Unchecked)
                filterFilter.Payment = TimeEntrySearchPayment.NotPaid;

            if (chkImportant.CheckState == CheckState.Indeterminate) filterFilter.IsImportant = null;
            if (chkImportant.CheckState == CheckState.Checked)
                filterFilter.IsImportant = true;
            if (chkImportant.CheckState == CheckState.Unchecked)
                filterFilter.IsImportant = false;

            if (chkOnsite.CheckState == CheckState.Indeterminate) filterFilter.IsOnSite = null;
            if (chkOnsite.CheckState == CheckState.Checked)
                filterFilter.IsOnSite = true;
            if (chkOnsite.CheckState == CheckState.Unchecked)
                filterFilter.IsOnSite = false;

            if (chkNotInvoiced.CheckState == CheckState.Indeterminate) 
                filterFilter.IsNotInvoiced = null;
            if (chkNotInvoiced.CheckState == CheckState.Checked)
                filterFilter.IsNotInvoiced = true;
            if (chkNotInvoiced.CheckState == CheckState.Unchecked)
                filterFilter.IsNotInvoiced = false;
        }

        /// <summary>
        /// Reverses TakeData, so a value written by TakeData binds back to the same CheckState.
        /// </summary>
        public void BindData()
        {
            switch (filterFilter.Payment)
            {
                case TimeEntrySearchPayment.Both:
                    chkPaid.CheckState = CheckState.Indeterminate;
                    break;
                case TimeEntrySearchPayment.Paid:
                    chkPaid.CheckState = CheckState.Checked;
                    break;
                case TimeEntrySearchPayment.NotPaid:
                    chkPaid.CheckState = CheckState.Unchecked;
                    break;
                // An unknown Payment value throws here before the other three checkboxes are
                // touched, so they keep their previous states.
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // On a bool?, == null, == true and == false each match only one case, so exactly one
            // branch sets the checkbox.
            if (filterFilter.IsImportant == null) chkImportant.CheckState = CheckState.Indeterminate;
            if (filterFilter.IsImportant == true) chkImportant.CheckState = CheckState.Checked;
            if (filterFilter.IsImportant == false) chkImportant.CheckState = CheckState.Unchecked;

            if (filterFilter.IsOnSite == null) chkOnsite.CheckState = CheckState.Indeterminate;
            if (filterFilter.IsOnSite == true) chkOnsite.CheckState = CheckState.Checked;
            if (filterFilter.IsOnSite == false) chkOnsite.CheckState = CheckState.Unchecked;

            if (filterFilter.IsNotInvoiced == null) chkNotInvoiced.CheckState = CheckState.Indeterminate;
            if (filterFilter.IsNotInvoiced == true) chkNotInvoiced.CheckState = CheckState.Checked;
            if (filterFilter.IsNotInvoiced == false) chkNotInvoiced.CheckState = CheckState.Unchecked;
        }

        #region Component Designer generated code

        /// <summary>
        /// The components container is disposed only on an explicit Dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupPayment = new System.Windows.Forms.GroupBox();
            this.chkOnsite = new System.Windows.Forms.CheckBox();
            this.chkImportant = new System.Windows.Forms.CheckBox();
            this.chkPaid = new System.Windows.Forms.CheckBox();
            this.chkNotInvoiced = new System.Windows.Forms.CheckBox();
            this.groupPayment.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupPayment
            // 
            this.groupPayment.Controls.Add(this.chkNotInvoiced);
            this.groupPayment.Controls.Add(this.chkOnsite);
            this.groupPayment.Controls.Add(this.chkImportant);
            this.groupPayment.Controls.Add(this.chkPaid);
            this.groupPayment.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupPayment.Location = new System.Drawing.Point(0, 0);
            this.groupPayment.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupPayment.Name = "groupPayment";
            this.groupPayment.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupPayment.Size = new System.Drawing.Size(353, 150);
            this.groupPayment.TabIndex = 2;
            this.groupPayment.TabStop = false;
            this.groupPayment.Text = "Marker Selection";
            // 
            // chkOnsite
            // 
            this.chkOnsite.AutoSize = true;
            this.chkOnsite.Location = new System.Drawing.Point(25, 91);
            this.chkOnsite.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkOnsite.Name = "chkOnsite";
            this.chkOnsite.Size = new System.Drawing.Size(153, 21);
            this.chkOnsite.TabIndex = 3;
            this.chkOnsite.Text = "Show onsite entries";
            this.chkOnsite.ThreeState = true;
            this.chkOnsite.UseVisualStyleBackColor = true;
            // 
            // chkImportant
            // 
            this.chkImportant.AutoSize = true;
            this.chkImportant.Location = new System.Drawing.Point(25, 63);
            this.chkImportant.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkImportant.Name = "chkImportant";
            this.chkImportant.Size = new System.Drawing.Size(174, 21);
            this.chkImportant.TabIndex = 2;
            this.chkImportant.Text = "Show important entries";
            this.chkImportant.ThreeState = true;
            this.chkImportant.UseVisualStyleBackColor = true;
            // 
            // chkPaid
            // 
            this.chkPaid.AutoSize = true;
            this.chkPaid.Location = new System.Drawing.Point(25, 34);
            this.chkPaid.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkPaid.Name = "chkPaid";
            this.chkPaid.Size = new System.Drawing.Size(142, 21);
            this.chkPaid.TabIndex = 1;
            this.chkPaid.Text = "Show paid entries";
            this.chkPaid.ThreeState = true;
            this.chkPaid.UseVisualStyleBackColor = true;
            // 
            // chkNotInvoiced
            // 
            this.chkNotInvoiced.AutoSize = true;
            this.chkNotInvoiced.Location = new System.Drawing.Point(25, 120);
            this.chkNotInvoiced.Margin = new System.Windows.Forms.Padding(4);
            this.chkNotInvoiced.Name = "chkNotInvoiced";
            this.chkNotInvoiced.Size = new System.Drawing.Size(191, 21);
            this.chkNotInvoiced.TabIndex = 3;
            this.chkNotInvoiced.Text = "Show not invoiced entries";
            this.chkNotInvoiced.ThreeState = true;
            this.chkNotInvoiced.UseVisualStyleBackColor = true;
            // 
            // PaymentSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupPayment);
            this.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.Name = "PaymentSelection";
            this.Size = new System.Drawing.Size(353, 150);
            this.groupPayment.ResumeLayout(false);
            this.groupPayment.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
