using System;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using TellaLin.Dao.Core;
using TellaLin.Dao.Enums;
using TellaLin.Dao.Helper;
using TellaLin.Dao.OrderConditions;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;

namespace TellaLin.Dao.SearchCriterias
{
	[Serializable]
	public class UserSearch: SearchCriteria
	{
		public UserSearch()
		{
			// Users are sorted by OrderByUser unless a caller replaces OrderBy.
			OrderBy = new OrderByUser();
		}

		private UserRights? rights;

		/// <summary>
		/// Gets or sets the rights.
		/// </summary>
		/// <value>The rights.</value>
		public UserRights? Rights
		{
			get { return rights; }
			set { rights = value; }
		}

		private string logonName;

		/// <summary>
		/// Gets or sets the name of the logon.
		/// </summary>
		/// <value>The name of the logon.</value>
		public string LogonName
		{
			get { return logonName; }
			set { logonName = value; }
		}

		private string computer;

		/// <summary>
		/// Gets or sets the computer.
		/// </summary>
		/// <value>The computer.</value>
		public string Computer
		{
			get { return computer; }
			set { computer = value; }
		}

		private Guid projectId;

		/// <summary>
		/// Gets or sets the project id by which we exclude all users which 
		/// have not yet worked for this project.
		/// </summary>
		/// <value>The project id.</value>
		public Guid ProjectId
		{
			get { return projectId; }
			set
			{
				projectId = value;
				// Distinct is kept in step with ProjectId, because the join to time entries
				// returns one row per entry and the same user repeatedly.
				distinct = !TypeHelper.IsEmpty(projectId);
			}
		}

		private bool distinct;

		/// <summary>
		/// Gets a value indicating whether this instance is distinct.
		/// </summary>
		/// <value><c>true</c> if distinct; otherwise, <c>false</c>.</value>
		public bool Distinct
		{
			get { return distinct; }
		}

		#region SearchCriteria Members
		[Ignore]
		public override ICondition Condition
		{
			get
			{
				// Conditions are added to the scope's own condition object rather than to a copy.
				ICondition condition = Scope != null ? Scope.Condition : new ConditionList();
				if (!TypeHelper.IsEmpty(LogonName))
				{
					// The same cast operator value is used for both LogonName and Computer.
					condition.Add(new AndCondition(typeof(User), "LogonName", (QueryOperator)12, LogonName));
				}

				if (!TypeHelper.IsEmpty(Computer))
				{
					condition.Add(new AndCondition(typeof(User), "Computer", (QueryOperator)12, Computer));
				}

				// A null Rights value means users of every rights level are returned.
				if (Rights.HasValue)
				{
					condition.Add(new AndCondition(typeof(User), "Rights", Rights));
				}

				// Only users with at least one time entry on this project are returned.
				if (!TypeHelper.IsEmpty(ProjectId))
				{
					condition.Add(new Join(typeof(User), "Id", typeof(TimeEntry), "UserId"));
					condition.Add(new AndCondition(typeof(TimeEntry), "ProjectId", ProjectId));
				}

				return condition;
			}
		}

		public override IValueObject CreateNewObject()
		{
			return new UserSearch();
		}

		#endregion
	}
}
