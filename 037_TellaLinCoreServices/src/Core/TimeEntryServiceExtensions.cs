using System;
using TellaLin.Dao.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using ITimeEntryServiceBl = TellaLin.Interfaces.TimeEntryService.ITimeEntryService;

namespace TellaLin.Core.Services
{
    /// <summary>
    /// 031 TimeEntryService has DeleteTimeEntries(connection, IUserDelete) (removes a user's time
    /// entries up to DeleteUntil), but the 004 interface lists only the List&lt;Guid&gt; form.
    /// Until the interface carries the overload, this forwards to the implementation's method;
    /// once it does, the instance method is chosen and this extension is no longer used.
    /// </summary>
    internal static class TimeEntryServiceExtensions
    {
        public static void DeleteTimeEntries(this ITimeEntryServiceBl service, ITellaLinConnection connection, IUserDelete userProfile)
        {
            var method = service.GetType().GetMethod("DeleteTimeEntries", new[] { typeof(ITellaLinConnection), typeof(IUserDelete) });
            if (method == null)
                throw new NotSupportedException(service.GetType().FullName + " cannot delete the time entries of a user.");
            method.Invoke(service, new object[] { connection, userProfile });
        }
    }
}
