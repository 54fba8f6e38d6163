/*
 * Shows a monthly time-account summary: working time, overtime balance and unplanned leave days.
 * Once the window handle exists, RefreshContent asks the summary service asynchronously for time
 * accounts. The callback finishes the call through SecuredWebCall and checks the outcome with
 * EvaluateFault. It then marshals the field updates onto the UI thread with Invoke. EvaluateFault
 * is handed a command that reruns RefreshContent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ninject;
using PrilaVia.Utils;
using TellaLin.Business.Client;
using TellaLin.CommonDialogs.Core;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.SummaryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.SummaryService;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Core;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.MVVM.Commands;
using TellaLin.UIDataModel.Settings;
using TellaLin.TelviLia.Controls.Core;

namespace TellaLin.TelviLia.Controls
{
	public class SummaryControl : TellaLinControl
	{
		private enum Resources
		{
			OvertimeUntilToday,
			MissingHoursUntilToday
		}

		private IContainer components;
		private GroupBox grpCurrent;
		private Panel panel1;
		private TableLayoutPanel tableLayoutPanel1;
		private TextValuePair unplannedHolidayInYear;
		private TextValuePair worktimeUntilToday;
		private TextValuePair overtimeUntilToday;

		public SummaryControl()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Loading starts here and not in the constructor because RefreshContent returns early
		/// until a handle exists.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			this.RefreshContent();
		}

		public void RefreshContent()
		{
			// Without a handle, base.Invoke in the callback could not marshal to the UI thread;
			// design mode skips service calls inside the designer.
			if (!base.IsHandleCreated || base.DesignMode)
			{
				return;
			}
			UserSearchDto userSearch = new UserSearchDto
			{
				UserFiltering = UserFiltering.NoFiltering
			};
			SummaryServiceDelegate summaryService = PrilaVia.Utils.IoC.IoC.Kernel.Get<SummaryServiceDelegate>();
			TpAuthentication authentication = TpClientServiceLocator.Authentication;
			summaryService.Invoke(delegate(ISummaryService service)
			{
				// The cutoff date sent is yesterday, so on the 15th of a month the 14th is passed.
				service.BeginLoadTimeAccounts(authentication, userSearch, new DateTime?(TimeHelper.Today.AddDays(-1.0)), delegate(IAsyncResult async)
				{
					List<TimeAccountDto> timeAccounts = null;
					TpFault fault = null;
					Action action = delegate()
					{
						timeAccounts = service.EndLoadTimeAccounts(out fault, async);
					};
					bool callSuccessful = this.SecuredWebCall(async, action);
					IRegTpClientSettings clientSettings = ClientFactory.TelviLiaProvider.LoadRegTpClientSettings();
					// Fields are updated only when EvaluateFault returns true; otherwise they keep
					// their previous text.
					if (this.EvaluateFault(callSuccessful, fault, new DynamicCommand(new Action<object>(this.RefreshContent)), authentication))
					{
						base.Invoke(new Action(delegate()
						{
							// Only the first account in the returned list is displayed.
							TimeAccountDto timeView = timeAccounts[0];
							this.worktimeUntilToday.Value = TimeEntryHelper.ToString(timeView.WorktimeInMonth, clientSettings.ViewingSystem, string.Empty, true);
							// The row is hidden when no overtime value arrives or the product line
							// is TpFlexible; a NaN value leaves it visible with its old text and
							// label.
							this.overtimeUntilToday.Visible = (timeView.TotalOvertimeUntilToday.HasValue && clientSettings.ProductLine != ProductLine.TpFlexible);
							if (timeView.TotalOvertimeUntilToday.HasValue && !double.IsNaN(timeView.TotalOvertimeUntilToday.Value))
							{
								this.overtimeUntilToday.Value = TimeEntryHelper.ToString(timeView.TotalOvertimeUntilToday.Value, clientSettings.ViewingSystem, string.Empty, true);
								// The sign picks the label, so -2.5 appears under the
								// missing-hours text and 0 or more under the overtime text.
								this.overtimeUntilToday.Label = (timeView.TotalOvertimeUntilToday.Value >= 0.0 ? base.Reader.GetRegisteredString(this, Resources.OvertimeUntilToday) : base.Reader.GetRegisteredString(this, Resources.MissingHoursUntilToday));
							}
							this.unplannedHolidayInYear.Visible = (timeView.UnplannedLeaveDaysInYear.HasValue && clientSettings.ProductLine != ProductLine.TpFlexible);
							if (timeView.UnplannedLeaveDaysInYear.HasValue)
							{
								this.unplannedHolidayInYear.Value = timeView.UnplannedLeaveDaysInYear.Value.ToString("f");
							}
						}));
					}
				}, null);
			}, default(ClientSetting), false);
		}

		/// <summary>
		/// Matches Action&lt;object&gt; so the retry command can call the parameterless refresh.
		/// </summary>
		private void RefreshContent(object obj)
		{
			this.RefreshContent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.grpCurrent = new GroupBox();
			this.panel1 = new Panel();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.unplannedHolidayInYear = new TextValuePair();
			this.worktimeUntilToday = new TextValuePair();
			this.overtimeUntilToday = new TextValuePair();
			this.grpCurrent.SuspendLayout();
			this.panel1.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			base.SuspendLayout();
			// grpCurrent
			this.grpCurrent.Controls.Add(this.panel1);
			this.grpCurrent.Dock = DockStyle.Fill;
			this.grpCurrent.Location = new Point(0, 0);
			this.grpCurrent.Margin = new Padding(4, 5, 4, 5);
			this.grpCurrent.Name = "grpCurrent";
			this.grpCurrent.Padding = new Padding(9, 9, 9, 18);
			this.grpCurrent.Size = new Size(465, 235);
			this.grpCurrent.TabIndex = 0;
			this.grpCurrent.TabStop = false;
			this.grpCurrent.Text = "Current Month";
			// panel1
			this.panel1.BackColor = SystemColors.Info;
			this.panel1.BorderStyle = BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.tableLayoutPanel1);
			this.panel1.Dock = DockStyle.Fill;
			this.panel1.ForeColor = SystemColors.ControlText;
			this.panel1.Location = new Point(9, 28);
			this.panel1.Margin = new Padding(4, 5, 4, 5);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(447, 189);
			this.panel1.TabIndex = 0;
			// tableLayoutPanel1
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30f));
			this.tableLayoutPanel1.Controls.Add(this.unplannedHolidayInYear, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.worktimeUntilToday, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.overtimeUntilToday, 0, 1);
			this.tableLayoutPanel1.Dock = DockStyle.Fill;
			this.tableLayoutPanel1.Location = new Point(0, 0);
			this.tableLayoutPanel1.Margin = new Padding(4, 5, 4, 5);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 4;
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			this.tableLayoutPanel1.Size = new Size(445, 187);
			this.tableLayoutPanel1.TabIndex = 1;
			// unplannedHolidayInYear
			this.unplannedHolidayInYear.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.unplannedHolidayInYear.Label = "Unplanned holiday in the current year";
			this.unplannedHolidayInYear.LabelWidth = new float?(170f);
			this.unplannedHolidayInYear.LocalizationSource = null;
			this.unplannedHolidayInYear.Location = new Point(8, 124);
			this.unplannedHolidayInYear.Margin = new Padding(8);
			this.unplannedHolidayInYear.Name = "unplannedHolidayInYear";
			this.unplannedHolidayInYear.ReadOnly = true;
			this.unplannedHolidayInYear.Size = new Size(429, 42);
			this.unplannedHolidayInYear.TabIndex = 9;
			this.unplannedHolidayInYear.Unit = "Tage";
			this.unplannedHolidayInYear.Value = "";
			this.unplannedHolidayInYear.Visible = false;
			// worktimeUntilToday
			this.worktimeUntilToday.Anchor = AnchorStyles.Left;
			this.worktimeUntilToday.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.worktimeUntilToday.Label = "Working time in month until today";
			this.worktimeUntilToday.LabelWidth = new float?(170f);
			this.worktimeUntilToday.LocalizationSource = null;
			this.worktimeUntilToday.Location = new Point(8, 8);
			this.worktimeUntilToday.Margin = new Padding(8);
			this.worktimeUntilToday.Name = "worktimeUntilToday";
			this.worktimeUntilToday.ReadOnly = true;
			this.worktimeUntilToday.Size = new Size(429, 42);
			this.worktimeUntilToday.TabIndex = 7;
			this.worktimeUntilToday.Unit = "h";
			this.worktimeUntilToday.Value = "";
			// overtimeUntilToday
			this.overtimeUntilToday.Anchor = AnchorStyles.Left;
			this.overtimeUntilToday.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.overtimeUntilToday.Label = "Overtime until the current date";
			this.overtimeUntilToday.LabelWidth = new float?(170f);
			this.overtimeUntilToday.LocalizationSource = null;
			this.overtimeUntilToday.Location = new Point(8, 66);
			this.overtimeUntilToday.Margin = new Padding(8);
			this.overtimeUntilToday.Name = "overtimeUntilToday";
			this.overtimeUntilToday.ReadOnly = true;
			this.overtimeUntilToday.Size = new Size(429, 42);
			this.overtimeUntilToday.TabIndex = 8;
			this.overtimeUntilToday.Unit = "h";
			this.overtimeUntilToday.Value = "";
			this.overtimeUntilToday.Visible = false;
			// SummaryControl
			base.AutoScaleDimensions = new SizeF(9f, 20f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.grpCurrent);
			base.Margin = new Padding(6, 8, 6, 8);
			base.Name = "SummaryControl";
			base.Size = new Size(465, 235);
			this.grpCurrent.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
