/*
 * Serializable exception whose message formats the NoActiveTimeEntryException resource text with
 * the given user string.
 */
using System;

namespace TellaLin.Interfaces.TimeEntryLoggingService
{
    [Serializable]
    public class NoActiveTimeEntryException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public NoActiveTimeEntryException(string user)
            : base(string.Format(ExceptionResources.NoActiveTimeEntryException, user))
        {
        }
    }
}
