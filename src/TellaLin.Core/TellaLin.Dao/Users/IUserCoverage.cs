/*
 * Entity contract linking a leader id and that leader's UserRights to a user id.
 */
using System;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.AuditTrail;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Users
{
    /// <summary>
    /// Contract of UserCoverage.
    /// </summary>
    public interface IUserCoverage : IEntity
    {
        Guid LeaderId { get; set; }
        UserRights LeaderRights { get; set; }
        Guid UserId { get; set; }
    }
}
