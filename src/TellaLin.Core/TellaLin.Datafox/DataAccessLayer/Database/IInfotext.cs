using System;
using System.Collections.Generic;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// Represents an info text message.
    /// </summary>
    public interface IInfotext : IEntity
    {
        /// <summary>
        /// Gets or sets the <see cref="InfoType" />.
        /// </summary>
        InfoType InfoType { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="ValidFor" />.
        /// </summary>
        ValidFor UserContext { get; set; }

        /// <summary>
        /// Gets or sets the users.
        /// </summary>
        List<ICoreUser> Users { get; set; }

        /// <summary>
        /// Gets or sets the valid since.
        /// </summary>
        DateTime? ValidSince { get; set; }

        /// <summary>
        /// Gets or sets the valid until.
        /// </summary>
        DateTime? ValidUntil { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="ValidFor" />.
        /// </summary>
        ValidFor DeviceContext { get; set; }

        /// <summary>
        /// Gets or sets the Valid PzeMasters.
        /// </summary>
        List<IDevice> ValidPzeMasters { get; set; }
    }
}
