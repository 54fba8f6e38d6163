/*
 * Paged search criteria for change-request time entries: an optional request type, strings for the
 * change and decline reasons, lists of user and approver ids, and a start and end date.
 */
using System;
using TellaLin.Dao.Core;
using System.Collections.Generic;
using PrilaVia.Data;
using PrilaVia.Data.Queries;

using TellaLin.Dao.SearchCriterias;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Dao.TimeEntries
{
    /// <summary>
    /// Contract of ChangeRequestTimeEntrySearch.
    /// </summary>
    public interface IChangeRequestTimeEntryFilter : IPagingContext
    {
        /// <summary>
        /// Nullable, unlike the two dates, so the request type can be left unset.
        /// </summary>
        ChangeRequestType? ChangeRequestType { get; set; }
        string DeclineReason { get; set; }
        string ChangeReason { get; set; }
        List<Guid> UserIds { get; set; }
        List<Guid> ApproverIds { get; set; }
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
    }
}
