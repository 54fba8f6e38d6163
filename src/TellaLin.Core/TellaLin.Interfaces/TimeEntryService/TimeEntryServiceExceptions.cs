/*
 * Defines the time entry service's TellaLin exceptions, each built by passing a message from
 * ExceptionResources to the TellaLinException base, so the wording lives in the resources and not
 * in these classes. Most take no arguments and use the resource text as it is. The missing-project
 * and missing-task exceptions format their names into the text with string.Format, filling the
 * placeholders in argument order.
 */
using System;

namespace TellaLin.Interfaces.TimeEntryService
{
    [Serializable]
    public class CantChangePaidEntryException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public CantChangePaidEntryException()
            : base(ExceptionResources.CantChangePaidEntryException)
        {
        }
    }

    /// <summary>
    /// The message is the fixed resource text and carries neither the logon time nor any limit it
    /// was checked against.
    /// </summary>
    [Serializable]
    public class LogonTimeIsTooFarInFutureException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public LogonTimeIsTooFarInFutureException()
            : base(ExceptionResources.LogonTimeIsTooFarInFutureException)
        {
        }
    }

    [Serializable]
    public class MissingProjectException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        /// <summary>
        /// projectName fills placeholder {0} of the resource text, and a null name formats as an
        /// empty string.
        /// </summary>
        public MissingProjectException(string projectName)
            : base(string.Format(ExceptionResources.MissingProjectException, projectName))
        {
        }
    }

    [Serializable]
    public class MissingProjectTaskException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        /// <summary>
        /// projectName is {0} and taskName is {1}, so swapping the arguments in a call swaps them
        /// in the message.
        /// </summary>
        public MissingProjectTaskException(string projectName, string taskName)
            : base(string.Format(ExceptionResources.MissingProjectTaskException, projectName, taskName))
        {
        }
    }

    [Serializable]
    public class NoTimeEntriesFoundException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public NoTimeEntriesFoundException()
            : base(ExceptionResources.NoTimeEntriesFoundException)
        {
        }
    }

    [Serializable]
    public class SummaryIsLockedAssignException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public SummaryIsLockedAssignException()
            : base(ExceptionResources.SummaryIsLockedAssignException)
        {
        }
    }

    [Serializable]
    public class TimeEntryAttendanceTimesAlreadyApprovedException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public TimeEntryAttendanceTimesAlreadyApprovedException()
            : base(ExceptionResources.TimeEntryAttendanceTimesAlreadyApprovedException)
        {
        }
    }

    [Serializable]
    public class TimeEntryProjectTimesAlreadyApprovedException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public TimeEntryProjectTimesAlreadyApprovedException()
            : base(ExceptionResources.TimeEntryProjectTimesAlreadyApprovedException)
        {
        }
    }

    [Serializable]
    public class UserCanNotBookOnPlannedAbsenceException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        /// <summary>
        /// Like the other argument-free exceptions, it is built only from the resource text, so a
        /// caller can't add the date or the user to the message.
        /// </summary>
        public UserCanNotBookOnPlannedAbsenceException()
            : base(ExceptionResources.UserCanNotBookOnPlannedAbsenceException)
        {
        }
    }

    [Serializable]
    public class UserCanOnlyBookInBetweenJoiningAndLeavingException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public UserCanOnlyBookInBetweenJoiningAndLeavingException()
            : base(ExceptionResources.UserCanOnlyBookInBetweenJoiningAndLeavingException)
        {
        }
    }

    [Serializable]
    public class UserCanOnlyBookOnRegularWorkdaysException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public UserCanOnlyBookOnRegularWorkdaysException()
            : base(ExceptionResources.UserCanOnlyBookOnRegularWorkdaysException)
        {
        }
    }
}
