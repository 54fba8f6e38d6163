using System.Configuration;

namespace TellaLin.UIDataModel.Reports
{
	/// <summary>
	/// Manages all available reports and configures the reports plugin dir.
	/// </summary>
	public class ReportsSection : ConfigurationSection
	{
		/// <summary>
		/// The handle for the ReportsSection.
		/// </summary>
		public const string Section = "uipReports";

		/// <summary>
		/// Gets or sets the reports
		/// </summary>
		/// <value>The reports.</value>
		[ConfigurationProperty("Reports", IsDefaultCollection = true)]
		public ReportCollection Reports
		{
			// As the default collection, report elements sit directly inside the section element
			// in the config file.
			get { return (ReportCollection)base["Reports"]; }
			set { base["Reports"] = value; }
		}

		/// <summary>
		/// The definition for reports.
		/// </summary>
		[ConfigurationProperty("reportDefinition", IsRequired = true, IsKey = false,
			DefaultValue = "")]
		public string ReportDefinition
		{
			get { return (string)this["reportDefinition"]; }
			set { this["reportDefinition"] = value; }
		}
	}
}
