using System;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using TellaLin.Dao.Core;
using TellaLin.Dao.Projects;
using TellaLin.Enums.Projects;

namespace TellaLin.Dao.Scopes.ProjectSearch
{
    /// <summary>
    /// Scope for projects I am an assistant of and can book times to other users
    /// </summary>
    [Serializable]
    public class MyAssistantProjects : IScope
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MyAssistantProjects"/> class.
        /// </summary>
        /// <param name="myId">My id.</param>
        public MyAssistantProjects(Guid myId)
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
                // This is the same as MyConfidentialProjects plus the Assistant member type, so
                // public projects where the user is an assistant never match.
                return new ConditionList(
                    new AndCondition(typeof (Project), "ProjectAvailability", ProjectAvailability.Confidential),
                    new Join(typeof (Project), "Id", typeof (ProjectUserRelation), "ProjectId"),
                    new AndCondition(typeof (ProjectUserRelation), "IsAllowedToUseProject", true),
                    new AndCondition(typeof (ProjectUserRelation), "MemberType", ProjectMemberType.Assistant),
                    new AndCondition(typeof (ProjectUserRelation), "UserId", MyId)
                    );
            }
        }
    }
}
