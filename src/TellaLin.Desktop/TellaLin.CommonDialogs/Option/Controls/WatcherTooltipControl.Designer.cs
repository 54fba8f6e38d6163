namespace TellaLin.CommonDialogs.Option.Controls
{
    partial class WatcherTooltipControl
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.watcherBinding = new System.Windows.Forms.BindingSource(this.components);
            this.Frame1 = new System.Windows.Forms.GroupBox();
            this.lblOpaqunes = new System.Windows.Forms.Label();
            this.chkToolTip_3 = new System.Windows.Forms.RadioButton();
            this.chkToolTip_1 = new System.Windows.Forms.RadioButton();
            this.lblDisappear = new System.Windows.Forms.Label();
            this.txtOpaquenes = new System.Windows.Forms.NumericUpDown();
            this.txtShowTipTimeSpan = new System.Windows.Forms.NumericUpDown();
            this.chkToolTip_0 = new System.Windows.Forms.RadioButton();
            this.chkToolTip_2 = new System.Windows.Forms.RadioButton();
            this.lblSeconds = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.watcherBinding)).BeginInit();
            this.Frame1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtOpaquenes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtShowTipTimeSpan)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // watcherBinding
            // 
            this.watcherBinding.DataSource = typeof(TellaLin.UIDataModel.Databinding.NorneRexToolTipWrapper);
            // 
            // Frame1
            // 
            this.Frame1.BackColor = System.Drawing.SystemColors.Control;
            this.Frame1.Controls.Add(this.flowLayoutPanel1);
            this.Frame1.Controls.Add(this.lblOpaqunes);
            this.Frame1.Controls.Add(this.chkToolTip_3);
            this.Frame1.Controls.Add(this.chkToolTip_1);
            this.Frame1.Controls.Add(this.txtOpaquenes);
            this.Frame1.Controls.Add(this.chkToolTip_0);
            this.Frame1.Controls.Add(this.chkToolTip_2);
            this.Frame1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Frame1.Location = new System.Drawing.Point(3, 3);
            this.Frame1.Name = "Frame1";
            this.Frame1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Frame1.Size = new System.Drawing.Size(476, 198);
            this.Frame1.TabIndex = 2;
            this.Frame1.TabStop = false;
            this.Frame1.Text = "Tool Tips";
            // 
            // lblOpaqunes
            // 
            this.lblOpaqunes.AutoSize = true;
            this.lblOpaqunes.Location = new System.Drawing.Point(379, 166);
            this.lblOpaqunes.Name = "lblOpaqunes";
            this.lblOpaqunes.Size = new System.Drawing.Size(73, 13);
            this.lblOpaqunes.TabIndex = 15;
            this.lblOpaqunes.Text = "% Opaquenes";
            // 
            // chkToolTip_3
            // 
            this.chkToolTip_3.AutoSize = true;
            this.chkToolTip_3.BackColor = System.Drawing.SystemColors.Control;
            this.chkToolTip_3.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkToolTip_3.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.watcherBinding, "ShowAlways", true));
            this.chkToolTip_3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkToolTip_3.Location = new System.Drawing.Point(16, 164);
            this.chkToolTip_3.Name = "chkToolTip_3";
            this.chkToolTip_3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkToolTip_3.Size = new System.Drawing.Size(296, 17);
            this.chkToolTip_3.TabIndex = 14;
            this.chkToolTip_3.TabStop = true;
            this.chkToolTip_3.Text = "Show always a separated window that contains the state.";
            this.chkToolTip_3.UseVisualStyleBackColor = false;
            this.chkToolTip_3.CheckedChanged += new System.EventHandler(this.OnCheckState);
            // 
            // chkToolTip_1
            // 
            this.chkToolTip_1.AutoSize = true;
            this.chkToolTip_1.BackColor = System.Drawing.SystemColors.Control;
            this.chkToolTip_1.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkToolTip_1.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.watcherBinding, "ShowOnMouseOver", true));
            this.chkToolTip_1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkToolTip_1.Location = new System.Drawing.Point(16, 61);
            this.chkToolTip_1.Name = "chkToolTip_1";
            this.chkToolTip_1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkToolTip_1.Size = new System.Drawing.Size(272, 17);
            this.chkToolTip_1.TabIndex = 13;
            this.chkToolTip_1.TabStop = true;
            this.chkToolTip_1.Text = "Show tool tip when moving the mouse over the icon.";
            this.chkToolTip_1.UseVisualStyleBackColor = false;
            this.chkToolTip_1.CheckedChanged += new System.EventHandler(this.OnCheckState);
            // 
            // lblDisappear
            // 
            this.lblDisappear.AutoSize = true;
            this.lblDisappear.Location = new System.Drawing.Point(3, 6);
            this.lblDisappear.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblDisappear.Name = "lblDisappear";
            this.lblDisappear.Size = new System.Drawing.Size(146, 13);
            this.lblDisappear.TabIndex = 12;
            this.lblDisappear.Text = "The Tool Tip disappears after";
            // 
            // txtOpaquenes
            // 
            this.txtOpaquenes.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.watcherBinding, "OpaquenesInProcent", true));
            this.txtOpaquenes.Location = new System.Drawing.Point(327, 161);
            this.txtOpaquenes.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.txtOpaquenes.Name = "txtOpaquenes";
            this.txtOpaquenes.Size = new System.Drawing.Size(46, 20);
            this.txtOpaquenes.TabIndex = 11;
            this.txtOpaquenes.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // txtShowTipTimeSpan
            // 
            this.txtShowTipTimeSpan.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.watcherBinding, "ToolTipVisibleInSeconds", true));
            this.txtShowTipTimeSpan.Location = new System.Drawing.Point(155, 3);
            this.txtShowTipTimeSpan.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
            this.txtShowTipTimeSpan.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.txtShowTipTimeSpan.Name = "txtShowTipTimeSpan";
            this.txtShowTipTimeSpan.Size = new System.Drawing.Size(46, 20);
            this.txtShowTipTimeSpan.TabIndex = 11;
            this.txtShowTipTimeSpan.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // chkToolTip_0
            // 
            this.chkToolTip_0.AutoSize = true;
            this.chkToolTip_0.BackColor = System.Drawing.SystemColors.Control;
            this.chkToolTip_0.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkToolTip_0.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.watcherBinding, "DontShow", true));
            this.chkToolTip_0.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkToolTip_0.Location = new System.Drawing.Point(16, 28);
            this.chkToolTip_0.Name = "chkToolTip_0";
            this.chkToolTip_0.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkToolTip_0.Size = new System.Drawing.Size(124, 17);
            this.chkToolTip_0.TabIndex = 7;
            this.chkToolTip_0.TabStop = true;
            this.chkToolTip_0.Text = "Don't show a tool tip.";
            this.chkToolTip_0.UseVisualStyleBackColor = false;
            this.chkToolTip_0.CheckedChanged += new System.EventHandler(this.OnCheckState);
            // 
            // chkToolTip_2
            // 
            this.chkToolTip_2.AutoSize = true;
            this.chkToolTip_2.BackColor = System.Drawing.SystemColors.Control;
            this.chkToolTip_2.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkToolTip_2.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.watcherBinding, "ShowOnClick", true));
            this.chkToolTip_2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkToolTip_2.Location = new System.Drawing.Point(16, 94);
            this.chkToolTip_2.Name = "chkToolTip_2";
            this.chkToolTip_2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkToolTip_2.Size = new System.Drawing.Size(198, 17);
            this.chkToolTip_2.TabIndex = 8;
            this.chkToolTip_2.TabStop = true;
            this.chkToolTip_2.Text = "Show tool tip when clicking the icon.";
            this.chkToolTip_2.UseVisualStyleBackColor = false;
            this.chkToolTip_2.CheckedChanged += new System.EventHandler(this.OnCheckState);
            // 
            // lblSeconds
            // 
            this.lblSeconds.AutoSize = true;
            this.lblSeconds.BackColor = System.Drawing.SystemColors.Control;
            this.lblSeconds.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblSeconds.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSeconds.Location = new System.Drawing.Point(207, 6);
            this.lblSeconds.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblSeconds.Name = "lblSeconds";
            this.lblSeconds.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblSeconds.Size = new System.Drawing.Size(47, 13);
            this.lblSeconds.TabIndex = 6;
            this.lblSeconds.Text = "seconds";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.lblDisappear);
            this.flowLayoutPanel1.Controls.Add(this.txtShowTipTimeSpan);
            this.flowLayoutPanel1.Controls.Add(this.lblSeconds);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(35, 117);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(421, 32);
            this.flowLayoutPanel1.TabIndex = 16;
            // 
            // WatcherTooltipControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Frame1);
            this.Name = "WatcherTooltipControl";
            this.Load += new System.EventHandler(this.OnLoad);
            this.OnOkEvent += new TellaLin.CommonDialogs.Core.OnOkDelegate(this.OnOk);
            ((System.ComponentModel.ISupportInitialize)(this.watcherBinding)).EndInit();
            this.Frame1.ResumeLayout(false);
            this.Frame1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtOpaquenes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtShowTipTimeSpan)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.BindingSource watcherBinding;
        internal System.Windows.Forms.GroupBox Frame1;
        private System.Windows.Forms.NumericUpDown txtShowTipTimeSpan;
        internal System.Windows.Forms.RadioButton chkToolTip_0;
        internal System.Windows.Forms.RadioButton chkToolTip_2;
        internal System.Windows.Forms.Label lblSeconds;
        private System.Windows.Forms.Label lblDisappear;
        internal System.Windows.Forms.RadioButton chkToolTip_1;
        internal System.Windows.Forms.RadioButton chkToolTip_3;
        private System.Windows.Forms.Label lblOpaqunes;
        private System.Windows.Forms.NumericUpDown txtOpaquenes;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    }
}
