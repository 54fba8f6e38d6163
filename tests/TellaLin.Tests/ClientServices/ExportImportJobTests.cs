using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Business;
using TellaLin.Business.Client;
using TellaLin.Business.Client.Timesheet;
using TellaLin.ClientInterfaces.ImportService;
using TellaLin.CommonDialogs;
using TellaLin.Core.Services;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.TimeEntryService;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Mappings;
using TellaLin.Dao.Security;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Core;
using TellaLin.Enums.Settings;
using TellaLin.Tests.CoreServices;
using TellaLin.Tests.Desktop;
using TellaLin.Tests.Programs;
using TellaLin.UIDataModel.Grids;
using Xunit;

namespace TellaLin.Tests.ClientServices
{
	[Collection("Kernel")]
	public class ExportImportJobTests
	{
		/// <summary>
		/// The bindings ClientFactory.InitBindings makes for these jobs; InitBindings as a whole also binds TelviLiaProvider,
		/// whose members name WPF types, which Mono does not load.
		/// </summary>
		static ExportImportJobTests()
		{
			CustomerExportImportService.InitBinding();
			TimeEntryDtoExportService.InitBinding();
			TimeEntryExportService.InitBinding();
		}

		private static string[] Csv(IDataObject data)
		{
			var csv = Encoding.UTF8.GetString(((MemoryStream)data.GetData(DataFormats.CommaSeparatedValue)).ToArray());
			return csv.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
		}

		[Fact]
		public void CustomersExportedToCsvAreImportedBack()
		{
			var columns = new[] { CustomerColumn.CustomerName, CustomerColumn.CustomerRefNr, CustomerColumn.PostalAddress, CustomerColumn.IsCustomerDeleted };
			var customers = new[]
			{
				new CustomerDto { CustomerName = "Acme; Ltd", CustomerRefNr = "K-1", PostalAddress = "Main St 1\nBerlin", IsCustomerDeleted = true },
				new CustomerDto { CustomerName = "Beta", CustomerRefNr = "K-2" },
			};
			var service = ClientFactory.CustomerExportImportService;

			var lines = Csv(service.CreateClipboardData(columns, customers, ViewingSystem.Decimal, ClipboardCommand.Copy));
			var imported = service.ImportData(lines);

			Assert.Equal(3, lines.Length);
			Assert.Equal(new[] { "Acme; Ltd", "Beta" }, imported.Select(c => c.CustomerName));
			Assert.Equal("Main St 1\nBerlin", imported[0].PostalAddress);
			Assert.True(imported[0].IsCustomerDeleted);
			Assert.False(imported[1].IsCustomerDeleted);
			Assert.Equal("K-2", imported[1].CustomerRefNr);
		}

		/// <summary>
		/// Copy as plain text (tab-separated) and paste back: a note with a line feed and a comma stays on its row and is read
		/// back as it was written.
		/// </summary>
		[Fact]
		public void CustomersCopiedAsTextAreImportedBack()
		{
			var columns = new[] { CustomerColumn.CustomerName, CustomerColumn.Notes };
			var customer = new CustomerDto { CustomerName = "Acme", Notes = "Call back, Monday\nurgent" };
			var service = ClientFactory.CustomerExportImportService;

			var data = service.CreateClipboardData(columns, new[] { customer }, ViewingSystem.Decimal, ClipboardCommand.Copy);
			var lines = Encoding.UTF8.GetString(((MemoryStream)data.GetData(DataFormats.Text)).ToArray()).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
			var imported = Assert.Single(service.ImportData(lines));

			Assert.Equal(2, lines.Length);
			Assert.Equal(("Acme", "Call back, Monday urgent"), (imported.CustomerName, imported.Notes));
		}

		/// <summary>
		/// Copied rows also go to the clipboard as CF_HTML, whose header gives UTF-8 byte offsets: with umlauts in a name
		/// the fragment the offsets mark is still the whole table.
		/// </summary>
		[Fact]
		public void CustomersCopiedAsHtmlAreFoundByTheHeadersByteOffsets()
		{
			var customers = new[] { new CustomerDto { CustomerName = "Müller Söhne" } };

			var data = ClientFactory.CustomerExportImportService.CreateClipboardData(new[] { CustomerColumn.CustomerName }, customers, ViewingSystem.Decimal, ClipboardCommand.Copy);
			var html = ((MemoryStream)data.GetData(DataFormats.Html)).ToArray();
			var header = Encoding.ASCII.GetString(html, 0, 105);
			int Offset(string key) => int.Parse(Regex.Match(header, key + @":(\d+)").Groups[1].Value);
			var fragment = Encoding.UTF8.GetString(html, Offset("StartFragment"), Offset("EndFragment") - Offset("StartFragment"));

			Assert.Equal(html.Length, Offset("EndHTML"));
			Assert.StartsWith("<!--StartFragment -->", fragment);
			Assert.Contains("Müller Söhne", fragment);
			Assert.EndsWith("</TABLE>", fragment);
		}

		[Fact]
		public void ImportRejectsUnknownHeaderAndMissingRows()
		{
			var service = ClientFactory.CustomerExportImportService;

			var unknown = Assert.Throws<HeaderNotValidException>(() => service.ImportData(new[] { "\"Customer-Name\";\"Shoe size\"", "\"Acme\";\"42\"" }));
			Assert.Throws<NoImportDataFoundException>(() => service.ImportData(new[] { "\"Customer-Name\"" }));
			Assert.Equal("Shoe size", unknown.Header);
		}

		[Fact]
		public void TimeEntryExportWritesOneRowPerEntryWithClockTimesForWork()
		{
			var columns = new[] { TimeSheetColumn.Project, TimeSheetColumn.Task, TimeSheetColumn.Start, TimeSheetColumn.End, TimeSheetColumn.Worktime };
			var work = new TimeEntryDto { ProjectName = "Apollo", TaskName = "Design", Usage = TimeEntryType.WorkTime, LogonTime = new DateTime(2024, 3, 4, 8, 0, 0), LogoffTime = new DateTime(2024, 3, 4, 12, 30, 0), WorkTime = 4.5 };
			var leave = new TimeEntryDto { ProjectName = "Absence", TaskName = "Leave", Usage = TimeEntryType.Leave, LogonTime = new DateTime(2024, 3, 5), WorkTime = 8 };
			var service = ClientFactory.TimeEntryExportDtoService;

			var workCells = service.ExportToLine(columns, work, ViewingSystem.Time);
			var leaveCells = service.ExportToLine(columns, leave, ViewingSystem.Time);
			var lines = Csv(service.CreateClipboardData(columns, new[] { work, leave }, ViewingSystem.Time, ClipboardCommand.Copy));

			Assert.Equal(new[] { "Apollo", "Design", work.LogonTime.ToShortTimeString(), work.LogoffTime.ToShortTimeString(), "4:30" }, workCells);
			Assert.Equal(" ", leaveCells[2]);
			Assert.Equal(3, lines.Length);
		}

		/// <summary>
		/// File › Export (CSV and Excel) writes a file that File › Import stores back, each entry on the project its row names;
		/// a task the tenant lacks is made on it for the administrator.
		/// </summary>
		[Fact]
		public void TimeEntriesExportedToAFileByTheMainClientAreStoredBackOnTheirProject()
		{
			CoreServiceSetup.InitWithNewDatabase();
			var project = CoreServiceSetup.PublicProject("Bau");
			var columns = new[] { TimeSheetColumn.Date, TimeSheetColumn.Start, TimeSheetColumn.End, TimeSheetColumn.Project, TimeSheetColumn.Task, TimeSheetColumn.Description };
			var entry = new TimeEntryDto { Usage = TimeEntryType.Project, ProjectName = "Bau", TaskDescription = "Abnahme", LogonTime = new DateTime(2024, 3, 4, 8, 0, 0), LogoffTime = new DateTime(2024, 3, 4, 12, 30, 0), Description = "Bau; Abnahme" };
			var file = Path.GetTempFileName();
			IoC.Kernel.Rebind<TpAuthentication>().ToConstant(CoreServiceSetup.LogOn("anna"));

			File.WriteAllBytes(file, (byte[])MainForm("ExportCsv", columns, new ITimeEntry[] { new TimeEntryDecorator(entry) }, ViewingSystem.Time));
			using (CoreServiceSetup.ClientHost<TimeEntryServiceImpl, ITimeEntryService>("/Api/TpTimeEntries.svc"))
				MainForm("ImportCsv", (object)File.ReadAllLines(file));

			var stored = new TimeEntryServiceImpl().SearchTimeEntries(out _, CoreServiceSetup.LogOn("anna"), new TimeEntrySearchDto { LogonTime = entry.LogonTime.Date, LogoffTime = entry.LogonTime.Date.AddDays(1), ShowWorkingTime = true }).Single();
			Assert.Equal(project.Id, stored.ProjectId);
			Assert.Equal("Abnahme", stored.TaskName);
			Assert.Equal(entry.LogoffTime, stored.LogoffTime);
			Assert.Equal(entry.Description, stored.Description);
		}

		/// <summary>
		/// Edit › Edit entry as far as it runs here: the entry dialog's own Load and OK on a booked row with a changed description, then
		/// the main client's entry save of what OK hands back. EditEntry's ShowDialog is not run: the dialog's base form restores its
		/// position on Load through ITelviLiaProvider, whose WPF members Mono cannot load.
		/// </summary>
		[Fact]
		public void EntryTheMainClientsEntryDialogHandsBackIsStored()
		{
			CoreServiceSetup.InitWithNewDatabase();
			var day = new DateTime(2024, 3, 5, 8, 0, 0);
			CoreServiceSetup.BookPlanning(day);
			var edited = new TimeEntryDecorator(Stored(day.Date, day.Date.AddDays(1)).Single()).LazyClone<TimeEntryStub, ITimeEntry>();
			edited.Description = "Entwurf";

			Save("SaveEntry", edited, TimeEntryContextEnumeration.EditTimeEntry);

			Assert.Equal("Entwurf", Stored(day.Date, day.Date.AddDays(1)).Single().Description);
		}

		/// <summary>
		/// Edit › Create new Entry Series as far as it runs here (as above): the dialog's Load and OK on the business layer's new entry
		/// from a Friday morning to the Sunday evening, then the main client's series save; the work model books the Friday alone.
		/// </summary>
		[Fact]
		public void EntrySeriesTheMainClientsEntryDialogHandsBackIsStoredOnWorkingDays()
		{
			CoreServiceSetup.InitWithNewDatabase();
			var friday = new DateTime(2024, 3, 8);
			var connection = CoreServiceSetup.Connection("anna");
			var entry = Factory.TimeEntryService.CreateNewTimeEntry(connection, connection.CurrentUserId, friday);
			entry.SetLogoffDate(friday.AddDays(2));
			entry.Description = "Messe";

			Save("SaveSeries", entry, TimeEntryContextEnumeration.NewEntrySeries);

			var stored = Assert.Single(Stored(friday, friday.AddDays(3)));
			Assert.Equal((friday, entry.ProjectId, "Messe", 8.0), (stored.LogonTime, stored.ProjectId, stored.Description, stored.Duration));
		}

		/// <summary>
		/// Edit › Create new Entry Copies as far as it runs here (as above): the dialog's Load and OK on a Monday's stored entry with
		/// Wednesday to Thursday chosen, then the main client's copies save; the copies keep its times and the Monday's entry stays.
		/// </summary>
		[Fact]
		public void EntryCopiesTheMainClientsEntryDialogHandsBackAreStoredOnTheChosenDays()
		{
			CoreServiceSetup.InitWithNewDatabase();
			var monday = new DateTime(2024, 3, 4);
			var connection = CoreServiceSetup.Connection("anna");
			new TimeEntryServiceImpl().ValidateAndSaveTimeEntry(out _, CoreServiceSetup.LogOn("anna"), Factory.TimeEntryService.CreateNewTimeEntry(connection, connection.CurrentUserId, monday).ToTimeEntrySaveDto());
			var chosen = Stored(monday, monday.AddDays(1)).Single();
			var entry = new TimeEntryDecorator(chosen).LazyClone<TimeEntryStub, ITimeEntry>();
			entry.LogonDate = monday.AddDays(2);
			entry.SetLogoffDate(monday.AddDays(3));

			Save("SaveCopies", entry, TimeEntryContextEnumeration.NewEntrySeries);

			var week = Stored(monday, monday.AddDays(7));
			Assert.Equal(new[] { monday, monday.AddDays(2), monday.AddDays(3) }, week.Select(e => e.LogonTime.Date));
			Assert.All(week, e => Assert.Equal((chosen.ProjectId, chosen.LogonTime.TimeOfDay, chosen.LogoffTime.TimeOfDay), (e.ProjectId, e.LogonTime.TimeOfDay, e.LogoffTime.TimeOfDay)));
			Assert.Equal((chosen.Id, chosen.LogonTime, chosen.LogoffTime), (week[0].Id, week[0].LogonTime, week[0].LogoffTime));
		}

		private static TimeEntryDto[] Stored(DateTime from, DateTime to) =>
			new TimeEntryServiceImpl().SearchTimeEntries(out _, CoreServiceSetup.LogOn("anna"), new TimeEntrySearchDto { LogonTime = from, LogoffTime = to, ShowWorkingTime = true }).ToArray();

		/// <summary>The main client's entry dialog on the entry after its own Load handlers (the dialog's and its project list's) and OK, signed on as anna.</summary>
		private static TimeEntryDialog Accepted(ITimeEntry entry, TimeEntryContextEnumeration context)
		{
			var connection = CoreServiceSetup.Connection("anna");
			var anna = (User)Factory.UserService.GetCurrentUser(connection, "anna");
			Thread.CurrentPrincipal = new TellaLinPrincipal(anna, new TellaLinIdentity(anna));
			var dialog = new TimeEntryDialog(connection, anna.Id, entry, context, false) { BindingContext = new BindingContext() };
			SummaryLockingDialogTests.Invoke(ProgramTests.Field(dialog, "projectSelection"), "OnLoad", null, EventArgs.Empty);
			SummaryLockingDialogTests.Invoke(dialog, "TimeEntry_Load", null, EventArgs.Empty);
			SummaryLockingDialogTests.Invoke(dialog, "OnOk", null, EventArgs.Empty);
			Assert.Equal(DialogResult.OK, dialog.DialogResult);
			return dialog;
		}

		/// <summary>The entry through the main client's entry dialog (<see cref="Accepted"/>) and the given save of the main client.</summary>
		private static void Save(string save, ITimeEntry entry, TimeEntryContextEnumeration context)
		{
			IoC.Kernel.Rebind<TpAuthentication>().ToConstant(CoreServiceSetup.LogOn("anna"));
			using (var dialog = Accepted(entry, context))
			using (CoreServiceSetup.ClientHost<TimeEntryServiceImpl, ITimeEntryService>("/Api/TpTimeEntries.svc"))
				MainForm(save, dialog);
		}

		private static object MainForm(string method, params object[] arguments) =>
			typeof(TellaLin.TelviLia.MainForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, arguments);
	}
}
