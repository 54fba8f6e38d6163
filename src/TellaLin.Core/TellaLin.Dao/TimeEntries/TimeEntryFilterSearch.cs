/*
 * Search criteria for TimeEntryFilter records, ordered by Confidentiality and then ReportTitle.
 * Reading Condition adds confidentiality restrictions to the base condition, based on
 * Confidentiality and UserId.
 */
using System;
using PrilaVia.Data;
using PrilaVia.Data.Projection.Attributes;
using PrilaVia.Data.Queries;
using TellaLin.Dao.Core;
using TellaLin.Enums.Core;

namespace TellaLin.Dao.TimeEntries
{
    #region Implementation    
    using PrilaVia.Utils;
    using TellaLin.Dao.Users;

    [Serializable]
    public class TimeEntryFilterSearch : SearchCriteria, ITimeEntryFilterSearch
    {
        public TimeEntryFilterSearch()
        {
            OrderBy = new OrderBy(typeof(TimeEntryFilter), "Confidentiality,ReportTitle");
        }

        public override ICondition Condition
        {
            get
            {
                // When the base criteria supply no condition, a new empty ConditionList is used
                // instead.
                ICondition con = base.Condition;

                con = con ?? new ConditionList();

                var conList = con;

                // Undefined or All adds the restriction Confidentiality equals All.
                if (Confidentiality == Confidentiality.Undefined || Confidentiality == Confidentiality.All)
                {
                    conList.Add(new AndCondition(typeof(TimeEntryFilter), "Confidentiality", Confidentiality.All));
                }

                // Undefined or Public adds a grouped OR: Confidentiality is Public, or CreatedBy
                // equals UserId. Other Confidentiality values add neither restriction.
                if (Confidentiality == Confidentiality.Undefined || Confidentiality == Confidentiality.Public)
                {
                    conList.Add(new Parenthesize(ConditionOperator.Or, new ICondition[]
                    {
                        new AndCondition(typeof(TimeEntryFilter), "Confidentiality", Confidentiality.Public),
                        new AndCondition(typeof(TimeEntryFilter), "CreatedBy", UserId)
                    }));
                }

                return conList;
            }
        }
        #endregion

        Guid userId;

        public Guid UserId
        {
            get => userId;

            set => userId = value;
        }

        Confidentiality confidentiality;

        public Confidentiality Confidentiality
        {
            get => confidentiality;

            set => confidentiality = value;
        }

        /// <summary>
        /// If true performs an custom entity mapping.
        /// </summary>
        bool deepLoad;

        public bool DeepLoad
        {
            get => deepLoad;
            set => deepLoad = value;
        }

        #region Factory Method
        public override IValueObject CreateNewObject()
        {
            return new TimeEntryFilterSearch();
        }
        #endregion
    }
}
