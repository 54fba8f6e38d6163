namespace TellaLin.TelviLia.Controls.Analysis
{
    partial class AnalyseFrame
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox analyseOverview;
        private System.Windows.Forms.FlowLayoutPanel flowLayout;
        private System.Windows.Forms.TabControl tabbedAnalyse;
        private System.Windows.Forms.TabPage pageWorktime;
        private System.Windows.Forms.BindingSource summaryBinding;
        private TellaLin.CommonDialogs.Core.TextValuePair worktimeAt;
        private TellaLin.CommonDialogs.Core.TextValuePair worktimeIn;
        private TellaLin.CommonDialogs.Core.TextValuePair estimatedWorktimeIn;
        private TellaLin.CommonDialogs.Core.TextValuePair estimatedWorktimeAt;
        private CtrlState.ControlStateExtender controlState;
        private System.Windows.Forms.TabPage pageOvertime;
        private System.Windows.Forms.TabPage pageLeave;
        private TellaLin.CommonDialogs.Core.TextValuePair annualHolidaysAsDays;
        private TellaLin.CommonDialogs.Core.TextValuePair remainingHolidaysAsDays;
        private System.Windows.Forms.Button ExtendYearlySummary;
        private TellaLin.CommonDialogs.Core.TextValuePair holidaysInAsDays;
        private System.Windows.Forms.TabPage pageSickness;
        private TellaLin.CommonDialogs.Core.TextValuePair sicknessIn;
        private System.Windows.Forms.TabPage pageRules;
        private System.Windows.Forms.Label lblCalcHolidays;
        private System.Windows.Forms.Button ApplyRules;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtWeeklyWorkdays;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtWeeklyWorktime;
        private TellaLin.CommonDialogs.Core.BoundLabel lblWeeklyWorkTime;
        private TellaLin.CommonDialogs.Common.Controls.HolidaySelectionControl holidaySelection;
        private System.Windows.Forms.TabPage pageLeaveSelfEmployed;
        private System.Windows.Forms.Button ExtendMonthlySummary;
        private TellaLin.CommonDialogs.Core.TextValuePair minusTimeUntilEnd;
        private TellaLin.CommonDialogs.Core.TextValuePair overtimeUntilEnd;
        private TellaLin.CommonDialogs.Core.TextValuePair overtimeUntilEndOriginal;
        private TellaLin.CommonDialogs.Core.TextValuePair minusTimeUntilEndOriginal;
        private TellaLin.CommonDialogs.Core.TextValuePair minusTimeAtStart;
        private TellaLin.CommonDialogs.Core.TextValuePair overtimeAtStart;
        private TellaLin.CommonDialogs.Core.TextValuePair overtimeIn;
        private TellaLin.CommonDialogs.Core.TextValuePair minusTimeIn;
        private TellaLin.CommonDialogs.Core.TextValuePair overtimeUntilEndUnchanged;
        private TellaLin.CommonDialogs.Core.TextValuePair minusTimeUntilEndUnchanged;
        private System.Windows.Forms.BindingSource yearlySummaryBinding;
        private TellaLin.CommonDialogs.Core.BoundLabel lblYearRange;
        private TellaLin.CommonDialogs.Core.TextValuePair holidaysInMonthDays;
        private TellaLin.CommonDialogs.Core.TextValuePair sicknessInYear;
        private TellaLin.CommonDialogs.Core.TextValuePair holidaysInYearHours;
        private System.Windows.Forms.Label lblWorkingContract;
        private System.Windows.Forms.ComboBox cboWorkingContract;
        private System.Windows.Forms.TabPage pagePayment;
        private System.Windows.Forms.Label lblWagePayment;
        private System.Windows.Forms.ComboBox cboWagePayment;
        private TellaLin.CommonDialogs.Core.TextValuePair paidHoursQuota;
        private System.Windows.Forms.Button btnApplyPayment;
        private TellaLin.CommonDialogs.Core.TextValuePair holidaysInYearDays;
        private TellaLin.CommonDialogs.Core.TextValuePair holidaysInMonthHours;
        private TellaLin.CommonDialogs.Core.TextValuePair annualHolidays;
        private TellaLin.CommonDialogs.Core.TextValuePair holidaysIn;
        private TellaLin.CommonDialogs.Core.TextValuePair remainingHolidays;
        private TellaLin.CommonDialogs.Core.TextValuePair sicknessNotPaidInYear;
        private TellaLin.CommonDialogs.Core.TextValuePair sicknessNotPaidIn;
        private TellaLin.CommonDialogs.Core.TextValuePair lowerOvertimeLimit;
        private TellaLin.CommonDialogs.Core.TextValuePair realPaidHours;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.analyseOverview = new System.Windows.Forms.GroupBox();
            this.flowLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.tabbedAnalyse = new System.Windows.Forms.TabControl();
            this.pageWorktime = new System.Windows.Forms.TabPage();
            this.estimatedWorktimeIn = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.estimatedWorktimeAt = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.worktimeIn = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.worktimeAt = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.pageOvertime = new System.Windows.Forms.TabPage();
            this.overtimeUntilEndUnchanged = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.summaryBinding = new System.Windows.Forms.BindingSource(this.components);
            this.minusTimeUntilEndUnchanged = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.minusTimeUntilEnd = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.overtimeUntilEnd = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.overtimeUntilEndOriginal = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.minusTimeUntilEndOriginal = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.minusTimeAtStart = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.overtimeAtStart = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.overtimeIn = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.minusTimeIn = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.ExtendMonthlySummary = new System.Windows.Forms.Button();
            this.pageLeaveSelfEmployed = new System.Windows.Forms.TabPage();
            this.holidaysInMonthHours = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.holidaysInYearDays = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.yearlySummaryBinding = new System.Windows.Forms.BindingSource(this.components);
            this.holidaysInYearHours = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.holidaysInMonthDays = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.pageLeave = new System.Windows.Forms.TabPage();
            this.annualHolidays = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.holidaysIn = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.remainingHolidays = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.lblYearRange = new TellaLin.CommonDialogs.Core.BoundLabel();
            this.ExtendYearlySummary = new System.Windows.Forms.Button();
            this.holidaysInAsDays = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.remainingHolidaysAsDays = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.annualHolidaysAsDays = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.pageSickness = new System.Windows.Forms.TabPage();
            this.sicknessNotPaidInYear = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.sicknessNotPaidIn = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.sicknessInYear = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.sicknessIn = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.pagePayment = new System.Windows.Forms.TabPage();
            this.realPaidHours = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.btnApplyPayment = new System.Windows.Forms.Button();
            this.lowerOvertimeLimit = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.paidHoursQuota = new TellaLin.CommonDialogs.Core.TextValuePair();
            this.cboWagePayment = new System.Windows.Forms.ComboBox();
            this.lblWagePayment = new System.Windows.Forms.Label();
            this.pageRules = new System.Windows.Forms.TabPage();
            this.cboWorkingContract = new System.Windows.Forms.ComboBox();
            this.lblWorkingContract = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtWeeklyWorkdays = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtWeeklyWorktime = new System.Windows.Forms.TextBox();
            this.lblWeeklyWorkTime = new TellaLin.CommonDialogs.Core.BoundLabel();
            this.ApplyRules = new System.Windows.Forms.Button();
            this.lblCalcHolidays = new System.Windows.Forms.Label();
            this.holidaySelection = new TellaLin.CommonDialogs.Common.Controls.HolidaySelectionControl();
            this.controlState = new CtrlState.ControlStateExtender();
            this.analyseOverview.SuspendLayout();
            this.flowLayout.SuspendLayout();
            this.tabbedAnalyse.SuspendLayout();
            this.pageWorktime.SuspendLayout();
            this.pageOvertime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.summaryBinding)).BeginInit();
            this.pageLeaveSelfEmployed.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.yearlySummaryBinding)).BeginInit();
            this.pageLeave.SuspendLayout();
            this.pageSickness.SuspendLayout();
            this.pagePayment.SuspendLayout();
            this.pageRules.SuspendLayout();
            this.SuspendLayout();
            // 
            // analyseOverview
            // 
            this.controlState.SetControlKey(this.analyseOverview, "analyseOverview");
            this.analyseOverview.Controls.Add(this.flowLayout);
            this.analyseOverview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.analyseOverview.Location = new System.Drawing.Point(0, 0);
            this.analyseOverview.Margin = new System.Windows.Forms.Padding(4);
            this.analyseOverview.Name = "analyseOverview";
            this.analyseOverview.Padding = new System.Windows.Forms.Padding(4);
            this.analyseOverview.Size = new System.Drawing.Size(592, 188);
            this.analyseOverview.TabIndex = 0;
            this.analyseOverview.TabStop = false;
            this.analyseOverview.Text = "Analyse";
            // 
            // flowLayout
            // 
            this.controlState.SetControlKey(this.flowLayout, "flowLayout");
            this.flowLayout.Controls.Add(this.tabbedAnalyse);
            this.flowLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayout.Location = new System.Drawing.Point(4, 19);
            this.flowLayout.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayout.Name = "flowLayout";
            this.flowLayout.Size = new System.Drawing.Size(584, 165);
            this.flowLayout.TabIndex = 0;
            // 
            // tabbedAnalyse
            // 
            this.controlState.SetControlKey(this.tabbedAnalyse, "tabbedAnalyse");
            this.tabbedAnalyse.Controls.Add(this.pageWorktime);
            this.tabbedAnalyse.Controls.Add(this.pageOvertime);
            this.tabbedAnalyse.Controls.Add(this.pageLeaveSelfEmployed);
            this.tabbedAnalyse.Controls.Add(this.pageLeave);
            this.tabbedAnalyse.Controls.Add(this.pageSickness);
            this.tabbedAnalyse.Controls.Add(this.pagePayment);
            this.tabbedAnalyse.Controls.Add(this.pageRules);
            this.tabbedAnalyse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabbedAnalyse.ItemSize = new System.Drawing.Size(58, 18);
            this.tabbedAnalyse.Location = new System.Drawing.Point(4, 4);
            this.tabbedAnalyse.Margin = new System.Windows.Forms.Padding(4);
            this.tabbedAnalyse.Name = "tabbedAnalyse";
            this.tabbedAnalyse.SelectedIndex = 0;
            this.tabbedAnalyse.Size = new System.Drawing.Size(573, 161);
            this.tabbedAnalyse.TabIndex = 0;
            // 
            // pageWorktime
            // 
            this.controlState.SetControlKey(this.pageWorktime, "pageWorktime");
            this.pageWorktime.Controls.Add(this.estimatedWorktimeIn);
            this.pageWorktime.Controls.Add(this.estimatedWorktimeAt);
            this.pageWorktime.Controls.Add(this.worktimeIn);
            this.pageWorktime.Controls.Add(this.worktimeAt);
            this.pageWorktime.Location = new System.Drawing.Point(4, 22);
            this.pageWorktime.Margin = new System.Windows.Forms.Padding(4);
            this.pageWorktime.Name = "pageWorktime";
            this.pageWorktime.Padding = new System.Windows.Forms.Padding(4);
            this.pageWorktime.Size = new System.Drawing.Size(565, 135);
            this.pageWorktime.TabIndex = 0;
            this.pageWorktime.Text = "Worktime";
            this.pageWorktime.UseVisualStyleBackColor = true;
            // 
            // estimatedWorktimeIn
            // 
            this.controlState.SetControlKey(this.estimatedWorktimeIn, "estimatedWorktimeIn");
            this.estimatedWorktimeIn.Hours = 0D;
            this.estimatedWorktimeIn.Label = "Estimated worktime in {0}";
            this.estimatedWorktimeIn.LabelWidth = null;
            this.estimatedWorktimeIn.LocalizationSource = null;
            this.estimatedWorktimeIn.Location = new System.Drawing.Point(0, 94);
            this.estimatedWorktimeIn.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.estimatedWorktimeIn.Name = "estimatedWorktimeIn";
            this.estimatedWorktimeIn.ReadOnly = true;
            this.estimatedWorktimeIn.Size = new System.Drawing.Size(441, 28);
            this.estimatedWorktimeIn.TabIndex = 4;
            this.estimatedWorktimeIn.Unit = "h";
            this.estimatedWorktimeIn.Value = "";
            // 
            // estimatedWorktimeAt
            // 
            this.controlState.SetControlKey(this.estimatedWorktimeAt, "estimatedWorktimeAt");
            this.estimatedWorktimeAt.Hours = 0D;
            this.estimatedWorktimeAt.Label = "Estimated worktime at {0}";
            this.estimatedWorktimeAt.LabelWidth = null;
            this.estimatedWorktimeAt.LocalizationSource = null;
            this.estimatedWorktimeAt.Location = new System.Drawing.Point(0, 64);
            this.estimatedWorktimeAt.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.estimatedWorktimeAt.Name = "estimatedWorktimeAt";
            this.estimatedWorktimeAt.ReadOnly = true;
            this.estimatedWorktimeAt.Size = new System.Drawing.Size(441, 28);
            this.estimatedWorktimeAt.TabIndex = 3;
            this.estimatedWorktimeAt.Unit = "h";
            this.estimatedWorktimeAt.Value = "";
            // 
            // worktimeIn
            // 
            this.controlState.SetControlKey(this.worktimeIn, "worktimeIn");
            this.worktimeIn.Hours = 0D;
            this.worktimeIn.Label = "Time worked in {0}";
            this.worktimeIn.LabelWidth = null;
            this.worktimeIn.LocalizationSource = null;
            this.worktimeIn.Location = new System.Drawing.Point(0, 34);
            this.worktimeIn.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.worktimeIn.Name = "worktimeIn";
            this.worktimeIn.ReadOnly = true;
            this.worktimeIn.Size = new System.Drawing.Size(441, 28);
            this.worktimeIn.TabIndex = 1;
            this.worktimeIn.Unit = "h";
            this.worktimeIn.Value = "";
            // 
            // worktimeAt
            // 
            this.controlState.SetControlKey(this.worktimeAt, "worktimeAt");
            this.worktimeAt.Hours = 0D;
            this.worktimeAt.Label = "Worktime at {0}";
            this.worktimeAt.LabelWidth = null;
            this.worktimeAt.LocalizationSource = null;
            this.worktimeAt.Location = new System.Drawing.Point(0, 5);
            this.worktimeAt.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.worktimeAt.Name = "worktimeAt";
            this.worktimeAt.ReadOnly = true;
            this.worktimeAt.Size = new System.Drawing.Size(441, 28);
            this.worktimeAt.TabIndex = 0;
            this.worktimeAt.Unit = "h";
            this.worktimeAt.Value = "";
            // 
            // pageOvertime
            // 
            this.controlState.SetControlKey(this.pageOvertime, "pageOvertime");
            this.pageOvertime.Controls.Add(this.overtimeUntilEndUnchanged);
            this.pageOvertime.Controls.Add(this.minusTimeUntilEndUnchanged);
            this.pageOvertime.Controls.Add(this.minusTimeUntilEnd);
            this.pageOvertime.Controls.Add(this.overtimeUntilEnd);
            this.pageOvertime.Controls.Add(this.overtimeUntilEndOriginal);
            this.pageOvertime.Controls.Add(this.minusTimeUntilEndOriginal);
            this.pageOvertime.Controls.Add(this.minusTimeAtStart);
            this.pageOvertime.Controls.Add(this.overtimeAtStart);
            this.pageOvertime.Controls.Add(this.overtimeIn);
            this.pageOvertime.Controls.Add(this.minusTimeIn);
            this.pageOvertime.Controls.Add(this.ExtendMonthlySummary);
            this.pageOvertime.Location = new System.Drawing.Point(4, 22);
            this.pageOvertime.Margin = new System.Windows.Forms.Padding(4);
            this.pageOvertime.Name = "pageOvertime";
            this.pageOvertime.Padding = new System.Windows.Forms.Padding(4);
            this.pageOvertime.Size = new System.Drawing.Size(565, 135);
            this.pageOvertime.TabIndex = 1;
            this.pageOvertime.Text = "OvertimeSetting";
            this.pageOvertime.UseVisualStyleBackColor = true;
            // 
            // overtimeUntilEndUnchanged
            // 
            this.controlState.SetControlKey(this.overtimeUntilEndUnchanged, "OvertimeUntilEndUnchanged");
            this.overtimeUntilEndUnchanged.DataBindings.Add(new System.Windows.Forms.Binding("Hours", this.summaryBinding, "TotalOvertime", true));
            this.overtimeUntilEndUnchanged.Hours = 0D;
            this.overtimeUntilEndUnchanged.Label = "Overtime until end of {0}";
            this.overtimeUntilEndUnchanged.LabelWidth = null;
            this.overtimeUntilEndUnchanged.LocalizationSource = null;
            this.overtimeUntilEndUnchanged.Location = new System.Drawing.Point(0, 94);
            this.overtimeUntilEndUnchanged.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.overtimeUntilEndUnchanged.Name = "overtimeUntilEndUnchanged";
            this.overtimeUntilEndUnchanged.ReadOnly = true;
            this.overtimeUntilEndUnchanged.Size = new System.Drawing.Size(441, 32);
            this.overtimeUntilEndUnchanged.TabIndex = 33;
            this.overtimeUntilEndUnchanged.TabStop = false;
            this.overtimeUntilEndUnchanged.Unit = "h";
            this.overtimeUntilEndUnchanged.Value = "";
            // 
            // summaryBinding
            // 
            this.summaryBinding.DataSource = typeof(TellaLin.Core.Services.SummaryService.Dto.MonthlySummaryDto);
            // 
            // minusTimeUntilEndUnchanged
            // 
            this.minusTimeUntilEndUnchanged.BackColor = System.Drawing.Color.Transparent;
            this.controlState.SetControlKey(this.minusTimeUntilEndUnchanged, "MinusTimeUntilEndUnchanged");
            this.minusTimeUntilEndUnchanged.DataBindings.Add(new System.Windows.Forms.Binding("Hours", this.summaryBinding, "TotalOvertime", true));
            this.minusTimeUntilEndUnchanged.Hours = 0D;
            this.minusTimeUntilEndUnchanged.Label = "Minus Time until end of {0}";
            this.minusTimeUntilEndUnchanged.LabelWidth = null;
            this.minusTimeUntilEndUnchanged.LocalizationSource = null;
            this.minusTimeUntilEndUnchanged.Location = new System.Drawing.Point(0, 94);
            this.minusTimeUntilEndUnchanged.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.minusTimeUntilEndUnchanged.Name = "minusTimeUntilEndUnchanged";
            this.minusTimeUntilEndUnchanged.ReadOnly = true;
            this.minusTimeUntilEndUnchanged.Size = new System.Drawing.Size(441, 32);
            this.minusTimeUntilEndUnchanged.TabIndex = 32;
            this.minusTimeUntilEndUnchanged.Unit = "h";
            this.minusTimeUntilEndUnchanged.Value = "";
            // 
            // minusTimeUntilEnd
            // 
            this.minusTimeUntilEnd.BackColor = System.Drawing.Color.Transparent;
            this.controlState.SetControlKey(this.minusTimeUntilEnd, "MinusTimeUntilEnd");
            this.minusTimeUntilEnd.DataBindings.Add(new System.Windows.Forms.Binding("Hours", this.summaryBinding, "TotalOvertime", true));
            this.minusTimeUntilEnd.Hours = 0D;
            this.minusTimeUntilEnd.Label = "Minus Time until end of {0}";
            this.minusTimeUntilEnd.LabelWidth = null;
            this.minusTimeUntilEnd.LocalizationSource = null;
            this.minusTimeUntilEnd.Location = new System.Drawing.Point(0, 94);
            this.minusTimeUntilEnd.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.minusTimeUntilEnd.Name = "minusTimeUntilEnd";
            this.minusTimeUntilEnd.ReadOnly = true;
            this.minusTimeUntilEnd.Size = new System.Drawing.Size(441, 32);
            this.minusTimeUntilEnd.TabIndex = 31;
            this.minusTimeUntilEnd.Unit = "h";
            this.minusTimeUntilEnd.Value = "";
            // 
            // overtimeUntilEnd
            // 
            this.controlState.SetControlKey(this.overtimeUntilEnd, "OvertimeUntilEnd");
            this.overtimeUntilEnd.DataBindings.Add(new System.Windows.Forms.Binding("Hours", this.summaryBinding, "TotalOvertime", true));
            this.overtimeUntilEnd.Hours = 0D;
            this.overtimeUntilEnd.Label = "Overtime until end of {0}";
            this.overtimeUntilEnd.LabelWidth = null;
            this.overtimeUntilEnd.LocalizationSource = null;
            this.overtimeUntilEnd.Location = new System.Drawing.Point(0, 94);
            this.overtimeUntilEnd.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.overtimeUntilEnd.Name = "overtimeUntilEnd";
            this.overtimeUntilEnd.ReadOnly = true;
            this.overtimeUntilEnd.Size = new System.Drawing.Size(441, 32);
            this.overtimeUntilEnd.TabIndex = 29;
            this.overtimeUntilEnd.TabStop = false;
            this.overtimeUntilEnd.Unit = "h";
            this.overtimeUntilEnd.Value = "";
            // 
            // overtimeUntilEndOriginal
            // 
            this.controlState.SetControlKey(this.overtimeUntilEndOriginal, "OvertimeUntilEndOriginal");
            this.overtimeUntilEndOriginal.Hours = 0D;
            this.overtimeUntilEndOriginal.Label = "Overtime until end of {0}";
            this.overtimeUntilEndOriginal.LabelWidth = null;
            this.overtimeUntilEndOriginal.LocalizationSource = null;
            this.overtimeUntilEndOriginal.Location = new System.Drawing.Point(0, 64);
            this.overtimeUntilEndOriginal.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.overtimeUntilEndOriginal.Name = "overtimeUntilEndOriginal";
            this.overtimeUntilEndOriginal.ReadOnly = true;
            this.overtimeUntilEndOriginal.Size = new System.Drawing.Size(441, 32);
            this.overtimeUntilEndOriginal.TabIndex = 30;
            this.overtimeUntilEndOriginal.TabStop = false;
            this.overtimeUntilEndOriginal.Unit = "h";
            this.overtimeUntilEndOriginal.Value = "";
            // 
            // minusTimeUntilEndOriginal
            // 
            this.minusTimeUntilEndOriginal.BackColor = System.Drawing.Color.Transparent;
            this.controlState.SetControlKey(this.minusTimeUntilEndOriginal, "MinusTimeUntilEndOriginal");
            this.minusTimeUntilEndOriginal.Hours = 0D;
            this.minusTimeUntilEndOriginal.Label = "Minus Time until end of {0}";
            this.minusTimeUntilEndOriginal.LabelWidth = null;
            this.minusTimeUntilEndOriginal.LocalizationSource = null;
            this.minusTimeUntilEndOriginal.Location = new System.Drawing.Point(0, 64);
            this.minusTimeUntilEndOriginal.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.minusTimeUntilEndOriginal.Name = "minusTimeUntilEndOriginal";
            this.minusTimeUntilEndOriginal.ReadOnly = true;
            this.minusTimeUntilEndOriginal.Size = new System.Drawing.Size(441, 32);
            this.minusTimeUntilEndOriginal.TabIndex = 28;
            this.minusTimeUntilEndOriginal.Unit = "h";
            this.minusTimeUntilEndOriginal.Value = "";
            // 
            // minusTimeAtStart
            // 
            this.controlState.SetControlKey(this.minusTimeAtStart, "MinusTimeAtStart");
            this.minusTimeAtStart.DataBindings.Add(new System.Windows.Forms.Binding("Hours", this.summaryBinding, "PreviousOvertime", true));
            this.minusTimeAtStart.Hours = 0D;
            this.minusTimeAtStart.Label = "Minus Time at start of {0}";
            this.minusTimeAtStart.LabelWidth = null;
            this.minusTimeAtStart.LocalizationSource = null;
            this.minusTimeAtStart.Location = new System.Drawing.Point(0, 5);
            this.minusTimeAtStart.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.minusTimeAtStart.Name = "minusTimeAtStart";
            this.minusTimeAtStart.ReadOnly = true;
            this.minusTimeAtStart.Size = new System.Drawing.Size(441, 32);
            this.minusTimeAtStart.TabIndex = 27;
            this.minusTimeAtStart.Unit = "h";
            this.minusTimeAtStart.Value = "";
            // 
            // overtimeAtStart
            // 
            this.controlState.SetControlKey(this.overtimeAtStart, "OvertimeAtStart");
            this.overtimeAtStart.DataBindings.Add(new System.Windows.Forms.Binding("Hours", this.summaryBinding, "PreviousOvertime", true));
            this.overtimeAtStart.Hours = 0D;
            this.overtimeAtStart.Label = "Overtime at start of {0}";
            this.overtimeAtStart.LabelWidth = null;
            this.overtimeAtStart.LocalizationSource = null;
            this.overtimeAtStart.Location = new System.Drawing.Point(0, 5);
            this.overtimeAtStart.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.overtimeAtStart.Name = "overtimeAtStart";
            this.overtimeAtStart.ReadOnly = true;
            this.overtimeAtStart.Size = new System.Drawing.Size(441, 32);
            this.overtimeAtStart.TabIndex = 26;
            this.overtimeAtStart.TabStop = false;
            this.overtimeAtStart.Unit = "h";
            this.overtimeAtStart.Value = "";
            // 
            // overtimeIn
            // 
            this.controlState.SetControlKey(this.overtimeIn, "OvertimeIn");
            this.overtimeIn.DataBindings.Add(new System.Windows.Forms.Binding("Hours", this.summaryBinding, "Overtime", true));
            this.overtimeIn.Hours = 0D;
            this.overtimeIn.Label = "Overtime in {0}";
            this.overtimeIn.LabelWidth = null;
            this.overtimeIn.LocalizationSource = null;
            this.overtimeIn.Location = new System.Drawing.Point(0, 34);
            this.overtimeIn.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.overtimeIn.Name = "overtimeIn";
            this.overtimeIn.ReadOnly = true;
            this.overtimeIn.Size = new System.Drawing.Size(441, 32);
            this.overtimeIn.TabIndex = 25;
            this.overtimeIn.TabStop = false;
            this.overtimeIn.Unit = "h";
            this.overtimeIn.Value = "";
            // 
            // minusTimeIn
            // 
            this.controlState.SetControlKey(this.minusTimeIn, "MinusTimeIn");
            this.minusTimeIn.DataBindings.Add(new System.Windows.Forms.Binding("Hours", this.summaryBinding, "Overtime", true));
            this.minusTimeIn.Hours = 0D;
            this.minusTimeIn.Label = "Minus Time in {0}";
            this.minusTimeIn.LabelWidth = null;
            this.minusTimeIn.LocalizationSource = null;
            this.minusTimeIn.Location = new System.Drawing.Point(0, 34);
            this.minusTimeIn.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.minusTimeIn.Name = "minusTimeIn";
            this.minusTimeIn.ReadOnly = true;
            this.minusTimeIn.Size = new System.Drawing.Size(441, 32);
            this.minusTimeIn.TabIndex = 24;
            this.minusTimeIn.Unit = "h";
            this.minusTimeIn.Value = "";
            // 
            // ExtendMonthlySummary
            // 
            this.controlState.SetControlKey(this.ExtendMonthlySummary, "ExtendMonthlySummary");
            this.ExtendMonthlySummary.Location = new System.Drawing.Point(449, 97);
            this.ExtendMonthlySummary.Margin = new System.Windows.Forms.Padding(4);
            this.ExtendMonthlySummary.Name = "ExtendMonthlySummary";
            this.ExtendMonthlySummary.Size = new System.Drawing.Size(105, 28);
            this.ExtendMonthlySummary.TabIndex = 11;
            this.ExtendMonthlySummary.Text = "Extended";
            this.ExtendMonthlySummary.UseVisualStyleBackColor = true;
            this.ExtendMonthlySummary.Click += new System.EventHandler(this.OnExtendMonthlySummary);
            // 
            // pageLeaveSelfEmployed
            // 
            this.controlState.SetControlKey(this.pageLeaveSelfEmployed, "pageLeaveSelfEmployed");
            this.pageLeaveSelfEmployed.Controls.Add(this.holidaysInMonthHours);
            this.pageLeaveSelfEmployed.Controls.Add(this.holidaysInYearDays);
            this.pageLeaveSelfEmployed.Controls.Add(this.holidaysInYearHours);
            this.pageLeaveSelfEmployed.Controls.Add(this.holidaysInMonthDays);
            this.pageLeaveSelfEmployed.Location = new System.Drawing.Point(4, 22);
            this.pageLeaveSelfEmployed.Margin = new System.Windows.Forms.Padding(4);
            this.pageLeaveSelfEmployed.Name = "pageLeaveSelfEmployed";
            this.pageLeaveSelfEmployed.Padding = new System.Windows.Forms.Padding(4);
            this.pageLeaveSelfEmployed.Size = new System.Drawing.Size(565, 135);
            this.pageLeaveSelfEmployed.TabIndex = 5;
            this.pageLeaveSelfEmployed.Text = "Leave";
            this.pageLeaveSelfEmployed.UseVisualStyleBackColor = true;
            // 
            // holidaysInMonthHours
            // 
            this.controlState.SetControlKey(this.holidaysInMonthHours, "holidaysInMonthHours");
            this.holidaysInMonthHours.DataBindings.Add(new System.Windows.Forms.Binding("Hours", this.summaryBinding, "Leave", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
            this.holidaysInMonthHours.Hours = 0D;
            this.holidaysInMonthHours.Label = "Holidays in {0}";
            this.holidaysInMonthHours.LabelWidth = null;
            this.holidaysInMonthHours.LocalizationSource = null;
            this.holidaysInMonthHours.Location = new System.Drawing.Point(0, 5);
            this.holidaysInMonthHours.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.holidaysInMonthHours.Name = "holidaysInMonthHours";
            this.holidaysInMonthHours.ReadOnly = true;
            this.holidaysInMonthHours.Size = new System.Drawing.Size(441, 28);
            this.holidaysInMonthHours.TabIndex = 9;
            this.holidaysInMonthHours.Unit = "hours";
            this.holidaysInMonthHours.Value = "";
            // 
            // holidaysInYearDays
            // 
            this.controlState.SetControlKey(this.holidaysInYearDays, "holidaysInYearDays");
            this.holidaysInYearDays.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.yearlySummaryBinding, "LeaveAsDaysInYear", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
            this.holidaysInYearDays.Hours = 0D;
            this.holidaysInYearDays.Label = "Holidays in {0}";
            this.holidaysInYearDays.LabelWidth = null;
            this.holidaysInYearDays.LocalizationSource = null;
            this.holidaysInYearDays.Location = new System.Drawing.Point(0, 98);
            this.holidaysInYearDays.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.holidaysInYearDays.Name = "holidaysInYearDays";
            this.holidaysInYearDays.ReadOnly = true;
            this.holidaysInYearDays.Size = new System.Drawing.Size(441, 30);
            this.holidaysInYearDays.TabIndex = 8;
            this.holidaysInYearDays.Unit = "days";
            this.holidaysInYearDays.Value = "";
            // 
            // yearlySummaryBinding
            // 
            this.yearlySummaryBinding.DataSource = typeof(TellaLin.Core.Services.SummaryService.Dto.YearlySummaryDto);
            // 
            // holidaysInYearHours
            // 
            this.controlState.SetControlKey(this.holidaysInYearHours, "holidaysInYearHours");
            this.holidaysInYearHours.DataBindings.Add(new System.Windows.Forms.Binding("Hours", this.yearlySummaryBinding, "LeaveInYear", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
            this.holidaysInYearHours.Hours = 0D;
            this.holidaysInYearHours.Label = "Holidays in {0}";
            this.holidaysInYearHours.LabelWidth = null;
            this.holidaysInYearHours.LocalizationSource = null;
            this.holidaysInYearHours.Location = new System.Drawing.Point(0, 36);
            this.holidaysInYearHours.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.holidaysInYearHours.Name = "holidaysInYearHours";
            this.holidaysInYearHours.ReadOnly = true;
            this.holidaysInYearHours.Size = new System.Drawing.Size(441, 28);
            this.holidaysInYearHours.TabIndex = 7;
            this.holidaysInYearHours.Unit = "hours";
            this.holidaysInYearHours.Value = "";
            // 
            // holidaysInMonthDays
            // 
            this.controlState.SetControlKey(this.holidaysInMonthDays, "holidaysInMonthDays");
            this.holidaysInMonthDays.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.summaryBinding, "LeaveAsDays", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
            this.holidaysInMonthDays.Hours = 0D;
            this.holidaysInMonthDays.Label = "Holidays in {0}";
            this.holidaysInMonthDays.LabelWidth = null;
            this.holidaysInMonthDays.LocalizationSource = null;
            this.holidaysInMonthDays.Location = new System.Drawing.Point(0, 67);
            this.holidaysInMonthDays.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.holidaysInMonthDays.Name = "holidaysInMonthDays";
            this.holidaysInMonthDays.ReadOnly = true;
            this.holidaysInMonthDays.Size = new System.Drawing.Size(441, 28);
            this.holidaysInMonthDays.TabIndex = 6;
            this.holidaysInMonthDays.Unit = "days";
            this.holidaysInMonthDays.Value = "";
            // 
            // pageLeave
            // 
            this.controlState.SetControlKey(this.pageLeave, "pageLeave");
            this.pageLeave.Controls.Add(this.annualHolidays);
            this.pageLeave.Controls.Add(this.holidaysIn);
            this.pageLeave.Controls.Add(this.remainingHolidays);
            this.pageLeave.Controls.Add(this.lblYearRange);
            this.pageLeave.Controls.Add(this.ExtendYearlySummary);
            this.pageLeave.Controls.Add(this.holidaysInAsDays);
            this.pageLeave.Controls.Add(this.remainingHolidaysAsDays);
            this.pageLeave.Controls.Add(this.annualHolidaysAsDays);
            this.pageLeave.Location = new System.Drawing.Point(4, 22);
            this.pageLeave.Margin = new System.Windows.Forms.Padding(4);
            this.pageLeave.Name = "pageLeave";
            this.pageLeave.Padding = new System.Windows.Forms.Padding(4);
            this.pageLeave.Size = new System.Drawing.Size(565, 135);
            this.pageLeave.TabIndex = 2;
            this.pageLeave.Text = "Leave";
            this.pageLeave.UseVisualStyleBackColor = true;
            // 
            // annualHolidays
            // 
            this.controlState.SetControlKey(this.annualHolidays, "annualHolidays");
            this.annualHolidays.Hours = 0D;
            this.annualHolidays.Label = "Annual holidays in {0}";
            this.annualHolidays.LabelWidth = null;
            this.annualHolidays.LocalizationSource = null;
            this.annualHolidays.Location = new System.Drawing.Point(0, 34);
            this.annualHolidays.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.annualHolidays.Name = "annualHolidays";
            this.annualHolidays.ReadOnly = true;
            this.annualHolidays.Size = new System.Drawing.Size(441, 30);
            this.annualHolidays.TabIndex = 14;
            this.annualHolidays.Unit = "hours";
            this.annualHolidays.Value = "";
            // 
            // holidaysIn
            // 
            this.controlState.SetControlKey(this.holidaysIn, "holidaysIn");
            this.holidaysIn.DataBindings.Add(new System.Windows.Forms.Binding("Hours", this.yearlySummaryBinding, "LeaveInYear", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, "0", "N2"));
            this.holidaysIn.Hours = 0D;
            this.holidaysIn.Label = "Holidays in {0}";
            this.holidaysIn.LabelWidth = null;
            this.holidaysIn.LocalizationSource = null;
            this.holidaysIn.Location = new System.Drawing.Point(0, 64);
            this.holidaysIn.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.holidaysIn.Name = "holidaysIn";
            this.holidaysIn.ReadOnly = true;
            this.holidaysIn.Size = new System.Drawing.Size(441, 30);
            this.holidaysIn.TabIndex = 13;
            this.holidaysIn.Unit = "hours";
            this.holidaysIn.Value = "";
            // 
            // remainingHolidays
            // 
            this.controlState.SetControlKey(this.remainingHolidays, "remainingHolidays");
            this.remainingHolidays.Hours = 0D;
            this.remainingHolidays.Label = "Remaining holidays in {0}, totals";
            this.remainingHolidays.LabelWidth = null;
            this.remainingHolidays.LocalizationSource = null;
            this.remainingHolidays.Location = new System.Drawing.Point(0, 94);
            this.remainingHolidays.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.remainingHolidays.Name = "remainingHolidays";
            this.remainingHolidays.ReadOnly = true;
            this.remainingHolidays.Size = new System.Drawing.Size(441, 30);
            this.remainingHolidays.TabIndex = 12;
            this.remainingHolidays.Unit = "hours";
            this.remainingHolidays.Value = "";
            // 
            // lblYearRange
            // 
            this.lblYearRange.AutoSize = true;
            this.controlState.SetControlKey(this.lblYearRange, "lblYearRange");
            this.lblYearRange.Location = new System.Drawing.Point(4, 12);
            this.lblYearRange.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblYearRange.Name = "lblYearRange";
            this.lblYearRange.Size = new System.Drawing.Size(341, 17);
            this.lblYearRange.TabIndex = 11;
            this.lblYearRange.Text = "Accounting year {0} range starts from {1} through {2}";
            // 
            // ExtendYearlySummary
            // 
            this.controlState.SetControlKey(this.ExtendYearlySummary, "ExtendYearlySummary");
            this.ExtendYearlySummary.Location = new System.Drawing.Point(449, 97);
            this.ExtendYearlySummary.Margin = new System.Windows.Forms.Padding(4);
            this.ExtendYearlySummary.Name = "ExtendYearlySummary";
            this.ExtendYearlySummary.Size = new System.Drawing.Size(105, 28);
            this.ExtendYearlySummary.TabIndex = 6;
            this.ExtendYearlySummary.Text = "Extended";
            this.ExtendYearlySummary.UseVisualStyleBackColor = true;
            this.ExtendYearlySummary.Click += new System.EventHandler(this.OnExtendYearlySummary);
            // 
            // holidaysInAsDays
            // 
            this.controlState.SetControlKey(this.holidaysInAsDays, "holidaysInAsDays");
            this.holidaysInAsDays.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.yearlySummaryBinding, "LeaveAsDaysInYear", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
            this.holidaysInAsDays.Hours = 0D;
            this.holidaysInAsDays.Label = "Holidays in {0}";
            this.holidaysInAsDays.LabelWidth = null;
            this.holidaysInAsDays.LocalizationSource = null;
            this.holidaysInAsDays.Location = new System.Drawing.Point(0, 64);
            this.holidaysInAsDays.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.holidaysInAsDays.Name = "holidaysInAsDays";
            this.holidaysInAsDays.ReadOnly = true;
            this.holidaysInAsDays.Size = new System.Drawing.Size(441, 28);
            this.holidaysInAsDays.TabIndex = 5;
            this.holidaysInAsDays.Unit = "days";
            this.holidaysInAsDays.Value = "";
            // 
            // remainingHolidaysAsDays
            // 
            this.controlState.SetControlKey(this.remainingHolidaysAsDays, "remainingHolidaysAsDays");
            this.remainingHolidaysAsDays.Hours = 0D;
            this.remainingHolidaysAsDays.Label = "Remaining holidays in {0}, totals";
            this.remainingHolidaysAsDays.LabelWidth = null;
            this.remainingHolidaysAsDays.LocalizationSource = null;
            this.remainingHolidaysAsDays.Location = new System.Drawing.Point(0, 94);
            this.remainingHolidaysAsDays.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.remainingHolidaysAsDays.Name = "remainingHolidaysAsDays";
            this.remainingHolidaysAsDays.ReadOnly = true;
            this.remainingHolidaysAsDays.Size = new System.Drawing.Size(441, 28);
            this.remainingHolidaysAsDays.TabIndex = 5;
            this.remainingHolidaysAsDays.Unit = "days";
            this.remainingHolidaysAsDays.Value = "";
            // 
            // annualHolidaysAsDays
            // 
            this.controlState.SetControlKey(this.annualHolidaysAsDays, "annualHolidaysAsDays");
            this.annualHolidaysAsDays.Hours = 0D;
            this.annualHolidaysAsDays.Label = "Annual holidays in {0}";
            this.annualHolidaysAsDays.LabelWidth = null;
            this.annualHolidaysAsDays.LocalizationSource = null;
            this.annualHolidaysAsDays.Location = new System.Drawing.Point(0, 34);
            this.annualHolidaysAsDays.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.annualHolidaysAsDays.Name = "annualHolidaysAsDays";
            this.annualHolidaysAsDays.ReadOnly = true;
            this.annualHolidaysAsDays.Size = new System.Drawing.Size(441, 28);
            this.annualHolidaysAsDays.TabIndex = 5;
            this.annualHolidaysAsDays.Unit = "days";
            this.annualHolidaysAsDays.Value = "";
            // 
            // pageSickness
            // 
            this.controlState.SetControlKey(this.pageSickness, "pageSickness");
            this.pageSickness.Controls.Add(this.sicknessNotPaidInYear);
            this.pageSickness.Controls.Add(this.sicknessNotPaidIn);
            this.pageSickness.Controls.Add(this.sicknessInYear);
            this.pageSickness.Controls.Add(this.sicknessIn);
            this.pageSickness.Location = new System.Drawing.Point(4, 22);
            this.pageSickness.Margin = new System.Windows.Forms.Padding(4);
            this.pageSickness.Name = "pageSickness";
            this.pageSickness.Padding = new System.Windows.Forms.Padding(4);
            this.pageSickness.Size = new System.Drawing.Size(565, 135);
            this.pageSickness.TabIndex = 3;
            this.pageSickness.Text = "Sickness";
            this.pageSickness.UseVisualStyleBackColor = true;
            // 
            // sicknessNotPaidInYear
            // 
            this.controlState.SetControlKey(this.sicknessNotPaidInYear, "sicknessIn");
            this.sicknessNotPaidInYear.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.yearlySummaryBinding, "SickNotPaidAsDaysInYear", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
            this.sicknessNotPaidInYear.Hours = 0D;
            this.sicknessNotPaidInYear.Label = "Sick days (unpaid) in {0}";
            this.sicknessNotPaidInYear.LabelWidth = null;
            this.sicknessNotPaidInYear.LocalizationSource = null;
            this.sicknessNotPaidInYear.Location = new System.Drawing.Point(0, 98);
            this.sicknessNotPaidInYear.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.sicknessNotPaidInYear.Name = "sicknessNotPaidInYear";
            this.sicknessNotPaidInYear.ReadOnly = true;
            this.sicknessNotPaidInYear.Size = new System.Drawing.Size(441, 32);
            this.sicknessNotPaidInYear.TabIndex = 11;
            this.sicknessNotPaidInYear.Unit = "days";
            this.sicknessNotPaidInYear.Value = "";
            // 
            // sicknessNotPaidIn
            // 
            this.controlState.SetControlKey(this.sicknessNotPaidIn, "sicknessIn");
            this.sicknessNotPaidIn.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.summaryBinding, "SickNotPaidAsDays", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
            this.sicknessNotPaidIn.Hours = 0D;
            this.sicknessNotPaidIn.Label = "Sick days (unpaid) in {0}";
            this.sicknessNotPaidIn.LabelWidth = null;
            this.sicknessNotPaidIn.LocalizationSource = null;
            this.sicknessNotPaidIn.Location = new System.Drawing.Point(0, 67);
            this.sicknessNotPaidIn.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.sicknessNotPaidIn.Name = "sicknessNotPaidIn";
            this.sicknessNotPaidIn.ReadOnly = true;
            this.sicknessNotPaidIn.Size = new System.Drawing.Size(441, 30);
            this.sicknessNotPaidIn.TabIndex = 10;
            this.sicknessNotPaidIn.Unit = "days";
            this.sicknessNotPaidIn.Value = "";
            // 
            // sicknessInYear
            // 
            this.controlState.SetControlKey(this.sicknessInYear, "sicknessIn");
            this.sicknessInYear.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.yearlySummaryBinding, "SickAsDaysInYear", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
            this.sicknessInYear.Hours = 0D;
            this.sicknessInYear.Label = "Sick days in {0}";
            this.sicknessInYear.LabelWidth = null;
            this.sicknessInYear.LocalizationSource = null;
            this.sicknessInYear.Location = new System.Drawing.Point(0, 36);
            this.sicknessInYear.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.sicknessInYear.Name = "sicknessInYear";
            this.sicknessInYear.ReadOnly = true;
            this.sicknessInYear.Size = new System.Drawing.Size(441, 28);
            this.sicknessInYear.TabIndex = 9;
            this.sicknessInYear.Unit = "days";
            this.sicknessInYear.Value = "";
            // 
            // sicknessIn
            // 
            this.controlState.SetControlKey(this.sicknessIn, "sicknessIn");
            this.sicknessIn.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.summaryBinding, "SickAsDays", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
            this.sicknessIn.Hours = 0D;
            this.sicknessIn.Label = "Sick days in {0}";
            this.sicknessIn.LabelWidth = null;
            this.sicknessIn.LocalizationSource = null;
            this.sicknessIn.Location = new System.Drawing.Point(0, 5);
            this.sicknessIn.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.sicknessIn.Name = "sicknessIn";
            this.sicknessIn.ReadOnly = true;
            this.sicknessIn.Size = new System.Drawing.Size(441, 28);
            this.sicknessIn.TabIndex = 8;
            this.sicknessIn.Unit = "days";
            this.sicknessIn.Value = "";
            // 
            // pagePayment
            // 
            this.controlState.SetControlKey(this.pagePayment, "pagePayment");
            this.pagePayment.Controls.Add(this.realPaidHours);
            this.pagePayment.Controls.Add(this.btnApplyPayment);
            this.pagePayment.Controls.Add(this.lowerOvertimeLimit);
            this.pagePayment.Controls.Add(this.paidHoursQuota);
            this.pagePayment.Controls.Add(this.cboWagePayment);
            this.pagePayment.Controls.Add(this.lblWagePayment);
            this.pagePayment.Location = new System.Drawing.Point(4, 22);
            this.pagePayment.Name = "pagePayment";
            this.pagePayment.Padding = new System.Windows.Forms.Padding(3);
            this.pagePayment.Size = new System.Drawing.Size(565, 135);
            this.pagePayment.TabIndex = 6;
            this.pagePayment.Text = "Wage payment";
            this.pagePayment.UseVisualStyleBackColor = true;
            // 
            // realPaidHours
            // 
            this.controlState.SetControlKey(this.realPaidHours, "realPaidHours");
            this.realPaidHours.Hours = 0D;
            this.realPaidHours.Label = "Paid Hours";
            this.realPaidHours.LabelWidth = null;
            this.realPaidHours.LocalizationSource = null;
            this.realPaidHours.Location = new System.Drawing.Point(5, 98);
            this.realPaidHours.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.realPaidHours.Name = "realPaidHours";
            this.realPaidHours.ReadOnly = true;
            this.realPaidHours.Size = new System.Drawing.Size(441, 32);
            this.realPaidHours.TabIndex = 34;
            this.realPaidHours.TabStop = false;
            this.realPaidHours.Unit = "h";
            this.realPaidHours.Value = "";
            // 
            // btnApplyPayment
            // 
            this.controlState.SetControlKey(this.btnApplyPayment, "btnApplyPayment");
            this.btnApplyPayment.Location = new System.Drawing.Point(449, 97);
            this.btnApplyPayment.Margin = new System.Windows.Forms.Padding(4);
            this.btnApplyPayment.Name = "btnApplyPayment";
            this.btnApplyPayment.Size = new System.Drawing.Size(105, 28);
            this.btnApplyPayment.TabIndex = 32;
            this.btnApplyPayment.Text = "Apply";
            this.btnApplyPayment.UseVisualStyleBackColor = true;
            this.btnApplyPayment.Click += new System.EventHandler(this.OnApplyWagePayment);
            // 
            // lowerOvertimeLimit
            // 
            this.controlState.SetControlKey(this.lowerOvertimeLimit, "lowerOvertimeLimit");
            this.lowerOvertimeLimit.Hours = 0D;
            this.lowerOvertimeLimit.Label = "Lower overtime limit";
            this.lowerOvertimeLimit.LabelWidth = null;
            this.lowerOvertimeLimit.LocalizationSource = null;
            this.lowerOvertimeLimit.Location = new System.Drawing.Point(5, 68);
            this.lowerOvertimeLimit.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.lowerOvertimeLimit.Name = "lowerOvertimeLimit";
            this.lowerOvertimeLimit.ReadOnly = false;
            this.lowerOvertimeLimit.Size = new System.Drawing.Size(441, 30);
            this.lowerOvertimeLimit.TabIndex = 33;
            this.lowerOvertimeLimit.TabStop = false;
            this.lowerOvertimeLimit.Unit = "h";
            this.lowerOvertimeLimit.Value = "";
            // 
            // paidHoursQuota
            // 
            this.controlState.SetControlKey(this.paidHoursQuota, "paidHoursQuota");
            this.paidHoursQuota.Hours = 0D;
            this.paidHoursQuota.Label = "Hours quota for the payment of wages";
            this.paidHoursQuota.LabelWidth = null;
            this.paidHoursQuota.LocalizationSource = null;
            this.paidHoursQuota.Location = new System.Drawing.Point(5, 38);
            this.paidHoursQuota.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.paidHoursQuota.Name = "paidHoursQuota";
            this.paidHoursQuota.ReadOnly = false;
            this.paidHoursQuota.Size = new System.Drawing.Size(441, 30);
            this.paidHoursQuota.TabIndex = 31;
            this.paidHoursQuota.TabStop = false;
            this.paidHoursQuota.Unit = "h";
            this.paidHoursQuota.Value = "";
            // 
            // cboWagePayment
            // 
            this.controlState.SetControlKey(this.cboWagePayment, "cboWagePayment");
            this.cboWagePayment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboWagePayment.FormattingEnabled = true;
            this.cboWagePayment.Location = new System.Drawing.Point(118, 11);
            this.cboWagePayment.Name = "cboWagePayment";
            this.cboWagePayment.Size = new System.Drawing.Size(436, 25);
            this.cboWagePayment.TabIndex = 18;
            this.cboWagePayment.SelectedIndexChanged += new System.EventHandler(this.OnRefreshState);
            // 
            // lblWagePayment
            // 
            this.lblWagePayment.AutoSize = true;
            this.controlState.SetControlKey(this.lblWagePayment, "lblWagePayment");
            this.lblWagePayment.Location = new System.Drawing.Point(8, 14);
            this.lblWagePayment.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblWagePayment.Name = "lblWagePayment";
            this.lblWagePayment.Size = new System.Drawing.Size(103, 17);
            this.lblWagePayment.TabIndex = 17;
            this.lblWagePayment.Text = "Wage payment";
            // 
            // pageRules
            // 
            this.pageRules.BackColor = System.Drawing.Color.Transparent;
            this.controlState.SetControlKey(this.pageRules, "pageRules");
            this.pageRules.Controls.Add(this.cboWorkingContract);
            this.pageRules.Controls.Add(this.lblWorkingContract);
            this.pageRules.Controls.Add(this.label2);
            this.pageRules.Controls.Add(this.txtWeeklyWorkdays);
            this.pageRules.Controls.Add(this.label1);
            this.pageRules.Controls.Add(this.txtWeeklyWorktime);
            this.pageRules.Controls.Add(this.lblWeeklyWorkTime);
            this.pageRules.Controls.Add(this.ApplyRules);
            this.pageRules.Controls.Add(this.lblCalcHolidays);
            this.pageRules.Controls.Add(this.holidaySelection);
            this.pageRules.Location = new System.Drawing.Point(4, 22);
            this.pageRules.Margin = new System.Windows.Forms.Padding(4);
            this.pageRules.Name = "pageRules";
            this.pageRules.Padding = new System.Windows.Forms.Padding(4);
            this.pageRules.Size = new System.Drawing.Size(565, 135);
            this.pageRules.TabIndex = 4;
            this.pageRules.Text = "Rules";
            this.pageRules.UseVisualStyleBackColor = true;
            // 
            // cboWorkingContract
            // 
            this.controlState.SetControlKey(this.cboWorkingContract, "cboWorkingContract");
            this.cboWorkingContract.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboWorkingContract.FormattingEnabled = true;
            this.cboWorkingContract.Location = new System.Drawing.Point(213, 65);
            this.cboWorkingContract.Name = "cboWorkingContract";
            this.cboWorkingContract.Size = new System.Drawing.Size(230, 25);
            this.cboWorkingContract.TabIndex = 17;
            // 
            // lblWorkingContract
            // 
            this.lblWorkingContract.AutoSize = true;
            this.controlState.SetControlKey(this.lblWorkingContract, "lblWorkingContract");
            this.lblWorkingContract.Location = new System.Drawing.Point(8, 68);
            this.lblWorkingContract.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblWorkingContract.Name = "lblWorkingContract";
            this.lblWorkingContract.Size = new System.Drawing.Size(115, 17);
            this.lblWorkingContract.TabIndex = 16;
            this.lblWorkingContract.Text = "Working contract";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.controlState.SetControlKey(this.label2, "lblWeeklyWorkTime");
            this.label2.Location = new System.Drawing.Point(405, 101);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(38, 17);
            this.label2.TabIndex = 14;
            this.label2.Text = "days";
            // 
            // txtWeeklyWorkdays
            // 
            this.txtWeeklyWorkdays.BackColor = System.Drawing.SystemColors.Window;
            this.controlState.SetControlKey(this.txtWeeklyWorkdays, "txtWeeklyWorkdays");
            this.txtWeeklyWorkdays.Location = new System.Drawing.Point(331, 97);
            this.txtWeeklyWorkdays.Margin = new System.Windows.Forms.Padding(4);
            this.txtWeeklyWorkdays.Name = "txtWeeklyWorkdays";
            this.txtWeeklyWorkdays.ReadOnly = true;
            this.txtWeeklyWorkdays.Size = new System.Drawing.Size(65, 23);
            this.txtWeeklyWorkdays.TabIndex = 13;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.controlState.SetControlKey(this.label1, "lblWeeklyWorkTime");
            this.label1.Location = new System.Drawing.Point(288, 101);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(16, 17);
            this.label1.TabIndex = 12;
            this.label1.Text = "h";
            // 
            // txtWeeklyWorktime
            // 
            this.txtWeeklyWorktime.BackColor = System.Drawing.SystemColors.Window;
            this.controlState.SetControlKey(this.txtWeeklyWorktime, "txtWeeklyWorktime");
            this.txtWeeklyWorktime.Location = new System.Drawing.Point(213, 97);
            this.txtWeeklyWorktime.Margin = new System.Windows.Forms.Padding(4);
            this.txtWeeklyWorktime.Name = "txtWeeklyWorktime";
            this.txtWeeklyWorktime.ReadOnly = true;
            this.txtWeeklyWorktime.Size = new System.Drawing.Size(65, 23);
            this.txtWeeklyWorktime.TabIndex = 11;
            // 
            // lblWeeklyWorkTime
            // 
            this.lblWeeklyWorkTime.AutoSize = true;
            this.controlState.SetControlKey(this.lblWeeklyWorkTime, "lblWeeklyWorkTime");
            this.lblWeeklyWorkTime.Location = new System.Drawing.Point(8, 101);
            this.lblWeeklyWorkTime.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblWeeklyWorkTime.Name = "lblWeeklyWorkTime";
            this.lblWeeklyWorkTime.Size = new System.Drawing.Size(150, 17);
            this.lblWeeklyWorkTime.TabIndex = 10;
            this.lblWeeklyWorkTime.Text = "Weekly worktime in {0}";
            // 
            // ApplyRules
            // 
            this.controlState.SetControlKey(this.ApplyRules, "ApplyRules");
            this.ApplyRules.Location = new System.Drawing.Point(449, 97);
            this.ApplyRules.Margin = new System.Windows.Forms.Padding(4);
            this.ApplyRules.Name = "ApplyRules";
            this.ApplyRules.Size = new System.Drawing.Size(105, 28);
            this.ApplyRules.TabIndex = 9;
            this.ApplyRules.Text = "Apply";
            this.ApplyRules.UseVisualStyleBackColor = true;
            this.ApplyRules.Click += new System.EventHandler(this.OnApplyRules);
            // 
            // lblCalcHolidays
            // 
            this.lblCalcHolidays.AutoSize = true;
            this.controlState.SetControlKey(this.lblCalcHolidays, "lblCalcHolidays");
            this.lblCalcHolidays.Location = new System.Drawing.Point(8, 14);
            this.lblCalcHolidays.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCalcHolidays.Name = "lblCalcHolidays";
            this.lblCalcHolidays.Size = new System.Drawing.Size(143, 17);
            this.lblCalcHolidays.TabIndex = 5;
            this.lblCalcHolidays.Text = "Calculate holidays for";
            // 
            // holidaySelection
            // 
            this.holidaySelection.AutoSize = true;
            this.controlState.SetControlKey(this.holidaySelection, "holidaySelection");
            this.holidaySelection.LocalizationSource = "TpCommonDialogs";
            this.holidaySelection.Location = new System.Drawing.Point(213, 7);
            this.holidaySelection.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.holidaySelection.Name = "holidaySelection";
            this.holidaySelection.SelectedCountryId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.holidaySelection.SelectedRegionId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.holidaySelection.Size = new System.Drawing.Size(319, 70);
            this.holidaySelection.TabIndex = 15;
            this.holidaySelection.SelectionChanged += new System.EventHandler(this.OnRulesChanged);
            // 
            // controlState
            // 
            this.controlState.Section = "AnalyseFrame";
            // 
            // AnalyseFrame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.controlState.SetControlKey(this, "LocalizedControl");
            this.Controls.Add(this.analyseOverview);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "AnalyseFrame";
            this.Size = new System.Drawing.Size(592, 188);
            this.analyseOverview.ResumeLayout(false);
            this.flowLayout.ResumeLayout(false);
            this.tabbedAnalyse.ResumeLayout(false);
            this.pageWorktime.ResumeLayout(false);
            this.pageOvertime.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.summaryBinding)).EndInit();
            this.pageLeaveSelfEmployed.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.yearlySummaryBinding)).EndInit();
            this.pageLeave.ResumeLayout(false);
            this.pageLeave.PerformLayout();
            this.pageSickness.ResumeLayout(false);
            this.pagePayment.ResumeLayout(false);
            this.pagePayment.PerformLayout();
            this.pageRules.ResumeLayout(false);
            this.pageRules.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
