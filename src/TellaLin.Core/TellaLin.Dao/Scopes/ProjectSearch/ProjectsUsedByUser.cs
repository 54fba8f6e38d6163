using System;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using TellaLin.Dao.Core;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;

namespace TellaLin.Dao.Scopes.ProjectSearch
{
    /// <summary>
    /// Scope for projects the user has booked time entries to
    /// </summary>
    [Serializable]
    public class ProjectsUsedByUser : IScope
    {
        /// <summary>
        /// The user identifier
        /// </summary>
        private readonly Guid userId;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectsUsedByUser"/> class.
        /// </summary>
        /// <param name="userIdParam">The user identifier.</param>
        public ProjectsUsedByUser(Guid userIdParam)
        {
            userId = userIdParam;
        }

        /// <summary>
        /// Gets the condition for this scope
        /// </summary>
        /// <value>
        /// The condition.
        /// </value>
        public ICondition Condition
        {
            get
            {
                // The join yields one row per time entry, so a project shows up once per booking
                // unless the caller groups the results.
                return new ConditionList(
                    new Join(typeof (TimeEntry), "ProjectId", typeof (Project)),
                    new AndCondition(typeof (TimeEntry), "UserId", userId)
                    );
            }
        }
    }
}
