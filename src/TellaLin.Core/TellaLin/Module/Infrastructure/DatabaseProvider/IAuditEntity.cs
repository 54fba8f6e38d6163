/*
 * Entity with audit fields: creator and last updater, each as a Guid ID and as an ICoreUser, with
 * their timestamps.
 */
using System;

namespace TellaLin.Module.Infrastructure.DatabaseProvider
{
    public interface IAuditEntity : IEntity
    {
        Guid CreatedBy { get; set; }
        DateTime Created { get; set; }
        Guid LastUpdateBy { get; set; }
        DateTime LastUpdate { get; set; }
        ICoreUser CreatedByUser { get; set; }
        ICoreUser LastUpdateByUser { get; set; }
    }
}
