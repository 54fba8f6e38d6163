/*
 * Audited contract pairing an approver id and name with a user id and name and a group name. It
 * has the same members as IApprover except Origin.
 */
using System;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Common.DataAccess;

namespace TellaLin.Dao.TimeEntries
{
    /// <summary>
    /// Contract of ChangeRequestTimeEntryApprover.
    /// </summary>
    public interface IChangeRequestTimeEntryApprover : IAuditEntity
    {
        Guid ApproverId { get; set; }
        string ApproverName { get; set; }
        Guid UserId { get; set; }
        string UserName { get; set; }
        string GroupName { get; set; }
    }
}
