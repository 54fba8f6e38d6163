using System.Collections.Generic;
using TellaLin.Common.DataAccess.AuditTrail;
using TellaLin.Enums.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Common.DataAccess
{
    /// <summary>
    /// What a transaction did to one audited object: New, Save or Delete, with the changed fields.
    /// </summary>
    public interface IObjectModification
    {
        IAuditEntity Object { get; }
        Modification Modification { get; }
        IEnumerable<IFieldModification> Modifications { get; }
    }
}
