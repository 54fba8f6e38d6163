/*
 * Search criteria for summaries that are both pageable and an entity. They cover user and
 * time-frame filtering modes, explicit user and summary id lists, a reporting window, a
 * last-calculation time, a single user id and a prebuilt user condition.
 */
using System;
using TellaLin.Dao.Core;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using TellaLin.Dao.SearchCriterias;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;

namespace TellaLin.Dao.Users
{
    /// <summary>
    /// Contract of SummarySearch.
    /// </summary>
    public interface ISummarySearch : IPagingContext, IEntity
    {
        UserFiltering UserFiltering { get; set; }
        TimeFrameFiltering TimeFrameFiltering { get; set; }
        List<Guid> FilterUsers { get; set; }
        List<Guid> FilterSummaryIds { get; set; }
        DateTime StartReporting { get; set; }
        DateTime EndReporting { get; set; }
        DateTime LastCalculationTime { get; set; }
        Guid UserId { get; set; }
        ICondition FilterUserCondition { get; set; }
    }
}
