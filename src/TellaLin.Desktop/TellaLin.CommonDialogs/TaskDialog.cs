/*
 * Shows a modal editor for one task object. A binding source links the description and cost-factor
 * boxes to the task, while a combo box holds the entry type, and its selected index is cast to and
 * from the task's usage value. On load the combo is filled and the task is attached. OK commits
 * the bound edits and the usage, Cancel rolls them back, and either one sets the dialog result and
 * closes.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using TellaLin.Dao.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Locale;

#endregion

namespace TellaLin.CommonDialogs
{
  public class TaskDialog : LocalizedForm {
    private System.ComponentModel.IContainer components;
    public GroupBox frmBaseData;
    public TextBox txtProjectId;
    public Label lblProjectID;
    public Button cmdOK;
    public Button cmdCancel;
    private BindingSource taskBinding;
    private ComboBox cboEntryType;
    public Label Usage;
    public TextBox txtCostFactor;
    public Label lblCostFactor;

    public TaskDialog() {
      InitializeComponent();
    }

    public TaskDialog(ITask taskParameter) : base("TpCommonDialogs") {
      EditTask = taskParameter;
      InitializeComponent();
    }

    /// <summary>
    /// Must be set before the form loads, since OnLoad binds to it and reads its usage.
    /// </summary>
    public ITask EditTask { get; set; }

    private void OnLoad(object sender, EventArgs e) {
      // The selected index is cast straight to TimeEntryType, so this item order has to match the
      // enum's numeric values.
      cboEntryType.Items.Clear();
      cboEntryType.Items.Add(Reader.GetRegisteredString(this, TimeEntryType.Time));
      cboEntryType.Items.Add(Reader.GetRegisteredString(this, TimeEntryType.Draw));
      cboEntryType.Items.Add(Reader.GetRegisteredString(this, TimeEntryType.Overtime));
      cboEntryType.Items.Add(Reader.GetRegisteredString(this, TimeEntryType.Absence));
      cboEntryType.Items.Add(Reader.GetRegisteredString(this, TimeEntryType.Pause));
      cboEntryType.Items.Add(Reader.GetRegisteredString(this, TimeEntryType.Surcharge));

      taskBinding.DataSource = EditTask;

      cboEntryType.SelectedIndex = (int) EditTask.Usage;
    }

    private void OnOk(object sender, EventArgs e) {
      // An empty description counts as a cancel, so pending edits are discarded.
      if (String.IsNullOrEmpty(txtProjectId.Text)) {
        OnCancel(sender, e);
        return;
      }
      // Pushes the bound text into the task, which is needed because the cost factor box only
      // writes back on validation.
      taskBinding.EndEdit();
      EditTask.Usage = (TimeEntryType) cboEntryType.SelectedIndex;
      DialogResult = DialogResult.OK;
      Close();
    }

    private void OnCancel(object sender, EventArgs e) {
      taskBinding.CancelEdit();
      DialogResult = DialogResult.Cancel;
      Close();
    }

    private void OnEntryTypeChanged(object sender, EventArgs e) {
      // Cost factor stays editable only for entry types whose index is at or below Draw's value.
      lblCostFactor.Enabled = txtCostFactor.Enabled = (cboEntryType.SelectedIndex <= (int) TimeEntryType.Draw);
    }

    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaskDialog));
      this.frmBaseData = new System.Windows.Forms.GroupBox();
      this.txtCostFactor = new System.Windows.Forms.TextBox();
      this.taskBinding = new System.Windows.Forms.BindingSource(this.components);
      this.lblCostFactor = new System.Windows.Forms.Label();
      this.cboEntryType = new System.Windows.Forms.ComboBox();
      this.Usage = new System.Windows.Forms.Label();
      this.txtProjectId = new System.Windows.Forms.TextBox();
      this.lblProjectID = new System.Windows.Forms.Label();
      this.cmdOK = new System.Windows.Forms.Button();
      this.cmdCancel = new System.Windows.Forms.Button();
      this.frmBaseData.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.taskBinding)).BeginInit();
      this.SuspendLayout();
      // 
      // frmBaseData
      // 
      this.frmBaseData.BackColor = System.Drawing.SystemColors.Control;
      this.frmBaseData.Controls.Add(this.txtCostFactor);
      this.frmBaseData.Controls.Add(this.lblCostFactor);
      this.frmBaseData.Controls.Add(this.cboEntryType);
      this.frmBaseData.Controls.Add(this.Usage);
      this.frmBaseData.Controls.Add(this.txtProjectId);
      this.frmBaseData.Controls.Add(this.lblProjectID);
      this.frmBaseData.ForeColor = System.Drawing.SystemColors.ControlText;
      this.frmBaseData.Location = new System.Drawing.Point(2, 3);
      this.frmBaseData.Name = "frmBaseData";
      this.frmBaseData.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.frmBaseData.Size = new System.Drawing.Size(417, 98);
      this.frmBaseData.TabIndex = 24;
      this.frmBaseData.TabStop = false;
      this.frmBaseData.Text = "Base Data";
      // 
      // txtCostFactor
      // 
      this.txtCostFactor.AcceptsReturn = true;
      this.txtCostFactor.BackColor = System.Drawing.SystemColors.Window;
      this.txtCostFactor.Cursor = System.Windows.Forms.Cursors.IBeam;
      this.txtCostFactor.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.taskBinding, "CostFactor", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
      this.txtCostFactor.ForeColor = System.Drawing.SystemColors.WindowText;
      this.txtCostFactor.Location = new System.Drawing.Point(88, 69);
      this.txtCostFactor.MaxLength = 0;
      this.txtCostFactor.Name = "txtCostFactor";
      this.txtCostFactor.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.txtCostFactor.Size = new System.Drawing.Size(98, 20);
      this.txtCostFactor.TabIndex = 17;
      // 
      // taskBinding
      // 
      this.taskBinding.DataSource = typeof(TellaLin.Dao.Projects.ITask);
      // 
      // lblCostFactor
      // 
      this.lblCostFactor.BackColor = System.Drawing.SystemColors.Control;
      this.lblCostFactor.Cursor = System.Windows.Forms.Cursors.Default;
      this.lblCostFactor.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblCostFactor.Location = new System.Drawing.Point(10, 72);
      this.lblCostFactor.Name = "lblCostFactor";
      this.lblCostFactor.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.lblCostFactor.Size = new System.Drawing.Size(80, 15);
      this.lblCostFactor.TabIndex = 16;
      this.lblCostFactor.Text = "Cost Factor";
      // 
      // cboEntryType
      // 
      this.cboEntryType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboEntryType.FormattingEnabled = true;
      this.cboEntryType.Location = new System.Drawing.Point(88, 42);
      this.cboEntryType.Name = "cboEntryType";
      this.cboEntryType.Size = new System.Drawing.Size(320, 21);
      this.cboEntryType.TabIndex = 15;
      this.cboEntryType.SelectedIndexChanged += new System.EventHandler(this.OnEntryTypeChanged);
      // 
      // Usage
      // 
      this.Usage.BackColor = System.Drawing.SystemColors.Control;
      this.Usage.Cursor = System.Windows.Forms.Cursors.Default;
      this.Usage.ForeColor = System.Drawing.SystemColors.ControlText;
      this.Usage.Location = new System.Drawing.Point(8, 46);
      this.Usage.Name = "Usage";
      this.Usage.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.Usage.Size = new System.Drawing.Size(80, 15);
      this.Usage.TabIndex = 14;
      this.Usage.Text = "Entry Type";
      // 
      // txtProjectId
      // 
      this.txtProjectId.AcceptsReturn = true;
      this.txtProjectId.BackColor = System.Drawing.SystemColors.Window;
      this.txtProjectId.Cursor = System.Windows.Forms.Cursors.IBeam;
      this.txtProjectId.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.taskBinding, "Description", true));
      this.txtProjectId.ForeColor = System.Drawing.SystemColors.WindowText;
      this.txtProjectId.Location = new System.Drawing.Point(88, 16);
      this.txtProjectId.MaxLength = 0;
      this.txtProjectId.Name = "txtProjectId";
      this.txtProjectId.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.txtProjectId.Size = new System.Drawing.Size(321, 20);
      this.txtProjectId.TabIndex = 0;
      // 
      // lblProjectID
      // 
      this.lblProjectID.BackColor = System.Drawing.SystemColors.Control;
      this.lblProjectID.Cursor = System.Windows.Forms.Cursors.Default;
      this.lblProjectID.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblProjectID.Location = new System.Drawing.Point(8, 21);
      this.lblProjectID.Name = "lblProjectID";
      this.lblProjectID.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.lblProjectID.Size = new System.Drawing.Size(57, 17);
      this.lblProjectID.TabIndex = 13;
      this.lblProjectID.Text = "Task";
      // 
      // cmdOK
      // 
      this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
      this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
      this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cmdOK.Location = new System.Drawing.Point(251, 107);
      this.cmdOK.Name = "cmdOK";
      this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.cmdOK.Size = new System.Drawing.Size(81, 25);
      this.cmdOK.TabIndex = 25;
      this.cmdOK.Text = "&Ok";
      this.cmdOK.UseVisualStyleBackColor = false;
      this.cmdOK.Click += new System.EventHandler(this.OnOk);
      // 
      // cmdCancel
      // 
      this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
      this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
      this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cmdCancel.Location = new System.Drawing.Point(338, 107);
      this.cmdCancel.Name = "cmdCancel";
      this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.cmdCancel.Size = new System.Drawing.Size(81, 25);
      this.cmdCancel.TabIndex = 26;
      this.cmdCancel.Text = "&Cancel";
      this.cmdCancel.UseVisualStyleBackColor = false;
      this.cmdCancel.Click += new System.EventHandler(this.OnCancel);
      // 
      // TaskDialog
      // 
      this.AcceptButton = this.cmdOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cmdCancel;
      this.ClientSize = new System.Drawing.Size(422, 137);
      this.Controls.Add(this.cmdOK);
      this.Controls.Add(this.cmdCancel);
      this.Controls.Add(this.frmBaseData);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "TaskDialog";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Task Dialog";
      this.Load += new System.EventHandler(this.OnLoad);
      this.frmBaseData.ResumeLayout(false);
      this.frmBaseData.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.taskBinding)).EndInit();
      this.ResumeLayout(false);

    }
  }
}
