using System.Globalization;
using System.Threading;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Settings;
using Xunit;

namespace TellaLin.Tests.Domain
{
    public class TimeEntryHelperTests
    {
        [Fact]
        public void ToStringWritesHoursAsTimeOrDecimal()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.Equal("-1:30", TimeEntryHelper.ToString(-1.5, ViewingSystem.System60));
            Assert.Equal("7:15 h", TimeEntryHelper.ToString(7.25, ViewingSystem.System60, "h"));
            Assert.Equal("7.25", TimeEntryHelper.ToString(7.25, ViewingSystem.System100));
            Assert.Equal(" ", TimeEntryHelper.ToString(0, ViewingSystem.System60));
            Assert.Equal("0:00", TimeEntryHelper.ToString(0, ViewingSystem.System60, showEmptyTimes: true));
        }

        [Fact]
        public void ToValueReadsTimeOrDecimalAndDropsTheAppendix()
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
            Assert.Equal(7.5, TimeEntryHelper.ToValue("7:30 h", ViewingSystem.System60));
            Assert.Equal(8, TimeEntryHelper.ToValue("8", ViewingSystem.System60));
            Assert.Equal(7.5, TimeEntryHelper.ToValue("7,5", ViewingSystem.System100));
        }

        [Fact]
        public void ToValueGivesZeroForWhatItCannotRead()
        {
            Assert.Equal(0, TimeEntryHelper.ToValue("a:b", ViewingSystem.System60));
            Assert.Equal(0, TimeEntryHelper.ToValue("1:2:3", ViewingSystem.System60));
            Assert.Equal(0, TimeEntryHelper.ToValue("", ViewingSystem.System100));
        }
    }
}
