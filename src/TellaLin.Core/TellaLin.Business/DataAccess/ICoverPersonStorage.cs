/*
 * Storage contract for cover persons, read and deleted per user list and ApprovalOrigin, and saved
 * as a batch.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Approval;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{
    public interface ICoverPersonStorage
    {
        // CoverPersons
        List<ICoverPerson> GetCoverPersons(ITellaLinConnection connection, List<Guid> userIds, ApprovalOrigin origin);
        /// <summary>
        /// Filters by the current user's id alone, with no origin argument.
        /// </summary>
        List<ICoverPerson> GetAvailableCoverPersonForIdentity(ITellaLinConnection connection, Guid currentUserId);
        List<ICoverPerson> SaveCoverPersons(ITellaLinConnection connection, List<ICoverPerson> coverPersons);
        void DeleteCoverPersons(ITellaLinConnection connection, List<Guid> userIds, ApprovalOrigin origin);
    }
}
