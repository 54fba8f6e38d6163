using System;
using TellaLin.Dao.Enums;

namespace TellaLin.Dao.Users
{
    /// <summary>
    /// Every member is read-write except SaveAsName, so implementers must supply a setter for each
    /// of the others.
    /// </summary>
    public interface IUser : TellaLin.Module.Infrastructure.DatabaseProvider.ICoreUser
    {
        Guid UserId { get; set; }
        string LogonName { get; set; }
        UserRights Rights { get; set; }
        bool DefaultIsOvertimeCut { get; set; }
        bool DefaultIsOvertimePaid { get; set; }
        DateTime DefaultBeginOfWork { get; set; }
        bool SelfEmployed { get; }
        bool Employed { get; }
        double PreviousOvertime { get; set; }
        double PreviousSickdays { get; set; }

        string UserName { get; set; }
        /// <summary>
        /// Read-only, unlike UserName, so callers cannot assign it; the implementing class decides
        /// its value.
        /// </summary>
        string SaveAsName { get; }
    
        double DefaultChargingJourneyTime { get; set; }
        Guid DefaultDistrictId { get; set; }

        Guid DefaultCountryId { get; set; }

        int DefaultAnnualVacation { get; set; }
        double DefaultMaximumOvertime { get; set; }

        double DefaultRemainingLeaveAsDays { get; set; }

        String Md5PassHash { get; set; }
        string TimeZone { get; set; }
        TellaLin.Dao.Settings.INorneRexSettings WatcherSettings { get; set; }
        IWorkModel DefaultWorkModel { get; set; }

    }
}
