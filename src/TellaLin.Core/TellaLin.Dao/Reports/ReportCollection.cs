/*
 * Lets the configuration system read a list of report elements keyed by each element's Key and
 * look one up by that key.
 */
using System.Configuration;

namespace TellaLin.UIDataModel.Reports
{
	public class ReportCollection : ConfigurationElementCollection
	{

		#region ConfigurationElementCollection Members

		protected override ConfigurationElement CreateNewElement()
		{
			return new ReportElement();
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			ReportElement reportElement = element as ReportElement;
			if (reportElement != null)
			{
				return reportElement.Key;
			}

			// An element that is not a ReportElement has no key to offer, so it is rejected.
			throw new System.ArgumentException("The element is not a report element.", "element");
		}

		/// <summary>
		/// Gets a report element with the specified key
		/// </summary>
		/// <value></value>
		new public ReportElement this[string index]
		{
			// Returns null when no element has this key.
			get { return BaseGet(index) as ReportElement; }
		}
		#endregion
	}

}
