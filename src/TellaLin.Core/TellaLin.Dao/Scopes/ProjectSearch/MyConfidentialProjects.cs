using System;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using TellaLin.Dao.Core;
using TellaLin.Dao.Projects;
using TellaLin.Enums.Projects;

namespace TellaLin.Dao.Scopes.ProjectSearch
{
    /// <summary>
    /// Scope for projects I am confidentialy involved in
    /// </summary>
    [Serializable]
    public class MyConfidentialProjects : IScope
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MyConfidentialProjects"/> class.
        /// </summary>
        /// <param name="myId">My id.</param>
        public MyConfidentialProjects(Guid myId)
        {
            MyId = myId;
        }

        /// <summary>
        /// Gets my id
        /// </summary>
        /// <value>
        /// My id.
        /// </value>
        public Guid MyId { get; }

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
                // These conditions are combined, so a row must be confidential, joined to a
                // relation, allowed for use and belong to MyId; an owner with no relation row does
                // not match here.
                return new ConditionList(
                    new AndCondition(typeof (Project), "ProjectAvailability", ProjectAvailability.Confidential),
                    new Join(typeof (Project), "Id", typeof (ProjectUserRelation), "ProjectId"),
                    new AndCondition(typeof (ProjectUserRelation), "IsAllowedToUseProject", true),
                    new AndCondition(typeof (ProjectUserRelation), "UserId", MyId)
                    );
            }
        }
    }
}
