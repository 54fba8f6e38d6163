/*
 * Exceptions of the change request service. All are Serializable and derive from
 * TellaLinException. Each takes its message from ExceptionResources. Only
 * TimeEntryDoesntExistException formats a value into its message: the logon date, as a short date
 * string in the current culture.
 */
using System;

namespace TellaLin.Interfaces.ChangeRequestTimeEntryService
{
    [Serializable]
    public class ApproverHasNotSufficientRigthsException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public ApproverHasNotSufficientRigthsException()
            : base(ExceptionResources.ApproverHasNotSufficientRigthsException)
        {
        }
    }

    [Serializable]
    public class ChangeRequestIdAlreadyExistsException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public ChangeRequestIdAlreadyExistsException()
            : base(ExceptionResources.ChangeRequestIdAlreadyExistsException)
        {
        }
    }

    [Serializable]
    public class TimeEntryDoesntExistException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        /// <summary>
        /// For example, in an en-US culture a logon date of 3 March gives "3/3/…" as {0} of the
        /// message.
        /// </summary>
        public TimeEntryDoesntExistException(DateTime logonDate)
            : base(string.Format(ExceptionResources.TimeEntryDoesntExistException, logonDate.ToShortDateString()))
        {
        }
    }
}
