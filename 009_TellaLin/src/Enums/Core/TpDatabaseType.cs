using System;

namespace TellaLin.Enums.Core
{
    /// <summary>
    /// Enthält die verschiedenen Datenbankversionen, die für TellaLin unterstützt werden.
    /// </summary>
    public enum TpDatabaseType
    {
        /// <summary>
        /// undefiniert.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Microsoft Access.
        /// </summary>
        Access = 1,

        /// <summary>
        /// Microsoft Sql Server.
        /// </summary>
        SqlServer = 2,

        /// <summary>
        /// Microsoft Sql Server 2000
        /// </summary>
        [Obsolete]
        SqlServer2000 = 3,

        /// <summary>
        /// web service
        /// </summary>
        WebService = 4
    }
}
