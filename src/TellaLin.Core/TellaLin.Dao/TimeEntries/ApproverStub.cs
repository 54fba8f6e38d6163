/*
 * Serializable data holder implementing IApprover on top of AuditEntityStub. It adds approver and
 * user ids and names, a group name and the ApprovalOrigin, with no logic.
 */
using TellaLin.Dao.Core;
using PrilaVia.Data;
using System;
using TellaLin.Common.DataAccess;
using TellaLin.Enums.Approval;

namespace TellaLin.Dao.TimeEntries
{
    [Serializable]
    public class ApproverStub : AuditEntityStub, IApprover
    {
        public Guid ApproverId { get; set; }
        public string ApproverName { get; set; }
        public string GroupName { get; set; }
        public ApprovalOrigin Origin { get; set; }
        public Guid UserId { get; set; }
        public string UserName { get; set; }
    }
}
