namespace TellaLin.CommonDialogs.Common.Controls
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using PrilaVia.Utils.IoC;
    using TellaLin.Core.Services.HolidayService.Dto;
    using TellaLin.Core.Services.ProfileService.Dto;
    using TellaLin.Core.Wcf.Client;
    using TellaLin.Core.Wcf.Client.HolidayService;
    using TellaLin.Core.Wcf.Client.UserProfileService;
    using TellaLin.Locale;
    using TellaLin.TelviLia.Controls.Core;

    /// <summary>
    /// Pair of combo boxes for country and region that decide which holidays apply. The first
    /// country entry, with id Guid.Empty, means no holiday calculation.
    /// </summary>
    public class HolidaySelectionControl : LocalizedControl
    {
        /// <summary>
        /// resources enum
        /// </summary>
        private enum Resources
        {
            /// <summary>
            /// The no holiday calculation
            /// </summary>
            NoHolidayCalculation
        }

        /// <summary>
        /// The event handler when selection changed
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// The identity ID
        /// </summary>
        private Guid userId;

        /// <summary>
        /// The components.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// The district combo box.
        /// </summary>
        private System.Windows.Forms.ComboBox cboDistrict;

        /// <summary>
        /// The country combo box.
        /// </summary>
        private System.Windows.Forms.ComboBox cboCountry;

        /// <summary>
        /// The country binding.
        /// </summary>
        private System.Windows.Forms.BindingSource countryBinding;

        /// <summary>
        /// The district binding.
        /// </summary>
        private System.Windows.Forms.BindingSource districtBinding;

        /// <summary>
        /// Initializes a new instance of the <see cref="HolidaySelectionControl"/> class.
        /// </summary>
        public HolidaySelectionControl()
            : base("TpCommonDialogs")
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the selected country identifier.
        /// </summary>
        /// <value>
        /// The selected country identifier.
        /// </value>
        public Guid SelectedCountryId
        {
            // Returns Guid.Empty when nothing is selected or the value is not a Guid. That is the
            // same id as the "no holiday calculation" entry.
            get => this.cboCountry.SelectedValue is Guid ? (Guid)this.cboCountry.SelectedValue : Guid.Empty;
            set => this.cboCountry.SelectedValue = value;
        }

        /// <summary>
        /// Gets or sets the selected region identifier.
        /// </summary>
        /// <value>
        /// The selected region identifier.
        /// </value>
        public Guid SelectedRegionId
        {
            get => this.cboDistrict.SelectedValue is Guid ? (Guid)this.cboDistrict.SelectedValue : Guid.Empty;
            set => this.cboDistrict.SelectedValue = value;
        }

        /// <summary>
        /// Gets the selected country.
        /// </summary>
        /// <value>
        /// The selected country.
        /// </value>
        public CountryDto SelectedCountry => this.cboCountry.Items.Cast<CountryDto>().FirstOrDefault(c => c.Id == this.SelectedCountryId);

        /// <summary>
        /// Gets the selected region.
        /// </summary>
        /// <value>
        /// The selected region.
        /// </value>
        public RegionDto SelectedRegion => this.cboDistrict.Items.Cast<RegionDto>().FirstOrDefault(c => c.Id == this.SelectedRegionId);

        /// <summary>
        /// Initializes the user part of the user control
        /// </summary>
        /// <param name="identityIdParam">The identity ID</param>
        public void Initialize(Guid identityIdParam)
        {
            // Must be set before OnLoad runs, because OnLoad loads the profile of this user.
            this.userId = identityIdParam;
            // Loads at once instead of waiting for the Load event. The guard in OnLoad then makes
            // the later Load event do nothing.
            this.OnLoad(this, null);
        }

        /// <summary>
        /// Called when [load].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnLoad(object sender, EventArgs e)
        {
            // Once countries are bound, further calls return early, so a later Initialize with
            // another user does not reload the data.
            if (this.DesignMode || this.cboCountry.Items.Count > 0)
            {
                return;
            }

            // get current authentification
            var authentication = TpClientServiceLocator.Authentication;

            var holidayServiceDelegate = IoC.Kernel.Get<HolidayServiceDelegate>();
            var userProfileServiceDelegate = IoC.Kernel.Get<UserProfileServiceDelegate>();

            BindingList<CountryDto> countries = null;
            BindingList<UserProfileDetailsDto> userDetails = null;

            holidayServiceDelegate.Invoke(s => countries = new BindingList<CountryDto>(s.GetCountries(out var fault, authentication)));
            userProfileServiceDelegate.Invoke(s => userDetails = new BindingList<UserProfileDetailsDto>(s.LoadUserProfileDetails(out var fault, authentication, new[] { this.userId })));

            // If either call gives no data, or the profile list is empty, both combos stay unbound
            // and a later call will try again.
            if (countries != null && userDetails != null && userDetails.Any())
            {
                // Index 0 is the "no holiday calculation" choice. It has an empty region list, so
                // choosing it clears the regions.
                countries.Insert(0, new CountryDto { Id = Guid.Empty, Name = this.Reader.GetRegisteredString(this, Resources.NoHolidayCalculation), Regions = new System.Collections.Generic.List<RegionDto>() });
                this.countryBinding.SuspendBinding();
                this.countryBinding.DataSource = countries;
                this.countryBinding.ResumeBinding();

                this.districtBinding.SuspendBinding();
                // Regions are cleared here and refilled when the country selection changes.
                this.districtBinding.DataSource = null;
                this.districtBinding.ResumeBinding();

                // Setting the country first raises OnChangeCountry, which fills the regions. Only
                // then can the region below be selected.
                this.cboCountry.SelectedValue = userDetails[0].Country?.Id ?? Guid.Empty;
                // A profile with no region maps to Guid.Empty.
                this.cboDistrict.SelectedValue = userDetails[0].Region?.Id ?? Guid.Empty;
            }
        }

        /// <summary>
        /// Called when [change country].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnChangeCountry(object sender, EventArgs e)
        {
            var selectedCountry = this.cboCountry.SelectedItem as CountryDto;
            // The selected item is null while the binding is being replaced, so nothing changes
            // then.
            if (selectedCountry == null)
            {
                return;
            }

            // The "no holiday calculation" entry always gets an empty list rather than its own
            // Regions.
            this.districtBinding.DataSource = selectedCountry.Id != Guid.Empty ? selectedCountry.Regions : new System.Collections.Generic.List<RegionDto>();
            // Raised for both combos, so listeners see one event for a country change and another
            // for the region change that may follow.
            if (this.SelectionChanged != null)
            {
                this.SelectionChanged(sender, e);
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the CboDistrict control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void cboDistrict_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.SelectionChanged != null)
            {
                this.SelectionChanged(sender, e);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            this.cboDistrict = new System.Windows.Forms.ComboBox();
            this.districtBinding = new System.Windows.Forms.BindingSource(this.components);
            this.cboCountry = new System.Windows.Forms.ComboBox();
            this.countryBinding = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.districtBinding)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.countryBinding)).BeginInit();
            this.SuspendLayout();
            // 
            // cboDistrict
            // 
            this.cboDistrict.DataSource = this.districtBinding;
            this.cboDistrict.DisplayMember = "Name";
            this.cboDistrict.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDistrict.DropDownWidth = 230;
            this.cboDistrict.FormattingEnabled = true;
            this.cboDistrict.Location = new System.Drawing.Point(0, 27);
            this.cboDistrict.Margin = new System.Windows.Forms.Padding(12, 11, 12, 11);
            this.cboDistrict.Name = "cboDistrict";
            this.cboDistrict.Size = new System.Drawing.Size(230, 24);
            this.cboDistrict.TabIndex = 3;
            this.cboDistrict.ValueMember = "Id";
            this.cboDistrict.SelectedIndexChanged += this.cboDistrict_SelectedIndexChanged;
            // 
            // districtBinding
            // 
            this.districtBinding.DataSource = typeof(System.Collections.Generic.List<RegionDto>);
            // 
            // cboCountry
            // 
            this.cboCountry.DataSource = this.countryBinding;
            this.cboCountry.DisplayMember = "Name";
            this.cboCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCountry.DropDownWidth = 230;
            this.cboCountry.FormattingEnabled = true;
            this.cboCountry.Location = new System.Drawing.Point(0, 0);
            this.cboCountry.Margin = new System.Windows.Forms.Padding(12, 11, 12, 11);
            this.cboCountry.Name = "cboCountry";
            this.cboCountry.Size = new System.Drawing.Size(230, 24);
            this.cboCountry.TabIndex = 2;
            this.cboCountry.ValueMember = "Id";
            this.cboCountry.SelectedIndexChanged += this.OnChangeCountry;
            // 
            // countryBinding
            // 
            this.countryBinding.DataSource = typeof(System.Collections.Generic.List<CountryDto>);
            // 
            // HolidaySelectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cboDistrict);
            this.Controls.Add(this.cboCountry);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "HolidaySelectionControl";
            this.Size = new System.Drawing.Size(231, 54);
            this.Load += this.OnLoad;
            ((System.ComponentModel.ISupportInitialize)(this.districtBinding)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.countryBinding)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
