/*
 * Edits the name of a district, and for a country also its culture, by writing straight into the
 * object handed to the constructor. Callers read that same object back through GetData after OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TellaLin.CommonDialogs.Core;
using PrilaVia.Model.PublicHolidays;
using PrilaVia.Model;
using TellaLin.Utils;
using System.Threading;
using System.Globalization;

namespace TellaLin.HolidayEditor {
    public partial class DistrictForm : TellaLin.CommonDialogs.Core.TellaLinForm{
        enum Resources {
            FormatError
        }

        private readonly IDistrict district;

        public DistrictForm() {
            this.InitializeComponent();
        }    

        public DistrictForm(IDistrict pDistrict) : this() {
            this.district = pDistrict;
        }

        private void okButton_Click(object sender, EventArgs e) {
            try {
                district.Name = this.districtName.Text;
                ICountry country = district as ICountry;
                if(country != null) {
                    country.Culture = ((CultureInfo)cboCulture.SelectedItem).Name;
                }
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch(FormatException) {
                // A FormatException during the assignments shows a localized message and leaves
                // the dialog open.
                ApplicationHelper.ShowInformation(this, base.Reader, Resources.FormatError);
            }
        }

        public IDistrict GetData() {
            return district;
        }

        /// <summary>
        /// Fills the list with every culture and preselects the one named by the country's Culture.
        /// This works because CultureInfo equality compares names, not instances. Culture controls
        /// show only for countries. OK is enabled only for the "Full" role, so other users can view
        /// but not save.
        /// </summary>
        private void DistrictForm_Load(object sender, EventArgs e) {
            this.cboCulture.Items.Clear();
            this.cboCulture.Items.AddRange(CultureInfo.GetCultures(CultureTypes.AllCultures));
            ICountry country = district as ICountry;
            if(country != null) {
                this.cboCulture.SelectedItem = new CultureInfo(country.Culture);
                this.cboCulture.Visible = true;
                this.lblCulture.Visible = true;
            }
            else {
                this.cboCulture.Visible = false;
                this.lblCulture.Visible = false;
            }
            this.districtName.Text = district.Name ?? "";
            this.okButton.Enabled = Thread.CurrentPrincipal.IsInRole("Full");
        }

        private void OnCancel(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
