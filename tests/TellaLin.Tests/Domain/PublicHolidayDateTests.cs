/*
 * Checks that each holiday rule turns a year into the right date. The rules covered are Easter by
 * its own rule, holidays at a fixed distance from Easter, the n-th weekday of a month, a weekday
 * searched from a fixed day, and a weekday counted from another holiday given as the reference.
 */
using System;
using PrilaVia.Model.PublicHolidays;
using Xunit;

namespace TellaLin.Tests.Domain
{
    public class PublicHolidayDateTests
    {
        [Theory]
        [InlineData(2024, 3, 31)]
        [InlineData(2025, 4, 20)]
        public void EasterDayFollowsTheEasterRule(int year, int month, int day)
        {
            Assert.Equal(new DateTime(year, month, day), new EasterDay().GetDate(year));
        }

        [Fact]
        public void EasterBasedHolidaysAddTheirOffset()
        {
            // Easter 2024 falls on 31 March; 39 days on gives 9 May, and the Pentecost rule's 50
            // days give 20 May.
            Assert.Equal(new DateTime(2024, 5, 9), new Ascension().GetDate(2024));
            Assert.Equal(new DateTime(2024, 5, 20), new Pentecost().GetDate(2024));
        }

        [Fact]
        public void NumberedWeekdayCountsFromTheStartOrTheEndOfTheMonth()
        {
            Assert.Equal(new DateTime(2024, 1, 15), new NumberedWeekday { Month = 1, WeekDay = DayOfWeek.Monday, Number = 3 }.GetDate(2024));
            // With Reverse the count runs back from the month's end: 31 May 2024 is a Friday, so
            // the first Monday going back is 27 May.
            Assert.Equal(new DateTime(2024, 5, 27), new NumberedWeekday { Month = 5, WeekDay = DayOfWeek.Monday, Number = 1, Reverse = true }.GetDate(2024));
        }

        [Fact]
        public void WeekdayAfterDateSearchesForwardOrBackward()
        {
            // Repentance Day: the Wednesday before 23 November.
            Assert.Equal(new DateTime(2024, 11, 20), new WeekdayAfterDate { Day = 22, Month = 11, WeekDay = DayOfWeek.Wednesday, Reverse = true }.GetDate(2024));
            Assert.Equal(new DateTime(2024, 11, 25), new WeekdayAfterDate { Day = 23, Month = 11, WeekDay = DayOfWeek.Monday }.GetDate(2024));
        }

        [Fact]
        public void WeekdayAfterHolidayTakesAStubReference()
        {
            var holiday = new WeekdayAfterHoliday { WeekDay = DayOfWeek.Wednesday, Number = 1 };
            ((IWeekdayAfterHoliday)holiday).Reference = new EasterDayStub();

            Assert.Equal(new DateTime(2024, 4, 3), holiday.GetDate(2024));
        }
    }
}
