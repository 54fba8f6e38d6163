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
    }
}
