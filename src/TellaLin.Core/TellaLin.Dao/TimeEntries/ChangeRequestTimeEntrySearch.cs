/*
 * Paging search object for change-request time entries. It carries the criteria: request type,
 * reasons, user and approver id lists, and a date range. By default results are ordered ascending
 * by LogonTime.
 */
using System;
using System.Collections.Generic;

using PrilaVia.Data;
using PrilaVia.Data.Queries;

using TellaLin.Dao.SearchCriterias;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Dao.TimeEntries
{
    [Serializable]
    public class ChangeRequestTimeEntrySearch : PagingContext, IChangeRequestTimeEntryFilter
    {
        public static readonly OrderBy OrderByDate = new OrderBy(typeof(ChangeRequestTimeEntry), "LogonTime", Ordering.Ascending);


        public ChangeRequestTimeEntrySearch()
            : base()
        {
            this.OrderBy = OrderByDate;
        }

        public ChangeRequestTimeEntrySearch(OrderBy orderByParam)
            : base()
        {
            this.OrderBy = orderByParam;
        }

        /// <summary>
        /// Filter for one change request type
        /// </summary>
        [PropertyName("REQUEST_TYPE")]
        public ChangeRequestType? ChangeRequestType
        {
            get;
            set;
        }


        [PropertyName("DECLINE_REASON")]
        public string DeclineReason { get; set; }

        [PropertyName("CHANGE_REASON")]
        public string ChangeReason { get; set; }

        /// <summary>
        /// UserIds and ApproverIds are not initialized and stay null until a caller assigns a list.
        /// </summary>
        [PropertyName("USERS")]
        public List<Guid> UserIds { get; set; }

        [PropertyName("APPROVERS")]
        public List<Guid> ApproverIds { get; set; }

        /// <summary>
        /// StartDate and EndDate hold default(DateTime) until they are set.
        /// </summary>
        [PropertyName("START_DATE")]
        public DateTime StartDate { get; set; }

        [PropertyName("END_DATE")]
        public DateTime EndDate { get; set; }

        #region --{ValueObject]--------------------------------------------------------------------

        /// <summary>
        /// Returns a fresh search with the default LogonTime ordering.
        /// </summary>
        public override IValueObject CreateNewObject()
        {
            return new ChangeRequestTimeEntrySearch();
        }

        #endregion
    }
}
