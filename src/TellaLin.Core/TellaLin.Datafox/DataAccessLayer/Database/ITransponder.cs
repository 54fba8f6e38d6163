using System;
using System.Collections.Generic;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// Represents TP specific transponder data.
    /// </summary>
    public interface ITransponder : IEntity
    {
        /// <summary>
        /// Gets or sets the transponder id.
        /// </summary>
        string TransponderId { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="ICoreUser" />.
        /// </summary>
        ICoreUser User { get; set; }

        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        Guid UserId { get; set; }

        /// <summary>
        /// Gets or sets the datafox context.
        /// </summary>
        ValidFor Context { get; set; }

        /// <summary>
        /// Gets or sets the list of assigned datafox master pze devices.
        /// </summary>
        List<IDevice> ValidPzeMasters { get; set; }
    }
}
