/*
 * Entity contract that adds who created and last updated a record, and when.
 */
using System;

namespace TellaLin.Dao.Core
{
    public interface IAuditEntity : IEntity
    {
        Guid CreatedBy { get; set; }

        DateTime Created { get; set; }

        Guid LastUpdateBy { get; set; }

        DateTime LastUpdate { get; set; }
    }
}
