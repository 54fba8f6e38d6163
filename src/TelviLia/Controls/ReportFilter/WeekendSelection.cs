/*
 * Shows five checkboxes that mirror five show-flags of a time-entry search filter. Initialize must
 * store the filter first, because BindData and TakeData both read it. BindData copies the flags
 * into the boxes, and TakeData writes the boxes back into that filter.
 */
using System.Windows.Forms;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Locale;

namespace TellaLin.TelviLia.Controls.ReportFilter
{
	public class WeekendSelection : LocalizedControl
	{
		private TimeEntrySearchDto filterFilter;

		public WeekendSelection()
		{
			InitializeComponent();
		}

		public void Initialize(TimeEntrySearchDto timeEntryFilter)
		{
			filterFilter = timeEntryFilter;
		}

		public void BindData()
		{
			// Each checkbox maps to exactly one flag. TakeData writes the same five pairs in a
			// different order, so a new flag needs a line in both methods.
			chkHolidays.Checked = filterFilter.ShowPublicHolidays;
			chkWeekends.Checked = filterFilter.ShowWeekends;
			chkBreaks.Checked = filterFilter.ShowBreaks;
			chkMissingdays.Checked = filterFilter.ShowMissingdays;
			chkWeekdays.Checked = filterFilter.ShowWeekdays;
		}

		public void TakeData()
		{
			filterFilter.ShowPublicHolidays = chkHolidays.Checked;
			filterFilter.ShowWeekends = chkWeekends.Checked;
			filterFilter.ShowBreaks = chkBreaks.Checked;
			filterFilter.ShowWeekdays = chkWeekdays.Checked;
			filterFilter.ShowMissingdays = chkMissingdays.Checked;
		}

		#region Component Designer generated code 
		
		private void InitializeComponent()
		{
			this.groupWeekend = new System.Windows.Forms.GroupBox();
			this.chkWeekends = new System.Windows.Forms.CheckBox();
			this.chkBreaks = new System.Windows.Forms.CheckBox();
			this.chkHolidays = new System.Windows.Forms.CheckBox();
			this.chkMissingdays = new System.Windows.Forms.CheckBox();
			this.chkWeekdays = new System.Windows.Forms.CheckBox();
			this.groupWeekend.SuspendLayout();
			this.SuspendLayout();
			//
			// groupWeekend
			//
			this.groupWeekend.Controls.Add(this.chkWeekdays);
			this.groupWeekend.Controls.Add(this.chkMissingdays);
			this.groupWeekend.Controls.Add(this.chkWeekends);
			this.groupWeekend.Controls.Add(this.chkBreaks);
			this.groupWeekend.Controls.Add(this.chkHolidays);
			this.groupWeekend.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupWeekend.Location = new System.Drawing.Point(0, 0);
			this.groupWeekend.Name = "groupWeekend";
			this.groupWeekend.Size = new System.Drawing.Size(214, 146);
			this.groupWeekend.TabIndex = 3;
			this.groupWeekend.TabStop = false;
			this.groupWeekend.Text = "Weekend Selection";
			//
			// chkWeekends
			//
			this.chkWeekends.AutoSize = true;
			this.chkWeekends.Location = new System.Drawing.Point(16, 116);
			this.chkWeekends.Name = "chkWeekends";
			this.chkWeekends.Size = new System.Drawing.Size(108, 17);
			this.chkWeekends.TabIndex = 1;
			this.chkWeekends.Text = "Show &Weekends";
			this.chkWeekends.UseVisualStyleBackColor = true;
			//
			// chkBreaks
			//
			this.chkBreaks.AutoSize = true;
			this.chkBreaks.Location = new System.Drawing.Point(16, 70);
			this.chkBreaks.Name = "chkBreaks";
			this.chkBreaks.Size = new System.Drawing.Size(89, 17);
			this.chkBreaks.TabIndex = 1;
			this.chkBreaks.Text = "Show &Breaks";
			this.chkBreaks.UseVisualStyleBackColor = true;
			//
			// chkHolidays
			//
			this.chkHolidays.AutoSize = true;
			this.chkHolidays.Location = new System.Drawing.Point(16, 93);
			this.chkHolidays.Name = "chkHolidays";
			this.chkHolidays.Size = new System.Drawing.Size(96, 17);
			this.chkHolidays.TabIndex = 1;
			this.chkHolidays.Text = "Show &Holidays";
			this.chkHolidays.UseVisualStyleBackColor = true;
			//
			// chkMissingdays
			//
			this.chkMissingdays.AutoSize = true;
			this.chkMissingdays.Location = new System.Drawing.Point(16, 47);
			this.chkMissingdays.Name = "chkMissingdays";
			this.chkMissingdays.Size = new System.Drawing.Size(113, 17);
			this.chkMissingdays.TabIndex = 2;
			this.chkMissingdays.Text = "Show &Missingdays";
			this.chkMissingdays.UseVisualStyleBackColor = true;
			//
			// chkWeekdays
			//
			this.chkWeekdays.AutoSize = true;
			this.chkWeekdays.Location = new System.Drawing.Point(16, 24);
			this.chkWeekdays.Name = "chkWeekdays";
			this.chkWeekdays.Size = new System.Drawing.Size(107, 17);
			this.chkWeekdays.TabIndex = 3;
			this.chkWeekdays.Text = "Show &Weekdays";
			this.chkWeekdays.UseVisualStyleBackColor = true;
			//
			// WeekendSelection
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupWeekend);
			this.Name = "WeekendSelection";
			this.Size = new System.Drawing.Size(214, 146);
			this.groupWeekend.ResumeLayout(false);
			this.groupWeekend.PerformLayout();
			this.ResumeLayout(false);
		}
		
		#endregion
		#region Components / Disposal

		private System.ComponentModel.IContainer components = null;
		protected override void Dispose(bool disposing)
		{
			// InitializeComponent never assigns components, so it stays null and only the base
			// disposal runs.
			if (disposing && components != null) 
				components.Dispose();
			base.Dispose(disposing);
		}

		#endregion

		
		private System.Windows.Forms.GroupBox groupWeekend;
		private System.Windows.Forms.CheckBox chkHolidays;
		private System.Windows.Forms.CheckBox chkWeekends;
		private System.Windows.Forms.CheckBox chkBreaks;
		private System.Windows.Forms.CheckBox chkWeekdays;
		private System.Windows.Forms.CheckBox chkMissingdays;
	}
}
