/*
 * Drives terminal bookings through the time-tracking service. The first test uses the shared
 * program database with kernel bindings: it logs a user on, creates a customer and a project,
 * gives the badge to the user, sets 15-minute rounding, then checks in and out and checks the time
 * entry that results. The second test builds the service by hand on an empty Datafox database and
 * sends a badge that nobody owns. The third test archives three bookings and searches the archive
 * with a row limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using TellaLin.Business;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Datafox;
using TellaLin.Datafox.BusinessLayer.Interfaces;
using TellaLin.Datafox.BusinessLayer.ServiceImplementation;
using TellaLin.Datafox.DataAccessLayer.Database;
using TellaLin.Datafox.DataAccessLayer.Device;
using TellaLin.Datafox.Enums;
using Xunit;

namespace TellaLin.Tests.Datafox
{
    /// <summary>Terminal bookings through the time-tracking service on SQLite with the shipped schema.</summary>
    [Collection("Kernel")]
    public class TimeTrackingTests
    {
        /// <summary>
        /// The fixed day that all bookings fall on, so the expected times can be written as hours
        /// after it.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2024, 3, 5);

        /// <summary>
        /// Builds a booking for badge "0815"; the project, task and customer ids are passed as
        /// barcodes written with the "N" format.
        /// </summary>
        private static PzeTableSetStub Booking(TimeEntryUsage usage, int hour, int minute, Guid project = default, Guid task = default, Guid customer = default) =>
            new PzeTableSetStub
            {
                TransponderId = "0815", Usage = usage, LoggedTime = Day.AddHours(hour).AddMinutes(minute),
                ProjectBarcode = project.ToString("N"), TaskBarcode = task.ToString("N"), CustomerBarcode = customer.ToString("N")
            };

        [Fact]
        public void CheckInAndCheckOutOfABadgeBecomeATimeEntryOfItsOwnerAtTheRoundedTimes()
        {
            // The shared program database; InitBindings must run before the kernel is asked for
            // any Datafox service.
            var connection = TellaLin.Tests.Programs.ProgramTests.Database();
            DataFoxService.InitBindings();
            var user = TellaLin.Tests.Business.BusinessTests.LogOn(connection, "paul");
            var customer = Factory.CustomerService.SaveCustomers(connection, new[] { new CustomerStub { CustomerName = "Brauerei", CustomerRefNr = "K-1" } }).Single();
            var saved = Factory.ProjectService.SaveProject(connection, new ProjectStub { ProjectName = "Umbau" }, new List<ITask> { new TaskStub { Description = "Bau" } },
                new List<IProjectUserRelation> { new ProjectUserRelationStub { UserId = user.Id, IsAllowedToUseProject = true } });
            var project = Factory.ProjectService.LoadProject(connection, saved.Id, default);
            // Badge "0815" belongs to the logged-on user, so bookings with it are credited to that
            // user.
            IoC.Kernel.Get<ITransponderStorage>().SaveTransponderData(connection, new[] { new TransponderStub { TransponderId = "0815", UserId = user.Id } });
            var settings = IoC.Kernel.Get<IDatafoxConfiguration>().LoadDatafoxSettings(connection);
            // With 15-minute rounding, the check-in at 7:58 becomes 8:00 and the check-out at
            // 12:03 becomes 12:00.
            settings.RoundPrecisionInMinutes = 15;
            IoC.Kernel.Get<IDatafoxConfiguration>().SaveDatafoxSettings(connection, settings);
            var tracking = IoC.Kernel.Get<ITimeTrackingService>();

            // The check-in carries the project, its only task and the customer, and these are
            // copied to the time entry.
            tracking.EvaluateWorktimeLogging(connection, null, Booking(TimeEntryUsage.ChkIn, 7, 58, project.Id, project.TaskList.Single().Id, customer.Id), null, out var checkIn);
            // The active entry is read between the two bookings, because after the check-out no
            // entry is active any more.
            var activeId = Factory.TimeEntryLoggingService.LoadActiveTimeEntry(connection, user.Id).Id;
            // The check-out carries no barcodes and closes the entry opened by the check-in.
            tracking.EvaluateWorktimeLogging(connection, null, Booking(TimeEntryUsage.ChkOut, 12, 3), null, out var checkOut);

            Assert.Equal((LoggingResult.TransponderCorrect, LoggingResult.TransponderCorrect), (checkIn.Result, checkOut.Result));
            var entry = Factory.TimeEntryService.LoadTimeEntry(connection, activeId);
            // Owner, project, customer and the two rounded times are compared in one tuple.
            Assert.Equal((user.Id, project.Id, customer.Id, Day.AddHours(8), Day.AddHours(12)), (entry.UserId, entry.ProjectId, entry.CustomerId, entry.LogonTime, entry.LogoffTime));
            Assert.Null(Factory.TimeEntryLoggingService.LoadActiveTimeEntry(connection, user.Id));
        }

        [Fact]
        public void BookingWithAnUnknownBadgeIsAnsweredAsUnknownAndNeitherBookedNorArchived()
        {
            // A fresh database has no badges, so "0815" is unknown.
            using (var db = new DatafoxDatabase())
            {
                var log = new TechLogService();
                var archive = new PzeTableSetArchiveStorage(log);
                // The service is built by hand with its dependencies on the same log; two optional
                // dependencies are passed as null.
                var service = new TimeTrackingService(log, new PzeQueryParser(), archive, new TransponderStorage(log), new DatafoxConfiguration(log),
                    new AppSettingDao(), new TimeRounder(), null, new DeviceManager(log), null);

                // The method returns true even for an unknown badge; the outcome is reported
                // through the message.
                Assert.True(service.EvaluateWorktimeLogging(db.Connection, null, Booking(TimeEntryUsage.ChkIn, 7, 58), null, out var message));

                Assert.Equal(LoggingResult.TransponderUnknown, message.Result);
                // An unknown badge is not archived either, so an unfiltered archive search finds
                // nothing.
                Assert.Empty(archive.SearchArchivePzeTableSets(db.Connection, new ArchiveTableSetSearchStub()));
            }
        }

        [Fact]
        public void ArchiveSearchWithARowLimitReturnsTheNewestBookings()
        {
            using (var db = new DatafoxDatabase())
            {
                var archive = new PzeTableSetArchiveStorage(new TechLogService());
                // Three bookings at 7, 8 and 9 o'clock are archived.
                foreach (var hour in new[] { 7, 8, 9 })
                {
                    var booking = Booking(TimeEntryUsage.ChkIn, hour, 0);
                    booking.UserId = new Guid("a7be4e74-71b2-4c09-9bed-6a84e4631ede"); // the baseline's background user
                    // The user data is filled in before the booking is archived.
                    archive.UpdateUserData(db.Connection, booking);
                    archive.ArchivePzeTableSet(db.Connection, booking);
                }

                // LastRow = 2 limits the result to two rows.
                var found = archive.SearchArchivePzeTableSets(db.Connection, new ArchiveTableSetSearchStub { LastRow = 2 });

                // The two newest bookings come back, newest first: 9:00, then 8:00.
                Assert.Equal(new[] { Day.AddHours(9), Day.AddHours(8) }, found.Select(t => t.LoggedTime));
            }
        }
    }
}
