using System;

namespace TellaLin.Dao.Users
{

    public interface IWorkday : TellaLin.Module.Infrastructure.DatabaseProvider.IEntity, IEstimatedWorkTimeInfo
    {
        /// <summary>
        ///   Does the user really have to work on this day, or is it his free day, e.g.
        ///   because his working time model may not require him to work on it.
        /// </summary>
        bool HasToWork { get; set; }

        double WorkTime { get; set; }
        double PaidTime { get; set; }
        DateTime BeginOfWork { get; set; }
        double FractionOfDay { get; set; }
        double WorktimeOffset { get; set; }
        bool DynamicWorktime { get; set; }
        DateTime? BeginOfCoreTime { get; set; }
        DateTime? EndOfCoreTime { get; set; }
        double EstimatedWorkTime { get; }
        double EstimatedPaidTime { get; }
        double EstimatedFractionOfDay { get; }
        bool IsShortTimeWorkToday { get; }
        IWorkday RegularWorkday { get; }
        void SetRegularModel(bool isShortTimeWork, IWorkday regularWorkModel);
    }
}
