/*
 * Declares the approval contract for cover persons and approvers. Every member takes the caller's
 * ITellaLinConnection first. Reads and deletes select records by a list of user ids together with
 * an ApprovalOrigin, while saves take the records themselves. SaveCoverPersons returns a list and
 * SaveApprover returns an IApprover rather than nothing.
 */
using System;
using System.Collections.Generic;

using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.Approval;
using TellaLin.Enums.Groups;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Interfaces.ApprovalService
{
    public interface IApprovalService : ITellaLinService
    {
        List<ICoverPerson> GetCoverPersons(ITellaLinConnection connection, List<Guid> userIds, ApprovalOrigin origin);
        /// <summary>
        /// Unlike the other reads, this one takes a single user id and no ApprovalOrigin.
        /// </summary>
        List<ICoverPerson> GetAvailableCoverPersonForIdentity(ITellaLinConnection connection, Guid currentUserId);
        List<ICoverPerson> SaveCoverPersons(ITellaLinConnection connection, List<ICoverPerson> coverPersons);
        void DeleteCoverPersons(ITellaLinConnection connection, List<Guid> userIds, ApprovalOrigin origin);
        List<IApprover> GetApprovers(ITellaLinConnection connection, List<Guid> userIds, ApprovalOrigin origin);
        IApprover SaveApprover(ITellaLinConnection connection, IApprover approver);
        void DeleteApprovers(ITellaLinConnection connection, List<Guid> userIds, ApprovalOrigin origin);
    }
}
