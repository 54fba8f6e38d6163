/*
 * Storage contract for approvers, read and deleted in bulk by a list of user ids filtered by
 * ApprovalOrigin, and saved one at a time.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Approval;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{
    public interface IApprovalStorage
    {
        List<IApprover> GetApprovers(ITellaLinConnection connection, List<Guid> userIds, ApprovalOrigin origin);
        IApprover SaveApprover(ITellaLinConnection connection, IApprover approver);
        void DeleteApprovers(ITellaLinConnection connection, List<Guid> userIds, ApprovalOrigin origin);
    }
}
