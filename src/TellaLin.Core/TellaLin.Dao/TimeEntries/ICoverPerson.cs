/*
 * Audited contract tying an approver id to a default cover person, held both as an IUser reference
 * and as a separate id, along with an ApprovalOrigin.
 */
using System;
using PrilaVia.Data;
using PrilaVia.Data.Repository.EntityRelation;
using PrilaVia.Utils;

using TellaLin.Common.DataAccess;
using TellaLin.Dao.Users;
using TellaLin.Enums.Approval;

namespace TellaLin.Dao.TimeEntries
{
    /// <summary>
    /// Contract of CoverPerson.
    /// </summary>
    public interface ICoverPerson : IAuditEntity
    {
        Guid ApproverId { get; set; }
        IUser DefaultCoverPerson { get; set; }
        Guid DefaultCoverPersonId { get; set; }
        ApprovalOrigin Origin { get; set; }

    }
}
