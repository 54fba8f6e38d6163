/*
 * Exception whose message is the CantLockDuePendingEntriesException resource text formatted with
 * the given user.
 */
namespace TellaLin.Interfaces.SummaryService
{
    public class CantLockDuePendingEntriesException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public CantLockDuePendingEntriesException(string user)
            : base(string.Format(ExceptionResources.CantLockDuePendingEntriesException, user))
        {
        }
    }
}
