// Plain stand-in for the Microsoft.Reporting.WinForms report renderer: holds the report definition,
// its parameters and data sources; Render writes the data sources as tab-separated tables.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    public class LocalReport
    {
        private XDocument definition;
        private readonly Dictionary<string, XDocument> subreports = new Dictionary<string, XDocument>();
        private readonly Dictionary<string, string> parameters = new Dictionary<string, string>();

        public LocalReport()
        {
            DataSources = new ReportDataSourceCollection();
        }

        public bool EnableExternalImages { get; set; }

        public ReportDataSourceCollection DataSources { get; private set; }

        public void SetBasePermissionsForSandboxAppDomain(PermissionSet permissions)
        {
        }

        public void LoadReportDefinition(TextReader report)
        {
            definition = XDocument.Load(report);
        }

        public void LoadSubreportDefinition(string reportName, TextReader report)
        {
            subreports[reportName] = XDocument.Load(report);
        }

        /// <summary>The parameters the report definition declares.</summary>
        public IList<ReportParameterInfo> GetParameters()
        {
            if (definition == null)
                return new List<ReportParameterInfo>();
            return definition.Descendants().Where(e => e.Name.LocalName == "ReportParameter")
                .Select(e => new ReportParameterInfo((string)e.Attribute("Name"))).ToList();
        }

        public void SetParameters(ReportParameter parameter)
        {
            // Only the first value is kept, so a multi-value parameter loses every value after the
            // first one.
            parameters[parameter.Name] = parameter.Values.FirstOrDefault();
        }

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            foreach (var parameter in parameters)
                SetParameters(parameter);
        }

        /// <summary>
        /// format and deviceInfo are ignored, and the output is always the tab-separated text,
        /// whatever format is asked for.
        /// </summary>
        public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding, out string fileNameExtension, out string[] streams, out Warning[] warnings)
        {
            var text = new StringBuilder();
            foreach (var parameter in parameters)
                text.Append(parameter.Key).Append('\t').Append(parameter.Value).AppendLine();
            foreach (var source in DataSources)
            {
                text.AppendLine().AppendLine(source.Name);
                var rows = (source.Value as System.Collections.IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
                var properties = rows.Count == 0 ? new System.Reflection.PropertyInfo[0] : rows[0].GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0).ToArray();
                text.AppendLine(string.Join("\t", properties.Select(p => p.Name)));
                foreach (var row in rows)
                    text.AppendLine(string.Join("\t", properties.Select(p => p.GetValue(row, null))));
            }
            mimeType = "text/tab-separated-values";
            encoding = "utf-8";
            fileNameExtension = "txt";
            streams = new string[0];
            warnings = new Warning[0];
            return Encoding.UTF8.GetBytes(text.ToString());
        }
    }

    public class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }
}
