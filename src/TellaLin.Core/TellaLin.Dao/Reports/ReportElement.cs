using System;
using System.Configuration;
using System.Linq;
using TellaLin.Enums.Core;

namespace TellaLin.UIDataModel.Reports
{
	/// <summary>
	/// Configures a report.
	/// </summary>
	public class ReportElement : ConfigurationElement
	{
		/// <summary>
		/// The name of the report which is shown in the menu.
		/// </summary>
		/// <value></value>
		[ConfigurationProperty("name", DefaultValue = "", IsRequired = true)]
		public string Name
		{
			get { return (string)base["name"]; }
			set { base["name"] = value; }
		}
		
		/// <summary>
		/// The key of the report. It is used to identify it.
		/// </summary>
		[ConfigurationProperty("key", DefaultValue = "", IsRequired = true, IsKey = true)]
		public string Key
		{
			// Used by ReportCollection as the element key, so keys must be unique within one
			// reports section.
			get{return (string) base["key"];}
			set{base["key"]=value;}
		}

		/// <summary>
		/// The type, e.g. UserBased or ProjectBased.
		/// </summary>
		/// <value></value>
		[ConfigurationProperty("type", DefaultValue = "UserBased", IsRequired = true)]
		public ReportType Type
		{
			// The config string must match a ReportType name, since the configuration system
			// converts it to the enum.
			get { return (ReportType)base["type"]; }
			set { base["type"] = value; }
		}

		/// <summary>
		/// The file name to the rdlc file.
		/// </summary>
		/// <value></value>
		[ConfigurationProperty("file", DefaultValue = "", IsRequired = true)]
		public string File
		{
			get { return (string)base["file"]; }
			set { base["file"] = value; }
		}

		/// <summary>
		/// Required rights. A comma-seperated list of URC Rights.
		/// </summary>
		/// <value></value>
		[ConfigurationProperty("roles", DefaultValue = "", IsRequired = false)]
		public string Roles
		{
			get { return (string)base["roles"]; }
			set { base["roles"] = value; }
		}

		/// <summary>
		/// Display in a separate window.
		/// </summary>
		[ConfigurationProperty("separate", DefaultValue = false, IsRequired = false)]
		public bool Separate
		{
			get { return (bool)base["separate"]; }
			set { base["separate"] = value; }
		}

		/// <summary>
		/// The report also lists the time entries of its period, whatever its type.
		/// </summary>
		[ConfigurationProperty("details", DefaultValue = false, IsRequired = false)]
		public bool Details
		{
			get { return (bool)base["details"]; }
			set { base["details"] = value; }
		}


		/// <summary>
		/// The product lines the report is offered for, a comma-separated list of ProductLine names.
		/// </summary>
		[ConfigurationProperty("productLines", DefaultValue = "", IsRequired = false)]
		public string ProductLinesList
		{
			get { return (string)base["productLines"]; }
			set { base["productLines"] = value; }
		}

		public ProductLine[] ProductLines
		{
			get { return ProductLinesList.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(p => (ProductLine)Enum.Parse(typeof(ProductLine), p.Trim())).ToArray(); }
		}

		/// <summary>
		/// The sub-reports the report definition refers to.
		/// </summary>
		[ConfigurationProperty("subReports", IsRequired = false)]
		public SubReportCollection SubReports
		{
			get { return (SubReportCollection)base["subReports"]; }
		}

		/// <summary>
		/// Allows access to the roles as a string array.
		/// </summary>
		public string[] RolesArray
		{
			// An empty Roles value yields a one-item array that holds an empty string, not an
			// empty array.
			get
			{
				string[] roles = Roles.Split(',');
				string[] result = new string[roles.Length];

				for (int i = 0; i < roles.Length; i++)
				{
					// Whitespace around commas is dropped, so "View, Edit" gives "View" and
					// "Edit".
					result[i] = roles[i].Trim();
				}
				return result;

			}
		}
	  
	}
}
