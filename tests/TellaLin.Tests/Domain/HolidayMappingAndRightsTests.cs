/*
 * Three checks on domain rules. First, a numbered-weekday rule becomes a dated public holiday of
 * that type and can be turned back into the rule. Second, user salary-export values override the
 * global ones only where they are set. Third, a principal answers role checks both by the function
 * names it was given and by ranked rights.
 */
using System;
using PrilaVia.Model.PublicHolidays;
using TellaLin.Dao.Holidays.Mappings;
using TellaLin.Dao.Security;
using TellaLin.Dao.Settings;
using TellaLin.Dao.Users;
using TellaLin.Enums.PublicHolidays;
using Xunit;

namespace TellaLin.Tests.Domain
{
    public class HolidayMappingAndRightsTests
    {
        [Fact]
        public void NumberedWeekdayBecomesAPublicHolidayOfItsTypeAndBack()
        {
            // Init sets up the holiday mappings before any rule is converted.
            PublicHolidayMapping.Init();
            var id = Guid.NewGuid();
            // The fourth Thursday of November; 1 November 2024 is a Friday, so the Thursdays fall
            // on the 7th, 14th, 21st and 28th.
            var rule = new NumberedWeekdayStub { Id = id, Name = "Thanksgiving", Number = 4, WeekDay = DayOfWeek.Thursday, Month = 11 };

            // Converts the rule to the concrete holiday it gives in 2024.
            var holiday = rule.ToPublicHoliday(2024);

            Assert.Equal(PublicHolidayType.NumberedWeekday, holiday.PublicHolidayType);
            Assert.Equal(DayOfWeek.Thursday, holiday.Weekday);
            Assert.Equal(id, holiday.Id);
            Assert.Equal(new DateTime(2024, 11, 28), holiday.Date);
            // The round trip back to a rule keeps the weekday.
            Assert.Equal(DayOfWeek.Thursday, ((INumberedWeekday)holiday.ToOfficialHoliday()).WeekDay);
        }

        [Fact]
        public void UserSalaryValuesOverrideTheGlobalOnesOnlyWhereSet()
        {
            var global = new GlobalSalaryExportStub { LeaveTypeNo = "100", SicknessTypeNo = "200", NightShiftStartTime = TimeSpan.FromHours(22) };
            // SicknessTypeNo is empty, so the global "200" applies; the other two user values are
            // set and win.
            var user = new UserSalaryExportStub { LeaveTypeNo = "101", SicknessTypeNo = "", NightShiftStartTime = TimeSpan.FromHours(23) };

            // The merged result takes each user value where it is set and the global value
            // otherwise.
            var merged = UserSalaryExportHelper.MergeDefaults(user, global);

            Assert.Equal("101", merged.LeaveTypeNo);
            Assert.Equal("200", merged.SicknessTypeNo);
            Assert.Equal(TimeSpan.FromHours(23), merged.NightShiftStartTime);
        }

        [Fact]
        public void PrincipalKnowsItsFunctionsAndRankedRights()
        {
            var user = new User { LogonName = "anna", Rights = TellaLin.Enums.Users.UserRights.Edit };
            // The only function granted is "core@logon", so "core@administrate" is refused.
            var principal = new TellaLinPrincipal(user, new[] { "core@logon" }, new TellaLinIdentity(user));

            Assert.True(principal.IsInRole("core@logon"));
            Assert.False(principal.IsInRole("core@administrate"));
            // Rights are compared by rank: a user with Edit passes a check for View but not one
            // for Admin.
            Assert.True(principal.IsInRole("View"));
            Assert.False(principal.IsInRole("Admin"));
        }
    }
}
