// Plain stand-in for the Microsoft.Reporting.WinForms report renderer: report parameters, data sources, warnings.
using System.Collections.Generic;

namespace Microsoft.Reporting.WinForms
{
    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Values = new List<string> { value };
        }

        public string Name { get; set; }

        /// <summary>
        /// Values is a List&lt;string&gt; in this stub, unlike Microsoft.Reporting.WinForms, where
        /// ReportParameter.Values is a StringCollection.
        /// </summary>
        public List<string> Values { get; private set; }
    }

    public class ReportParameterInfo
    {
        public ReportParameterInfo(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class ReportDataSource
    {
        public ReportDataSource(string name, object dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }

        public string Name { get; set; }

        public object Value { get; set; }
    }

    public class Warning
    {
        public string Message { get; set; }
    }
}
