/*
 * Serializable data holder implementing ICoverPerson over AuditEntityStub.
 */
using TellaLin.Dao.Core;
using PrilaVia.Data;
using PrilaVia.Data.Repository.EntityRelation;
using PrilaVia.Utils;
using System;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Users;
using TellaLin.Enums.Approval;

namespace TellaLin.Dao.TimeEntries
{
    [Serializable]
    public class CoverPersonStub : AuditEntityStub, ICoverPerson
    {
        public Guid ApproverId { get; set; }
        /// <summary>
        /// DefaultCoverPerson and DefaultCoverPersonId are separate properties, and nothing here
        /// keeps the reference and the id in step.
        /// </summary>
        public IUser DefaultCoverPerson { get; set; }
        public Guid DefaultCoverPersonId { get; set; }
        public ApprovalOrigin Origin { get; set; }
    }
}
