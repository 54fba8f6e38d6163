/*
 * Reads sub-report entries from a configuration section, each a required key and rdlc file. The
 * collection creates these elements while the section loads and looks them up by Key.
 */
using System.Configuration;

namespace TellaLin.UIDataModel.Reports
{
	/// <summary>
	/// A sub-report: the name the main report uses for it and its rdlc file.
	/// </summary>
	public class SubReportElement : ConfigurationElement
	{
		[ConfigurationProperty("key", DefaultValue = "", IsRequired = true, IsKey = true)]
		public string Key
		{
			get { return (string)base["key"]; }
			set { base["key"] = value; }
		}

		[ConfigurationProperty("file", DefaultValue = "", IsRequired = true)]
		public string File
		{
			get { return (string)base["file"]; }
			set { base["file"] = value; }
		}
	}

	public class SubReportCollection : ConfigurationElementCollection
	{
		protected override ConfigurationElement CreateNewElement()
		{
			return new SubReportElement();
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			// The cast holds because CreateNewElement only builds SubReportElement instances.
			return ((SubReportElement)element).Key;
		}
	}
}
