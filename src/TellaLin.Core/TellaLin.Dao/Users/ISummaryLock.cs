/*
 * Entity contract holding a single Locked DateTime on top of IEntity.
 */
using System;
using PrilaVia.Data;
using PrilaVia.Utils;
using TellaLin.Common.DataAccess;

namespace TellaLin.Dao.Users
{
    /// <summary>
    /// Contract of SummaryLock.
    /// </summary>
    public interface ISummaryLock : IEntity
    {
        DateTime Locked { get; set; }
    }
}
