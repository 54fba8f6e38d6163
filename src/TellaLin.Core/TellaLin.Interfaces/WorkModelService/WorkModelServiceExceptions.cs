/*
 * Defines two work model exceptions with messages from ExceptionResources; one of them formats a
 * user and a date into its text.
 */
using System;

namespace TellaLin.Interfaces.WorkModelService
{
    [Serializable]
    public class NoWorkDayDefinedException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public NoWorkDayDefinedException()
            : base(ExceptionResources.NoWorkDayDefinedException)
        {
        }
    }

    [Serializable]
    public class WorkingTimeModelExistsException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        /// <summary>
        /// validSince is printed with ToShortDateString in the current culture, so its time of day
        /// never reaches the message.
        /// </summary>
        public WorkingTimeModelExistsException(string user, DateTime validSince)
            : base(string.Format(ExceptionResources.WorkingTimeModelExistsException, user, validSince.ToShortDateString()))
        {
        }
    }
}
