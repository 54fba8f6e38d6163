/*
 * Tests the client holiday service and the payroll export service, reached through ClientFactory
 * and the IoC kernel. The static constructor registers both bindings once, before any test runs.
 * The holiday tests round-trip definitions through one stream and import iCalendar text for a
 * single year. The payroll tests build report entries and monthly summaries with two helpers, then
 * check the booking lines that MapWorkToCostCenterEntries returns or the exceptions it throws.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using PrilaVia.Utils.IoC;
using TellaLin.Business.Client;
using TellaLin.ClientInterfaces.DatevService;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Services.HolidayService.Dto;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Enums.Users;
using Xunit;

namespace TellaLin.Tests.ClientServices
{
	public class HolidayAndPayrollJobTests
	{
		/// <summary>
		/// A static constructor runs before the class is first used, so the bindings exist before
		/// any test calls ClientFactory or IoC.Kernel.Get.
		/// </summary>
		static HolidayAndPayrollJobTests()
		{
			ClientHolidayService.InitBinding();
			DatevService.InitBinding();
		}

		[Fact]
		public void HolidaysSavedAsJsonAreLoadedBack()
		{
			var holidays = new[] { new PublicHolidayDto { Id = Guid.NewGuid(), Name = "Neujahr", Date = new DateTime(2025, 1, 1), ValidSinceYear = 2025 } };
			var stream = new MemoryStream();

			ClientFactory.ClientHolidayService.SaveHolidayDefinitions(new StreamWriter(stream), holidays);
			// The writer and the reader share one stream, so it is rewound here; otherwise the
			// reader starts at the end, finds nothing, and Single throws.
			stream.Position = 0;
			var loaded = ClientFactory.ClientHolidayService.LoadHolidayDefinitions(new StreamReader(stream)).Single();

			Assert.Equal(holidays[0].Id, loaded.Id);
			Assert.Equal("Neujahr", loaded.Name);
			Assert.Equal(new DateTime(2025, 1, 1), loaded.Date);
			Assert.Equal(2025, loaded.ValidSinceYear);
		}

		[Fact]
		public void IcsEventsOfTheYearBecomeOneHolidayPerDay()
		{
			// The first event is date-valued with an exclusive DTEND two days later, so it yields
			// two whole days. The second runs from midday to midnight and becomes one half-day.
			// The third lies in the following year and is dropped.
			const string ics = "BEGIN:VCALENDAR\r\nVERSION:2.0\r\n" +
				"BEGIN:VEVENT\r\nDTSTART;VALUE=DATE:20250418\r\nDTEND;VALUE=DATE:20250420\r\nSUMMARY:Ostern\r\nEND:VEVENT\r\n" +
				"BEGIN:VEVENT\r\nDTSTART:20251224T120000\r\nDTEND:20251225T000000\r\nSUMMARY:Heiligabend\r\nEND:VEVENT\r\n" +
				"BEGIN:VEVENT\r\nDTSTART;VALUE=DATE:20260101\r\nSUMMARY:Neujahr 2026\r\nEND:VEVENT\r\n" +
				"END:VCALENDAR\r\n";
			var country = new CountryDto { Id = Guid.NewGuid(), Name = "Deutschland" };
			// The region has an empty Guid, and every imported holiday is expected to carry a null
			// RegionId, so an empty region id stands for no region.
			var region = new RegionDto { Id = Guid.Empty, Name = "alle" };

			var holidays = ClientFactory.ClientHolidayService.LoadHolidaysFromIcal(new MemoryStream(Encoding.UTF8.GetBytes(ics)), 2025, country, region).ToList();

			Assert.Equal(new[] { new DateTime(2025, 4, 18), new DateTime(2025, 4, 19), new DateTime(2025, 12, 24) }, holidays.Select(h => h.Date));
			Assert.Equal(new[] { false, false, true }, holidays.Select(h => h.IsHalfDay));
			Assert.All(holidays, h => Assert.Equal(country.Id, h.CountryId));
			Assert.All(holidays, h => Assert.Null(h.RegionId));
		}

		/// <summary>
		/// A holiday that recurs every year since an earlier year gets its date in the imported year; of an event across the
		/// new year only the days in the imported year are taken.
		/// </summary>
		[Fact]
		public void RecurringIcsHolidaysGetTheirDatesInTheImportedYear()
		{
			const string ics = "BEGIN:VCALENDAR\r\nVERSION:2.0\r\n" +
				"BEGIN:VEVENT\r\nDTSTART;VALUE=DATE:20241231\r\nDTEND;VALUE=DATE:20250102\r\nSUMMARY:Jahreswechsel\r\nEND:VEVENT\r\n" +
				"BEGIN:VEVENT\r\nDTSTART;VALUE=DATE:20201003\r\nDTEND;VALUE=DATE:20201004\r\nRRULE:FREQ=YEARLY\r\nSUMMARY:Tag der Deutschen Einheit\r\nEND:VEVENT\r\n" +
				"END:VCALENDAR\r\n";

			var holidays = ClientFactory.ClientHolidayService.LoadHolidaysFromIcal(new MemoryStream(Encoding.UTF8.GetBytes(ics)), 2025,
				new CountryDto { Id = Guid.NewGuid(), Name = "Deutschland" }, new RegionDto { Id = Guid.Empty, Name = "alle" }).ToList();

			// Results come in date order: the day of the year-boundary event that falls in the
			// imported year comes first, then the recurring one, whose summary is kept as its
			// name.
			Assert.Equal(new[] { new DateTime(2025, 1, 1), new DateTime(2025, 10, 3) }, holidays.Select(h => h.Date));
			Assert.Equal("Tag der Deutschen Einheit", holidays[1].Name);
		}

		/// <summary>
		/// Each entry's personnel number is "P" plus the first four characters of the user id's
		/// string form. Every entry books to cost center KST-7, and the hours go into Worktime100.
		/// </summary>
		private static ReportTimeEntryDto Entry(Guid userId, DateTime logon, double hours) =>
			new ReportTimeEntryDto { User = new ReportUserDto { UserId = userId, PersonnelNumber = "P" + userId.ToString().Substring(0, 4) }, Project = new ReportProjectDto { CostCenter = "KST-7" }, LogonTime = logon, Worktime100 = hours };

		/// <summary>
		/// The summary reuses Entry's user, so it gets the same personnel number. Its fixed month 3
		/// of 2024 matches the March entries the tests pass.
		/// </summary>
		private static ReportSummaryDto Summary(Guid userId, WorkContract contract) =>
			new ReportSummaryDto { YearlySummary = new ReportYearlySummaryDto { User = Entry(userId, default, 0).User }, WorkContract = contract, Month = 3, Year = 2024 };

		[Fact]
		public void DatevWorkLinesBookHoursPerContractToTheWageTypes()
		{
			var hourly = Guid.NewGuid();
			var temporary = Guid.NewGuid();
			// The expected output maps an Hourly contract to HourlyWageTypeNo and a Temporary
			// contract to TemporaryHourlyWageTypeNo. Lines come in entry order and carry the hours
			// unchanged, for example 4.5 and 6.
			var export = new DatevExportDto { HourlyWageTypeNo = "1000", TemporaryHourlyWageTypeNo = "2000" };
			var datev = IoC.Kernel.Get<IDatevService>();

			var lines = datev.MapWorkToCostCenterEntries(export,
				new[] { Entry(hourly, new DateTime(2024, 3, 4, 8, 0, 0), 4.5), Entry(temporary, new DateTime(2024, 3, 5, 8, 0, 0), 6) },
				new[] { Summary(hourly, WorkContract.Hourly), Summary(temporary, WorkContract.Temporary) });

			Assert.Equal(new[] { "1000", "2000" }, lines.Select(l => l.BookingAccount));
			Assert.Equal(new[] { 4.5, 6.0 }, lines.Select(l => l.Time));
			Assert.All(lines, l => Assert.Equal("KST-7", l.CostCenter));
			// Summary builds a new DTO, but its personnel number depends only on the user id, so
			// it equals the one on the first line.
			Assert.Equal(Summary(hourly, WorkContract.Hourly).PersonnelNumber, lines[0].PersonnelNumber);
		}

		[Fact]
		public void DatevRejectsEntriesOfTwoMonthsAndUsersWithoutSummary()
		{
			var user = Guid.NewGuid();
			var export = new DatevExportDto { HourlyWageTypeNo = "1000" };
			var datev = IoC.Kernel.Get<IDatevService>();

			// Entries from two different months must be rejected with ArgumentOutOfRangeException.
			Assert.Throws<ArgumentOutOfRangeException>(() => datev.MapWorkToCostCenterEntries(export,
				new[] { Entry(user, new DateTime(2024, 3, 31, 8, 0, 0), 1), Entry(user, new DateTime(2024, 4, 1, 8, 0, 0), 1) }, new[] { Summary(user, WorkContract.Hourly) }));
			// An entry whose user has no matching summary is also rejected with
			// ArgumentOutOfRangeException.
			Assert.Throws<ArgumentOutOfRangeException>(() => datev.MapWorkToCostCenterEntries(export,
				new[] { Entry(user, new DateTime(2024, 3, 4, 8, 0, 0), 1) }, new ReportSummaryDto[0]));
		}
	}
}
