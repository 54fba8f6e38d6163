/*
 * Pageable user search contract. It filters by rights, logon name, a generic search string,
 * projects, user ids, account type, group membership and exclusion, group leader or assistant,
 * coverage user, deletion state and user code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
  using TellaLin.Dao.Core;
  using TellaLin.Dao.Groups;
  using TellaLin.Dao.OrderConditions;
  using TellaLin.Dao.Security;
  using TellaLin.Dao.SearchCriterias;
  using TellaLin.Dao.TimeEntries;
  using TellaLin.Enums.Groups;
  using TellaLin.Enums.Users;
  using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Users
{
    /// <summary>
    /// Contract of UserSearch.
    /// </summary>
    public interface IUserSearch : IPagingContext
    {
        /// <summary>
        /// Returns a UnionAll query part built for the given coverage id rather than a stored
        /// criterion.
        /// </summary>
        UnionAll GetGroupCondition(Guid coverageId);
        /// <summary>
        /// Rights and IsUserDeleted are nullable and can be left unset, while the Guid and enum
        /// criteria always hold some value.
        /// </summary>
        UserRights? Rights { get; set; }
        string LogonName { get; set; }
        string GenericSearch { get; set; }
        Guid ProjectId { get; set; }
        Guid[] FilteredProjectIds { get; set; }
        Guid UserId { get; set; }
        UserAccountType UserAccountType { get; set; }
        UserFiltering UserFiltering { get; set; }
        Guid[] FilteredUserIds { get; set; }
        Guid[] IsNotInGroupIds { get; set; }
        Guid[] IsInGroupIds { get; set; }
        Guid GroupLeaderOrAssistantId { get; set; }
        Guid CoverageUserId { get; set; }
        void SetCoverageUserId(Guid userId);
        bool? IsUserDeleted { get; set; }
        string UserCode { get; set; }
        /// <summary>
        /// Get-only, so callers cannot set it through this contract.
        /// </summary>
        bool Distinct { get; }
        List<Guid> CoveredUserIds { get; set; }
        ICondition FilterUserCondition { get; set; }
    }
}
