namespace TellaLin.TelviLia.Controls.ReportFilter
{
    partial class CustomerSelection
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.groupCustomers = new System.Windows.Forms.GroupBox();
            this.reportSelectionPanel = new System.Windows.Forms.TableLayoutPanel();
            this.reportFlowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.chkSelectedCustomers = new System.Windows.Forms.CheckBox();
            this.lstCustomers = new System.Windows.Forms.CheckedListBox();
            this.textFilter = new System.Windows.Forms.TextBox();
            this.controlState = new CtrlState.ControlStateExtender();
            this.customerBinding = new System.Windows.Forms.BindingSource(this.components);
            this.groupCustomers.SuspendLayout();
            this.reportSelectionPanel.SuspendLayout();
            this.reportFlowPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.customerBinding)).BeginInit();
            this.SuspendLayout();
            // 
            // groupCustomers
            // 
            this.groupCustomers.AutoSize = true;
            this.groupCustomers.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.controlState.SetControlKey(this.groupCustomers, "groupCustomers");
            this.groupCustomers.Controls.Add(this.reportSelectionPanel);
            this.groupCustomers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupCustomers.Location = new System.Drawing.Point(0, 0);
            this.groupCustomers.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupCustomers.Name = "groupCustomers";
            this.groupCustomers.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.groupCustomers.Size = new System.Drawing.Size(327, 321);
            this.groupCustomers.TabIndex = 5;
            this.groupCustomers.TabStop = false;
            this.groupCustomers.Text = "Filter Customers";
            // 
            // reportSelectionPanel
            // 
            this.reportSelectionPanel.AutoSize = true;
            this.reportSelectionPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.reportSelectionPanel.ColumnCount = 1;
            this.reportSelectionPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.controlState.SetControlKey(this.reportSelectionPanel, "reportSelectionPanel");
            this.reportSelectionPanel.Controls.Add(this.reportFlowPanel, 0, 0);
            this.reportSelectionPanel.Controls.Add(this.lstCustomers, 0, 2);
            this.reportSelectionPanel.Controls.Add(this.textFilter, 0, 1);
            this.reportSelectionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportSelectionPanel.Location = new System.Drawing.Point(4, 19);
            this.reportSelectionPanel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.reportSelectionPanel.Name = "reportSelectionPanel";
            this.reportSelectionPanel.RowCount = 3;
            this.reportSelectionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.reportSelectionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.reportSelectionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.reportSelectionPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.reportSelectionPanel.Size = new System.Drawing.Size(319, 298);
            this.reportSelectionPanel.TabIndex = 0;
            // 
            // reportFlowPanel
            // 
            this.controlState.SetControlKey(this.reportFlowPanel, "reportFlowPanel");
            this.reportFlowPanel.Controls.Add(this.chkSelectedCustomers);
            this.reportFlowPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportFlowPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.reportFlowPanel.Location = new System.Drawing.Point(4, 4);
            this.reportFlowPanel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.reportFlowPanel.Name = "reportFlowPanel";
            this.reportFlowPanel.Size = new System.Drawing.Size(311, 26);
            this.reportFlowPanel.TabIndex = 0;
            // 
            // chkSelectedCustomers
            // 
            this.chkSelectedCustomers.AutoSize = true;
            this.controlState.SetControlKey(this.chkSelectedCustomers, "chkSelectedCustomers");
            this.chkSelectedCustomers.Location = new System.Drawing.Point(4, 4);
            this.chkSelectedCustomers.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkSelectedCustomers.Name = "chkSelectedCustomers";
            this.chkSelectedCustomers.Size = new System.Drawing.Size(156, 21);
            this.chkSelectedCustomers.TabIndex = 0;
            this.chkSelectedCustomers.Text = "Selected Customers";
            this.chkSelectedCustomers.UseVisualStyleBackColor = true;
            this.chkSelectedCustomers.CheckedChanged += new System.EventHandler(this.OnFilterCustomersChanged);
            // 
            // lstCustomers
            // 
            this.lstCustomers.CheckOnClick = true;
            this.controlState.SetControlKey(this.lstCustomers, "lstCustomers");
            this.lstCustomers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstCustomers.FormattingEnabled = true;
            this.lstCustomers.Location = new System.Drawing.Point(4, 68);
            this.lstCustomers.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.lstCustomers.Name = "lstCustomers";
            this.lstCustomers.Size = new System.Drawing.Size(311, 226);
            this.lstCustomers.TabIndex = 2;
            this.lstCustomers.SelectedIndexChanged += new System.EventHandler(this.lstCustomers_SelectedIndexChanged);
            // 
            // textFilter
            // 
            this.controlState.SetControlKey(this.textFilter, "textFilter");
            this.textFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textFilter.Location = new System.Drawing.Point(4, 38);
            this.textFilter.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textFilter.Name = "textFilter";
            this.textFilter.Size = new System.Drawing.Size(311, 22);
            this.textFilter.TabIndex = 1;
            this.textFilter.TextChanged += new System.EventHandler(this.OnFilterText);
            // 
            // customerBinding
            // 
            this.customerBinding.DataSource = typeof(TellaLin.TelviLia.Controls.ReportFilter.FilteredCustomerList);
            // 
            // CustomerSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.controlState.Section = "CustomerSelection";
            this.controlState.SetControlKey(this, "CustomerSelection");
            this.Controls.Add(this.groupCustomers);
            this.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.Name = "CustomerSelection";
            this.Size = new System.Drawing.Size(327, 321);
            this.groupCustomers.ResumeLayout(false);
            this.groupCustomers.PerformLayout();
            this.reportSelectionPanel.ResumeLayout(false);
            this.reportSelectionPanel.PerformLayout();
            this.reportFlowPanel.ResumeLayout(false);
            this.reportFlowPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.customerBinding)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox groupCustomers;
        private System.Windows.Forms.TableLayoutPanel reportSelectionPanel;
        private System.Windows.Forms.FlowLayoutPanel reportFlowPanel;
        private System.Windows.Forms.CheckBox chkSelectedCustomers;
        private CtrlState.ControlStateExtender controlState;
        private System.Windows.Forms.BindingSource customerBinding;
        private System.Windows.Forms.CheckedListBox lstCustomers;
        private System.Windows.Forms.TextBox textFilter;
    }
}
