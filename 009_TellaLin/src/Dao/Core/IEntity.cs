/*
 * Contract for entities with a Guid Id and an IsNew flag.
 */
using System;

namespace TellaLin.Dao.Core
{
    public interface IEntity
    {
        Guid Id { get; set; }

        bool IsNew { get; set; }
    }
}
