using System;

namespace TellaLin.Dao.Users
{

    public interface IWorkday
    {
        /// <summary>
        ///   Does the user really have to work on this day, or is it his free day, e.g.
        ///   because his working time model may not require him to work on it.
        /// </summary>
        bool HasToWork { get; set; }

        /// <summary>
        /// Plain flags with setters; nothing here ties them to the begin and end times.
        /// </summary>
        bool IsTimeFrameDefined { get; set; }
        DateTime BeginOfWork { get; set; }
        DateTime EndOfWork { get; set; }

        /// <summary>
        ///   Returns <code>true</code> on a day on which a user punches breaks.
        /// </summary>
        bool IsBreakDefined { get; set; }
        DateTime BeginOfBreak { get; set; }
        DateTime EndOfBreak { get; set; }
        double EstimatedWorkTime { get; set; }

        /// <summary>
        /// The only read-only member, so it cannot be assigned like EstimatedWorkTime; implementers
        /// supply its value.
        /// </summary>
        double EstimatedBreakTime { get; }
    }
}
