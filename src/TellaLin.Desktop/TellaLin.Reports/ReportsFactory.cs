using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Xml;
using System.Xml.XPath;
using TellaLin.UIDataModel.Reports;
using TellaLin.UIDataModel.Settings;
using TellaLin.Utils;
using TellaLin.Wpf.Common.UI.Configuration;

namespace TellaLin.Reports
{
	public class ReportsFactory
	{		
		static string StartUpPath
		{
			get
			{
				// CodeBase is a file URI; its local path gives the folder of this assembly.
				Uri u = new Uri(typeof(ReportsFactory).Assembly.CodeBase);
				return Path.GetDirectoryName(u.LocalPath);
			}
		}

		// Kept apart so LoadRawReport compiles where WPF is missing (Mono) and only pack URIs need it.
		static Stream PackStream(string fileName) => Application.GetResourceStream(new Uri(fileName)).Stream;

		static XmlDocument LoadRawReport(string fileName)
		{
			XmlDocument doc;
			string xmlString;

			// Report is pre-defined and in the TellaLin.Reports (this) assembly
			if (fileName.StartsWith("pack://"))
			{
				StreamReader sr = new StreamReader( PackStream(fileName) );
				doc = new XmlDocument();
				xmlString = sr.ReadToEnd();
				// Text is translated before parsing, so translated strings must stay well-formed
				// XML.
				xmlString = StringHelper.Translate(xmlString);
				doc.LoadXml(xmlString);
				return doc;
			}

			var registry = IoC.Kernel.Get<IClientRegistry>();
			string fileInStartFolder = Path.Combine(StartUpPath, fileName);
			string fileInReportsFolder = Path.Combine(registry.ReportsFolder, fileName);

			// The program folder wins over the configured reports folder; if neither holds the
			// file, the name is read as given, relative to the current directory, and a missing
			// file throws.
			if (File.Exists(fileInStartFolder))
			{
				fileName = fileInStartFolder;
			}
			else if (File.Exists(fileInReportsFolder))
			{
				fileName = fileInReportsFolder;
			}

			doc = new XmlDocument();
			xmlString = File.ReadAllText(fileName);
			xmlString = StringHelper.Translate(xmlString);

			doc.LoadXml(xmlString);

			return doc;
		}

		/// <summary>
		/// Loads the report definition (typically an .xml file) into a System.IO.TextReader.
		/// Translates the report definition to the current locale.
		/// </summary>
		/// <param name="report">The report element whose file is loaded.</param>
		/// <returns>A TextReader with the report.</returns>
		public static TextReader GetReport(ReportElement report)
		{
			XmlDocument doc = LoadRawReport(report.File);
			return AmendReportDefinition(doc);
		}

		public static Dictionary<string, TextReader> GetSubReports(ReportElement report)
		{
			if (report.SubReports.Count == 0)
			{
				return new Dictionary<string, TextReader>();
			}
			Dictionary<string, TextReader> subReports = new Dictionary<string, TextReader>();
			foreach (SubReportElement subReport in report.SubReports)
			{
				XmlDocument doc = LoadRawReport(subReport.File);
				// A duplicate sub-report key makes Add throw.
				subReports.Add(subReport.Key, AmendReportDefinition(doc));
			}
			return subReports;
		}

		static TextReader AmendReportDefinition(XmlDocument document)
		{
			string definition;
			// Without the uipReports section the language is left untouched, but the version is
			// still stamped.
			ReportsSection section = ConfigurationManager.GetSection("uipReports") as ReportsSection;
			if (section != null)
			{
				XPathNavigator nav = document.CreateNavigator();
				XmlNamespaceManager ns = new XmlNamespaceManager(nav.NameTable);
				ns.AddNamespace("r", document.DocumentElement.NamespaceURI);
				XPathNodeIterator languageNodes = nav.Select("//r:Report/r:Language", ns);
				CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
				// LCID 4096 is the value .NET reports for custom or unrecognized cultures, so such
				// a culture is reduced to its two-letter language.
				if (culture.LCID == 4096)
				{
					// must use neutral culture here because WReport won't accept a culture that has region or any other details
					culture = new CultureInfo(culture.TwoLetterISOLanguageName);
				}
				// An existing Language element is overwritten; otherwise one is added in the
				// report designer namespace.
				if (languageNodes.MoveNext())
				{
					languageNodes.Current.SetValue(culture.Name);
				}
				else
				{
					XPathNodeIterator reportNode = nav.Select("//r:Report", ns);
					if (reportNode.MoveNext())
					{
						reportNode.Current.AppendChildElement("rd", "Language", "http://schemas.microsoft.com/SQLServer/reporting/reportdesigner", culture.Name);
					}
				}
			}

			string version = typeof(AppSettings).Assembly.GetName().Version.ToString();
			definition = document.InnerXml.Replace("@TPVERSION@", version); // Modifications to reports should be done in this method only.
			
			return new StringReader(definition);
		}

		/// <summary>The report's translated name from the "TpReports" texts, else its configured name.</summary>
		public static string GetReportName(ReportElement report)
		{
			var name = PrilaVia.Utils.Localization.Localization.Singleton.GetReader("TpReports").GetRegisteredString(report, report.Key, report.Name);
			return name == "???" ? report.Name : name;
		}
	}
}
