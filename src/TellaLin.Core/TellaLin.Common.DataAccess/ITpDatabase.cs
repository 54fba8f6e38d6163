using System;
using System.Threading;
using PrilaVia.Data.Internal;
using TellaLin.Interfaces.Core;

namespace TellaLin.Common.DataAccess
{
    /// <summary>
    /// A persister of a TellaLin database.
    /// </summary>
    public interface ITpDatabase : IPersister
    {
        Guid CurrentUserId { get; set; }
        string PrepareSql(string sqlToPrepare);
        ConnectionFailed OnConnectionFailed { get; set; }
    }
}
