/*
 * A modal dialog lists the countries passed to its constructor in a multi-select list box, shown
 * by their Name through a BindingSource. The data is bound in OnLoad. After the dialog closes with
 * OK, SelectedCountries returns the highlighted items, while Ok and Cancel only set DialogResult
 * and close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrilaVia.Model.PublicHolidays;
using CtrlState;
using TellaLin.Locale;

namespace TellaLin.HolidayEditor
{
    public class CountryListDialog : LocalizedForm
    {
        private readonly List<ICountry> countries;

        private IContainer components;
        private TableLayoutPanel mainLayout;
        private TableLayoutPanel commandPanel;
        public Button cmdOk;
        public Button cmdCancel;
        private ControlStateExtender controlState;
        private GroupBox groupCountries;
        private ListBox lstCountries;
        private BindingSource countryBinding;

        /// <summary>
        /// Leaves countries unset, so OnLoad binds nothing useful.
        /// </summary>
        public CountryListDialog()
            : base("HolidayEditor")
        {
            InitializeComponent();
        }

        public CountryListDialog(List<ICountry> countriesParam)
            : base("HolidayEditor")
        {
            countries = countriesParam;

            InitializeComponent();
        }

        private void OnOk(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;

            Close();
        }

        private void OnCancel(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;

            Close();
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // In design mode the binding keeps the type-only data source set in
            // InitializeComponent.
            if (DesignMode)
            {
                return;
            }

            countryBinding.DataSource = countries;

            // Passing false tells bound controls to reread the items without rereading their
            // schema.
            countryBinding.ResetBindings(false);
        }

        /// <summary>
        /// A new list is built on each read from the current selection, and it is empty when
        /// nothing is selected.
        /// </summary>
        public List<ICountry> SelectedCountries
        {
            get
            {
                var selectedCountries = new List<ICountry>();

                foreach (ICountry country in lstCountries.SelectedItems)
                {
                    selectedCountries.Add(country);
                }

                return selectedCountries;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof (CountryListDialog));
            mainLayout = new TableLayoutPanel();
            commandPanel = new TableLayoutPanel();
            cmdOk = new Button();
            cmdCancel = new Button();
            groupCountries = new GroupBox();
            lstCountries = new ListBox();
            controlState = new ControlStateExtender();
            countryBinding = new BindingSource(components);
            mainLayout.SuspendLayout();
            commandPanel.SuspendLayout();
            groupCountries.SuspendLayout();
            ((ISupportInitialize) countryBinding).BeginInit();
            SuspendLayout();
            // 
            // mainLayout
            // 
            mainLayout.ColumnCount = 1;
            mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            controlState.SetControlKey(mainLayout, "mainLayout");
            mainLayout.Controls.Add(commandPanel, 0, 1);
            mainLayout.Controls.Add(groupCountries, 0, 0);
            mainLayout.Dock = DockStyle.Fill;
            mainLayout.Location = new Point(0, 0);
            mainLayout.Name = "mainLayout";
            mainLayout.RowCount = 2;
            mainLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            mainLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            mainLayout.Size = new Size(424, 249);
            mainLayout.TabIndex = 0;
            // 
            // commandPanel
            // 
            commandPanel.ColumnCount = 3;
            commandPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            commandPanel.ColumnStyles.Add(new ColumnStyle());
            commandPanel.ColumnStyles.Add(new ColumnStyle());
            controlState.SetControlKey(commandPanel, "commandPanel");
            commandPanel.Controls.Add(cmdOk, 1, 0);
            commandPanel.Controls.Add(cmdCancel, 2, 0);
            commandPanel.Dock = DockStyle.Fill;
            commandPanel.Location = new Point(9, 208);
            commandPanel.Margin = new Padding(9);
            commandPanel.Name = "commandPanel";
            commandPanel.RowCount = 1;
            commandPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            commandPanel.Size = new Size(406, 32);
            commandPanel.TabIndex = 0;
            // 
            // cmdOk
            // 
            cmdOk.BackColor = SystemColors.Control;
            controlState.SetControlKey(cmdOk, "cmdOk");
            cmdOk.Cursor = Cursors.Default;
            cmdOk.ForeColor = SystemColors.ControlText;
            cmdOk.Location = new Point(235, 3);
            cmdOk.Name = "cmdOk";
            cmdOk.RightToLeft = RightToLeft.No;
            cmdOk.Size = new Size(81, 25);
            cmdOk.TabIndex = 32;
            cmdOk.Text = "&Ok";
            cmdOk.UseVisualStyleBackColor = false;
            cmdOk.Click += OnOk;
            // 
            // cmdCancel
            // 
            cmdCancel.BackColor = SystemColors.Control;
            controlState.SetControlKey(cmdCancel, "cmdCancel");
            cmdCancel.Cursor = Cursors.Default;
            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.ForeColor = SystemColors.ControlText;
            cmdCancel.Location = new Point(322, 3);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.RightToLeft = RightToLeft.No;
            cmdCancel.Size = new Size(81, 25);
            cmdCancel.TabIndex = 33;
            cmdCancel.Text = "&Cancel";
            cmdCancel.UseVisualStyleBackColor = false;
            cmdCancel.Click += OnCancel;
            // 
            // groupCountries
            // 
            controlState.SetControlKey(groupCountries, "groupCountries");
            groupCountries.Controls.Add(lstCountries);
            groupCountries.Dock = DockStyle.Fill;
            groupCountries.Location = new Point(9, 9);
            groupCountries.Margin = new Padding(9);
            groupCountries.Name = "groupCountries";
            groupCountries.Size = new Size(406, 181);
            groupCountries.TabIndex = 1;
            groupCountries.TabStop = false;
            groupCountries.Text = "Countries";
            // 
            // lstCountries
            // 
            controlState.SetControlKey(lstCountries, "lstCountries");
            lstCountries.DataSource = countryBinding;
            lstCountries.DisplayMember = "Name";
            lstCountries.Dock = DockStyle.Fill;
            lstCountries.FormattingEnabled = true;
            lstCountries.Location = new Point(3, 16);
            lstCountries.Name = "lstCountries";
            lstCountries.SelectionMode = SelectionMode.MultiExtended;
            lstCountries.Size = new Size(400, 160);
            lstCountries.TabIndex = 0;
            // 
            // controlState
            // 
            controlState.Section = "UserProfileDialog";
            // 
            // countryBinding
            // 
            countryBinding.AllowNew = false;
            countryBinding.DataSource = typeof (List<ICountry>);
            // 
            // CountryListDialog
            // 
            AcceptButton = cmdOk;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cmdCancel;
            ClientSize = new Size(424, 249);
            controlState.SetControlKey(this, "LocalizedForm");
            Controls.Add(mainLayout);
            Icon = (Icon) resources.GetObject("$this.Icon");
            Name = "CountryListDialog";
            Text = "Countries";
            Load += OnLoad;
            mainLayout.ResumeLayout(false);
            commandPanel.ResumeLayout(false);
            groupCountries.ResumeLayout(false);
            ((ISupportInitialize) countryBinding).EndInit();
            ResumeLayout(false);
        }
    }
}
