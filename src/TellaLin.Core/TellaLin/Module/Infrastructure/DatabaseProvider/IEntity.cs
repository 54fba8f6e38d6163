/*
 * Base entity contract: a Guid Id and an IsNew flag.
 */
using System;

namespace TellaLin.Module.Infrastructure.DatabaseProvider
{
    public interface IEntity
    {
        Guid Id { get; set; }

        bool IsNew { get; set; }
    }
}
