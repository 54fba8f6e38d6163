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

    }
}
