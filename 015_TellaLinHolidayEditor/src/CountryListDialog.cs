/*
 * Lets the user pick several countries from a list the caller passes in, and hands back the picks
 * after the dialog closes with OK.
 */
using System;
using PrilaVia.Model.PublicHolidays;
using TellaLin.Locale;
using System.Collections.Generic;

namespace TellaLin.HolidayEditor {
    public partial class CountryListDialog : LocalizedForm {
        public CountryListDialog():base("HolidayEditor") {
            this.InitializeComponent();
        }

        /// <summary>
        /// The list is only stored here and OnLoad binds it, so a dialog built with the
        /// parameterless constructor binds null.
        /// </summary>
        public CountryListDialog(List<Country> countriesParam)
            : base("HolidayEditor")  {
            this.countries = countriesParam;
            this.InitializeComponent();
        }

        private void OnOk(object sender, EventArgs e) {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void OnCancel(object sender, EventArgs e) {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void OnLoad(object sender, EventArgs e) {
            if (this.DesignMode) {
                return;
            }
            this.countryBinding.DataSource = this.countries;
            this.countryBinding.ResetBindings(false);
        }

        /// <summary>
        /// Builds a fresh list on each read from the ListBox's selected items. Extended
        /// multi-selection allows several; the list is empty when nothing is selected.
        /// </summary>
        public List<Country> SelectedCountries {
            get {
                List<Country> collection = new List<Country>();
                foreach (Country country in this.lstCountries.SelectedItems) {
                    collection.Add(country);
                }
                return collection;
            }
        }
    }
}
