using System;
using PrilaVia.Data;

namespace TellaLin.Dao.Users
{

    public interface IWorkModel : IValueObject
    {
        /// <summary>
        /// The PrilaVia.Data PrimaryKey attribute marks Id as the key by which models are stored
        /// and loaded.
        /// </summary>
        [PrimaryKey]
        Guid Id { get; set; }

        DateTime ValidSince { get; set; }

        IWorkday Monday { get; set; }
        IWorkday Tuesday { get; set; }
        IWorkday Wednesday { get; set; }
        IWorkday Thursday { get; set; }
        IWorkday Friday { get; set; }
        IWorkday Saturday { get; set; }
        IWorkday Sunday { get; set; }
        bool IsNew { get; set; }
        bool IsShortTimeWork { get; set; }
        Guid UserId { get; set; }
        void SetCoreTime(DateTime? beginOfCoreTime, DateTime? endOfCoreTime);
        string DisplayName { get; }

        double WorkdaysPerWeek { get; set; }
        double HoursPerWeek { get; set; }
    }
}
