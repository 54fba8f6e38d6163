/*
 * Contract for an audited approver record linking an approver id and name to a user id and name,
 * with a group name and an ApprovalOrigin.
 */
using System;
using PrilaVia.Data;

using TellaLin.Common.DataAccess;
using TellaLin.Enums.Approval;

namespace TellaLin.Dao.TimeEntries
{
    /// <summary>
    /// Contract of Approver.
    /// </summary>
    public interface IApprover : IAuditEntity
    {
        Guid ApproverId { get; set; }
        string ApproverName { get; set; }
        string GroupName { get; set; }
        ApprovalOrigin Origin { get; set; }
        Guid UserId { get; set; }
        string UserName { get; set; }

    }
}
