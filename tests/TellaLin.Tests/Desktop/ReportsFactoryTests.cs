/*
 * Checks that the reports factory reads a report from the folder named in the client settings. It
 * resolves the language tokens for the current UI culture and replaces the version placeholder. A
 * helper writes the report file and binds an in-memory client registry in the kernel; the test
 * sets the UI culture to German for the call and restores it afterwards.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Registry;
using TellaLin.Reports;
using TellaLin.UIDataModel.Reports;
using TellaLin.Wpf.Common.UI.Configuration;
using Xunit;

namespace TellaLin.Tests.Desktop
{
	[Collection("Kernel")]
	public class ReportsFactoryTests
	{
		/// <summary>Hours.rdlc in a new folder that the client settings name as the reports folder.</summary>
		internal static void HoursReportInTheReportsFolder()
		{
			// A new folder each time, so no report left by another run can be found.
			var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			// The report holds a token with German and English texts and a version placeholder.
			File.WriteAllText(Path.Combine(folder, "Hours.rdlc"),
				"<Report xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition\"><Value>{{de:Stunden}{en:Hours}}</Value><Version>@TPVERSION@</Version></Report>");
			var client = new InMemoryRegistry();
			client.SetValue("ReportsFolder", folder);
			// Only the first registry holds the reports folder; the other four are empty. Rebind
			// replaces any earlier binding in the shared kernel.
			IoC.Kernel.Rebind<IClientRegistry>().ToConstant(new ClientRegistry(client, new InMemoryRegistry(), new InMemoryRegistry(), new InMemoryRegistry(), new InMemoryRegistry()));
		}

		[Fact]
		public void GetReport_TranslatesTheTokensOfAReportInTheReportsFolder()
		{
			HoursReportInTheReportsFolder();
			// The culture is saved so that the finally block can restore it even if an assertion
			// fails.
			var culture = Thread.CurrentThread.CurrentUICulture;
			Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
			try
			{
				// The element gives only the file name; the folder comes from the registry bound
				// above.
				var definition = ReportsFactory.GetReport(new ReportElement { File = "Hours.rdlc" }).ReadToEnd();

				// Under de-DE, the token resolves to its German text.
				Assert.Contains("<Value>Stunden</Value>", definition);
				Assert.DoesNotContain("@TPVERSION@", definition);
			}
			finally
			{
				// Restored so that later tests on this thread keep their culture.
				Thread.CurrentThread.CurrentUICulture = culture;
			}
		}
	}
}
