namespace TellaLin.CommonDialogs.Option.Controls
{
    partial class WatcherHandlingControl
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
            this.lblDays02 = new System.Windows.Forms.Label();
            this.txtProjectQuickSelection = new System.Windows.Forms.NumericUpDown();
            this.chkProjectQuickSelection = new System.Windows.Forms.CheckBox();
            this.lblDays01 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.watcherBinding)).BeginInit();
            this.Frame1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtProjectQuickSelection)).BeginInit();
            this.SuspendLayout();
            // 
            // watcherBinding
            // 
            this.watcherBinding.DataSource = typeof(TellaLin.Dao.Settings.INorneRexSettings);
            // 
            // Frame1
            // 
            this.Frame1.BackColor = System.Drawing.SystemColors.Control;
            this.Frame1.Controls.Add(this.lblDays02);
            this.Frame1.Controls.Add(this.txtProjectQuickSelection);
            this.Frame1.Controls.Add(this.chkProjectQuickSelection);
            this.Frame1.Controls.Add(this.lblDays01);
            this.Frame1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Frame1.Location = new System.Drawing.Point(3, 3);
            this.Frame1.Name = "Frame1";
            this.Frame1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Frame1.Size = new System.Drawing.Size(476, 198);
            this.Frame1.TabIndex = 2;
            this.Frame1.TabStop = false;
            this.Frame1.Text = "Handling";
            // 
            // lblDays02
            // 
            this.lblDays02.AutoSize = true;
            this.lblDays02.BackColor = System.Drawing.SystemColors.Control;
            this.lblDays02.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblDays02.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDays02.Location = new System.Drawing.Point(241, 69);
            this.lblDays02.Name = "lblDays02";
            this.lblDays02.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblDays02.Size = new System.Drawing.Size(31, 13);
            this.lblDays02.TabIndex = 8;
            this.lblDays02.Text = "Days";
            // 
            // txtProjectQuickSelection
            // 
            this.txtProjectQuickSelection.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.watcherBinding, "NumberOfQuickSelectedDays", true));
            this.txtProjectQuickSelection.Location = new System.Drawing.Point(189, 67);
            this.txtProjectQuickSelection.Maximum = new decimal(new int[] { 90, 0, 0, 0 });
            this.txtProjectQuickSelection.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.txtProjectQuickSelection.Name = "txtProjectQuickSelection";
            this.txtProjectQuickSelection.Size = new System.Drawing.Size(46, 20);
            this.txtProjectQuickSelection.TabIndex = 7;
            this.txtProjectQuickSelection.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // chkProjectQuickSelection
            // 
            this.chkProjectQuickSelection.BackColor = System.Drawing.SystemColors.Control;
            this.chkProjectQuickSelection.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkProjectQuickSelection.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.watcherBinding, "EnableProjectQuickSelection", true));
            this.chkProjectQuickSelection.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkProjectQuickSelection.Location = new System.Drawing.Point(15, 28);
            this.chkProjectQuickSelection.Name = "chkProjectQuickSelection";
            this.chkProjectQuickSelection.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkProjectQuickSelection.Size = new System.Drawing.Size(220, 38);
            this.chkProjectQuickSelection.TabIndex = 2;
            this.chkProjectQuickSelection.Text = "Project Quick Selection enabled";
            this.chkProjectQuickSelection.UseVisualStyleBackColor = false;
            this.chkProjectQuickSelection.CheckedChanged += new System.EventHandler(this.OnStateChange);
            // 
            // lblDays01
            // 
            this.lblDays01.BackColor = System.Drawing.SystemColors.Control;
            this.lblDays01.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblDays01.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDays01.Location = new System.Drawing.Point(37, 69);
            this.lblDays01.Name = "lblDays01";
            this.lblDays01.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblDays01.Size = new System.Drawing.Size(161, 18);
            this.lblDays01.TabIndex = 5;
            this.lblDays01.Text = "Show all projects of the last  ";
            // 
            // WatcherHandlingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Frame1);
            this.Name = "WatcherHandlingControl";
            this.Load += new System.EventHandler(this.OnLoad);
            this.OnOkEvent += new TellaLin.CommonDialogs.Core.OnOkDelegate(this.OnOk);
            ((System.ComponentModel.ISupportInitialize)(this.watcherBinding)).EndInit();
            this.Frame1.ResumeLayout(false);
            this.Frame1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtProjectQuickSelection)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.BindingSource watcherBinding;
        internal System.Windows.Forms.GroupBox Frame1;
        private System.Windows.Forms.NumericUpDown txtProjectQuickSelection;
        internal System.Windows.Forms.CheckBox chkProjectQuickSelection;
        internal System.Windows.Forms.Label lblDays01;
        internal System.Windows.Forms.Label lblDays02;
    }
}
