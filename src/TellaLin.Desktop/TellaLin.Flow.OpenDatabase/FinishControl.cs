/*
 * The last wizard step. When the wizard finishes and "Yes" is selected, it saves the connection
 * passed in through Tag as the default, unless it runs in the designer.
 */
using System.Windows.Forms;
using TellaLin.Business.Client;
using TellaLin.Locale;

namespace TellaLin.Flow.OpenDatabase
{
    public class FinishControl : PrilaVia.Windows.AssistentControl
    {
        private Label label1;
        private Label lblSelectAsDefault;
        private Label label3;
        private RadioButton radSetAsDefault;
        private RadioButton radNoDefault;
        public FinishControl() : base("TpFlow")
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null when Tag is unset or holds another type.
        /// </summary>
        public TellaLin.Module.Infrastructure.DatabaseProvider.ITellaLinConnection Connection => Tag as TellaLin.Module.Infrastructure.DatabaseProvider.ITellaLinConnection;

        private void OnFinish()
        {
            if (DesignMode)
            {
                return;
            }
            // Nothing is saved without a connection, even when "Yes" is checked.
            if (radSetAsDefault.Checked && Connection != null)
            {
                ClientFactory.TelviLiaProvider.SaveConnection(Connection);
            }
        }

        private void InitializeComponent()
        {
            label1 = new Label();
            lblSelectAsDefault = new Label();
            label3 = new Label();
            radSetAsDefault = new RadioButton();
            radNoDefault = new RadioButton();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label1.Location = new System.Drawing.Point(8, 189);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(360, 16);
            label1.TabIndex = 1;
            label1.Text = @"Die Datenbank kann jetzt von TellaLin verwendet werden. ";
            // 
            // lblSelectAsDefault
            // 
            lblSelectAsDefault.AutoSize = true;
            lblSelectAsDefault.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblSelectAsDefault.Location = new System.Drawing.Point(8, 16);
            lblSelectAsDefault.Name = "lblSelectAsDefault";
            lblSelectAsDefault.Size = new System.Drawing.Size(350, 16);
            lblSelectAsDefault.TabIndex = 1;
            lblSelectAsDefault.Text = @"Do you want to select this database connection as default?";
            // 
            // label3
            // 
            label3.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label3.Location = new System.Drawing.Point(240, 214);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(228, 16);
            label3.TabIndex = 1;
            label3.Text = @"Muster Softwarehaus";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // radSetAsDefault
            // 
            radSetAsDefault.AutoSize = true;
            radSetAsDefault.Checked = true;
            radSetAsDefault.Font = new System.Drawing.Font("Arial", 9F);
            radSetAsDefault.Location = new System.Drawing.Point(34, 80);
            radSetAsDefault.Name = "radSetAsDefault";
            radSetAsDefault.Size = new System.Drawing.Size(223, 19);
            radSetAsDefault.TabIndex = 2;
            radSetAsDefault.TabStop = true;
            radSetAsDefault.Text = @"Yes, select this database as default.";
            radSetAsDefault.UseVisualStyleBackColor = true;
            // 
            // radNoDefault
            // 
            radNoDefault.AutoSize = true;
            radNoDefault.Font = new System.Drawing.Font("Arial", 9F);
            radNoDefault.Location = new System.Drawing.Point(34, 105);
            radNoDefault.Name = "radNoDefault";
            radNoDefault.Size = new System.Drawing.Size(215, 19);
            radNoDefault.TabIndex = 2;
            radNoDefault.Text = @"No, don't touch my default settings.";
            radNoDefault.UseVisualStyleBackColor = true;
            // 
            // FinishControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            CanFinishAssistent = true;
            Controls.Add(radNoDefault);
            Controls.Add(radSetAsDefault);
            Controls.Add(label1);
            Controls.Add(lblSelectAsDefault);
            Controls.Add(label3);
            IsNextStepEnabled = false;
            LocalizationSource = "OpenDatabase";
            Name = "FinishControl";
            StepName = "Vorgang abgeschlossen";
            DoFinish += OnFinish;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
