/*
 * Exception raised when a task cannot be booked for more than its daily maximum of hours; it
 * carries the task id, name and maximum.
 */
using System;

using PrilaVia.Utils;
using TellaLin.Interfaces.Core;

namespace TellaLin.Interfaces.ProjectService
{
    public class TaskMaxTimeExceededException : TellaLinException
    {
        /// <summary>
        /// The quadrupled braces yield the literal text {{de:…}{en:…}}, which goes to
        /// StringHelper.Translate; N2 shows two decimals, e.g. 7.5 as 7.50 in an English culture.
        /// availableWorkingTime is used only in the message.
        /// </summary>
        public TaskMaxTimeExceededException(Guid taskId, string taskName, double maxWorkingTime, double availableWorkingTime)
            : base(StringHelper.Translate($"{{{{de:Die Tätigkeit {taskName} kann nur bis zu {maxWorkingTime:N2} Std. gebucht pro Tag werden. Davon sind noch {availableWorkingTime:N2} Std.verfügbar.}}" +
                                                           $"{{en:The task {taskName} can only be booked up to {maxWorkingTime:N2} h per day. There are {availableWorkingTime:N2} h available.}}}}"))
        {
            this.TaskId = taskId;
            this.TaskName = taskName;
            this.MaxWorkingTime = maxWorkingTime;
        }

        public double MaxWorkingTime { get; }

        public string TaskName { get; }

        public Guid TaskId { get; }
    }
}
