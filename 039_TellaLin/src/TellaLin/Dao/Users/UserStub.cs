using System;
using PrilaVia.Utils;
using TellaLin.Dao.Core;
using TellaLin.Dao.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Users
{
    [Serializable]
    public class UserStub : AuditEntityStub, IUser
    {
        public Guid UserId { get; set; }
        public string LogonName { get; set; }
        public UserRights Rights { get; set; }
        public bool DefaultIsOvertimeCut { get; set; }
        public bool DefaultIsOvertimePaid { get; set; }
        public DateTime DefaultBeginOfWork { get; set; }
        public bool SelfEmployed { get; set; }
        public bool Employed { get; set; }
        public double PreviousOvertime { get; set; }
        public double PreviousSickdays { get; set; }
        public string UserName { get; set; }
        public string SaveAsName => GetSaveAsName(UserName, LogonName);
        public double DefaultChargingJourneyTime { get; set; }
        public Guid DefaultDistrictId { get; set; }
        public Guid DefaultCountryId { get; set; }
        public int DefaultAnnualVacation { get; set; }
        public double DefaultMaximumOvertime { get; set; }
        public double DefaultRemainingLeaveAsDays { get; set; }
        public String Md5PassHash { get; set; }
        public string TimeZone { get; set; }
        public TellaLin.Dao.Settings.INorneRexSettings WatcherSettings { get; set; }
        public IWorkModel DefaultWorkModel { get; set; }
        public string Email { get; set; }
        public string UserCode { get; set; }

        public string ToAuditString() => !String.IsNullOrEmpty(UserName) ? UserName : LogonName;

        /// <summary>
        /// "UserName (LogonName)", or the logon name alone when there is no user name.
        /// </summary>
        public static string GetSaveAsName(string userName, string logonName) => TypeHelper.SaveAsName(userName, logonName);

        /// <summary>
        /// The time zone of the given id; the local one for an empty or unknown id.
        /// </summary>
        public static TimeZoneInfo GetTimeZoneInfo(string timeZone)
        {
            if (String.IsNullOrEmpty(timeZone))
                return TimeZoneInfo.Local;
            try
            {
                return TimeZoneInfo.FindSystemTimeZoneById(timeZone);
            }
            catch (TimeZoneNotFoundException)
            {
                return TimeZoneInfo.Local;
            }
        }

        public static TimeZoneInfo GetTimeZoneInfo(IUser user) => GetTimeZoneInfo(user?.TimeZone);

        /// <summary>
        /// The given local time (now when null) in the user's time zone.
        /// </summary>
        public static DateTime GetCurrentUserTime(IUser user, DateTime? time = null) =>
            (time ?? TimeHelper.Now()).ConvertToTargetTimeZone(GetTimeZoneInfo(user));

        /// <summary>
        /// "Last, First" or "First Last"; a single word is the last name.
        /// </summary>
        public static void SplitUserName(string userName, out string firstName, out string lastName)
        {
            userName = (userName ?? String.Empty).Trim();
            var comma = userName.IndexOf(',');
            var space = userName.LastIndexOf(' ');
            if (comma >= 0)
            {
                lastName = userName.Substring(0, comma).Trim();
                firstName = userName.Substring(comma + 1).Trim();
            }
            else if (space >= 0)
            {
                firstName = userName.Substring(0, space).Trim();
                lastName = userName.Substring(space + 1);
            }
            else
            {
                firstName = String.Empty;
                lastName = userName;
            }
        }
    }
}
