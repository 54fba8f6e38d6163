namespace TellaLin.TelviLia.Content
{
    partial class WebContent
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
            this.webContentLayout = new System.Windows.Forms.TableLayoutPanel();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.flowLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.cmdClose = new System.Windows.Forms.Button();
            this.webContentLayout.SuspendLayout();
            this.flowLayout.SuspendLayout();
            this.SuspendLayout();
            //
            // webContentLayout
            //
            this.webContentLayout.BackColor = System.Drawing.SystemColors.Control;
            this.webContentLayout.ColumnCount = 1;
            this.webContentLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.webContentLayout.Controls.Add(this.webBrowser, 0, 1);
            this.webContentLayout.Controls.Add(this.flowLayout, 0, 0);
            this.webContentLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webContentLayout.Location = new System.Drawing.Point(0, 0);
            this.webContentLayout.Name = "webContentLayout";
            this.webContentLayout.RowCount = 2;
            this.webContentLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.webContentLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.webContentLayout.Size = new System.Drawing.Size(318, 191);
            this.webContentLayout.TabIndex = 0;
            //
            // webBrowser
            //
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(3, 31);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(312, 157);
            this.webBrowser.TabIndex = 0;
            //
            // flowLayout
            //
            this.flowLayout.BackColor = System.Drawing.SystemColors.Info;
            this.flowLayout.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flowLayout.Controls.Add(this.cmdClose);
            this.flowLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayout.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayout.Location = new System.Drawing.Point(0, 0);
            this.flowLayout.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayout.Name = "flowLayout";
            this.flowLayout.Padding = new System.Windows.Forms.Padding(3, 0, 0, 3);
            this.flowLayout.Size = new System.Drawing.Size(318, 28);
            this.flowLayout.TabIndex = 1;
            //
            // cmdClose
            //
            this.cmdClose.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.cmdClose.Location = new System.Drawing.Point(238, 2);
            this.cmdClose.Margin = new System.Windows.Forms.Padding(2, 2, 0, 2);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(75, 22);
            this.cmdClose.TabIndex = 0;
            this.cmdClose.Text = "&Close";
            this.cmdClose.UseVisualStyleBackColor = false;
            this.cmdClose.Click += new System.EventHandler(this.OnClose);
            //
            // WebContent
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.webContentLayout);
            this.Name = "WebContent";
            this.Size = new System.Drawing.Size(318, 191);
            this.webContentLayout.ResumeLayout(false);
            this.flowLayout.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel webContentLayout;
        private System.Windows.Forms.WebBrowser webBrowser;
        private System.Windows.Forms.FlowLayoutPanel flowLayout;
        private System.Windows.Forms.Button cmdClose;
    }
}
