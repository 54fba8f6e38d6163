/*
 * Loads an XML report definition from the assembly's folder, optionally sets its
 * rd:Report/rd:Language value to the current culture name, then replaces each #token# in the
 * serialized XML with a string localized under the report's key. The result is handed back as a
 * TextReader. Localized strings and report display names both come from one lazily created static
 * reader.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Reports;
using System.Xml;
using System.IO;
using PrilaVia;
using PrilaVia.Windows;
using System.Xml.XPath;

namespace TellaLin.Reports
{
  public class ReportsFactory
  {
    private static ReadLocalization reader;

    private static void SetLocalization(string report, ref string original, string replacement)
    {
      string result = ReportsFactory.Reader.GetRegisteredString(report, replacement);
      // Replace swaps every occurrence, so a token listed twice is already gone on its second
      // pass.
      original = original.Replace("#" + replacement + "#", result); 
    }

    private static string StartUpPath
    {
      get
      {
        // CodeBase is a URI string; LocalPath turns it into a file system path.
        Uri uri = new Uri(Path.GetDirectoryName(typeof(TellaLin.Reports.ReportsFactory).Assembly.CodeBase));
        return uri.LocalPath;
      }
    }

    private static XmlDocument GetReport(string fileName)
    {
      XmlDocument tr = new XmlDocument();
      // With no resolver, external DTDs or entities are not fetched during Load.
      tr.XmlResolver = null;
      tr.Load(Path.Combine(StartUpPath, fileName));

      return tr;
    }

    private static PrilaVia.Windows.ReadLocalization Reader
    {
      get 
      {
        // Created on first use and reused for all later lookups.
        if (reader == null)
        {
          reader = PrilaVia.Windows.Localization.Singleton.GetReader("TpReports");
        }
        return reader; 
      }
    }


    private static string[] ExtractPlaceholder(string report)
    {
      // Token text lands at odd indices: "a#X#b#Y#c" splits to [a,X,b,Y,c], yielding X and Y.
      var splitted = report.Split('#');
      var list = new List<string>();

      //find all tokens #TOK#
      for (var i = 1; i < splitted.Length; i+=2)
      {
        list.Add(splitted[i]);
      }

      return list.ToArray();
    }

    public static TextReader GetReport(ReportElement report)
    {
      XmlDocument tmpDoc = GetReport(report.File);
      //if a report definition namespace is configured, set the current culture's language to the report
      var section = System.Configuration.ConfigurationManager.GetSection("uipReports") as ReportsSection;
      if (section != null && !string.IsNullOrEmpty(section.ReportDefinition))
      {
        XPathNavigator nav = tmpDoc.CreateNavigator();
        XmlNamespaceManager mgr = new XmlNamespaceManager(nav.NameTable);
        mgr.AddNamespace("rd", section.ReportDefinition);
        XPathNodeIterator it = nav.Select("//rd:Report/rd:Language", mgr);
        if (it.MoveNext())
        {
          // Only the first matching Language node is updated.
          it.Current.SetValue(Localization.Singleton.Culture.Name);
        }
      }

      //get report and localized string
      var s = tmpDoc.InnerXml;
      var variables = ExtractPlaceholder(s);

      foreach (var v in variables)
      {
        ReportsFactory.SetLocalization(report.Key, ref s, v); 
      }

      //to string reader
      TextReader tr = new StringReader(s);
      return tr;
    }

    public static string GetReportName(ReportElement report)
    {
      var name = ReportsFactory.Reader.GetRegisteredString(report, report.Key, report.Name);
      // A lookup result of "???" falls back to the configured name.
      return name == "???" ? report.Name : name;
    }
  }
}
