/*
 * Checks the hour helper in three ways: formatting hour values as h:mm or decimal text, reading
 * such text back, and counting surcharged evening and morning hours. The formatting and parsing
 * tests depend on the thread culture, so they set it first.
 */
using System;
using System.Globalization;
using System.Threading;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Settings;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;
using Xunit;

namespace TellaLin.Tests.Domain
{
    public class TimeEntryHelperTests
    {
        [Fact]
        public void ToStringWritesHoursAsTimeOrDecimal()
        {
            // Invariant culture makes the decimal separator a point for the System100 case.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.Equal("-1:30", TimeEntryHelper.ToString(-1.5, ViewingSystem.System60));
            Assert.Equal("7:15 h", TimeEntryHelper.ToString(7.25, ViewingSystem.System60, "h"));
            Assert.Equal("7.25", TimeEntryHelper.ToString(7.25, ViewingSystem.System100));
            // Zero prints as a single space unless showEmptyTimes asks for 0:00.
            Assert.Equal(" ", TimeEntryHelper.ToString(0, ViewingSystem.System60));
            Assert.Equal("0:00", TimeEntryHelper.ToString(0, ViewingSystem.System60, showEmptyTimes: true));
        }

        [Fact]
        public void ToValueReadsTimeOrDecimalAndDropsTheAppendix()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // German culture makes a comma the decimal separator; the finally block restores the
            // previous culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // The appendix after the space is dropped and 30 minutes become 0.5, giving 7.5.
                Assert.Equal(7.5, TimeEntryHelper.ToValue("7:30 h", ViewingSystem.System60));
                Assert.Equal(8, TimeEntryHelper.ToValue("8", ViewingSystem.System60));
                Assert.Equal(7.5, TimeEntryHelper.ToValue("7,5", ViewingSystem.System100));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ToValueGivesZeroForWhatItCannotRead()
        {
            // Non-numeric parts or more than one colon read as 0 rather than throwing.
            Assert.Equal(0, TimeEntryHelper.ToValue("a:b", ViewingSystem.System60));
            Assert.Equal(0, TimeEntryHelper.ToValue("1:2:3", ViewingSystem.System60));
            Assert.Equal(0, TimeEntryHelper.ToValue("", ViewingSystem.System100));
        }

        [Fact]
        public void EveningAndMorningSurchargeCountWorkInsideTheShiftWindows()
        {
            var day = new DateTime(2024, 3, 5);
            var internals = new MergedSalaryExportStub { EveningShiftStartTime = TimeSpan.FromHours(18), EveningShiftEndTime = TimeSpan.FromHours(22) };
            var entries = new[]
            {
                new TimeEntryStub { Usage = TimeEntryType.Work, LogonDate = day, LogonTime = day.AddHours(17), LogoffTime = day.AddHours(21), WorkTime100 = 4 },
                new TimeEntryStub { Usage = TimeEntryType.Leave, LogonDate = day, LogonTime = day.AddHours(21), LogoffTime = day.AddHours(23) }
            };
            // The work entry from 17:00 to 21:00 overlaps the 18:00 to 22:00 evening window for 3
            // hours. The leave entry's overlap from 21:00 to 22:00 adds nothing, and morning stays
            // 0.
            TimeEntryHelper.CalculateSurchargedTimes(day, false, false, true, false, entries, internals, 0, 8, 0, 4,
                out _, out _, out _, out _, out _, out _, out _, out _, out var evening, out var morning);
            Assert.Equal(3, evening);
            Assert.Equal(0, morning);
        }
    }
}
