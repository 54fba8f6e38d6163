/*
 * Builds the query conditions for loading saved time entry filters, restricting them by
 * confidentiality and the creator's UserId and ordering them by confidentiality and then report
 * title.
 */
using System;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using TellaLin.Dao.Core;
using TellaLin.Dao.Settings;

namespace TellaLin.Dao.SearchCriterias
{
	public class TimeEntryFilterSearch : SearchCriteria
	{
		public TimeEntryFilterSearch()
		{
			// Sorts ascending on Confidentiality and then ReportTitle, passed as one
			// comma-separated string.
			OrderBy = new OrderBy(typeof (TimeEntryFilter), "Confidentiality,ReportTitle", Ordering.Ascending);
		}
		public override ICondition Condition
		{
			get
			{
				// Each read adds new conditions to the base condition or, if there is none, to a
				// new ConditionList; at most one of the three branches matches, and any other
				// Confidentiality value adds nothing.
				ICondition con = base.Condition ?? new ConditionList();
				
				if (this.Confidentiality == Confidentiality.Undefined)
				{
					// Undefined covers both kinds: public filters, or private filters whose
					// CreatedBy equals UserId.
					con.Add(new Parenthesize(ConditionOperator.And,
						new AndCondition(typeof(TimeEntryFilter), "Confidentiality",
							Confidentiality.Public),
						new Parenthesize(ConditionOperator.Or,
							new AndCondition(typeof (TimeEntryFilter), "Confidentiality",
								Confidentiality.Private),
							new AndCondition(typeof (TimeEntryFilter), "CreatedBy",
								UserId))));
				}

				if (this.Confidentiality == Confidentiality.Public)
				{
					con.Add(new AndCondition(typeof(TimeEntryFilter), "Confidentiality",
						Confidentiality.Public));
				}

				if (this.Confidentiality == Confidentiality.Private)
				{
					// Private filters are limited to their creator; if UserId was never set it is
					// Guid.Empty and CreatedBy is compared with that.
					con.Add(new Parenthesize(ConditionOperator.And,
						new AndCondition(typeof (TimeEntryFilter), "Confidentiality",
							Confidentiality.Private),
						new AndCondition(typeof (TimeEntryFilter), "CreatedBy",
							UserId)));
				}

				return con;
			}
		}

		public Guid UserId
		{
			get { return userId; }
			set { userId = value; }
		}
		private Guid userId;

		public Confidentiality Confidentiality
		{
			get { return confidentiality; }
			set { confidentiality = value; }
		}
		private Confidentiality confidentiality;

		public bool DeepLoad
		{
			get { return deepLoad; }
			set { deepLoad = value; }
		}
		private bool deepLoad;

		public override IValueObject CreateNewObject()
		{
			return new TimeEntryFilterSearch();
		}
	}
}
