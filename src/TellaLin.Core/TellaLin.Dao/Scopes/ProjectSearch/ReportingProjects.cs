using System;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using TellaLin.Dao.Core;
using TellaLin.Dao.Projects;

namespace TellaLin.Dao.Scopes.ProjectSearch
{
    /// <summary>
    /// Scope for projects which can be used as a filter in reporting. This are my projects and projects I am assistant of. 
    /// </summary>
    [Serializable]
    public class ReportingProjects : IScope
    {
        /// <summary>
        /// The user id whos authorized projects should be loaded
        /// </summary>
        private readonly Guid userId;

        /// <summary>
        /// Scope for my projects
        /// </summary>
        private readonly MyProjects myProjects;

        /// <summary>
        /// Scope for my assistant projets
        /// </summary>
        private readonly MyAssistantProjects myAssistantProjects;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportingProjects"/> class.
        /// </summary>
        /// <param name="userIdParam">The user identifier parameter.</param>
        public ReportingProjects(Guid userIdParam)
        {
            userId = userIdParam;

            myProjects = new MyProjects(userId);
            myAssistantProjects = new MyAssistantProjects(userId);
        }

        /// <summary>
        /// Gets the condition of the scope
        /// </summary>
        /// <value>
        /// The condition.
        /// </value>
        public ICondition Condition
        {
            get
            {
                // Public projects are left out on purpose, so reporting only covers projects the
                // user owns or assists on.
                var union = new UnionAll(
                    new SubSelect(typeof (Project), "Id", myProjects.Condition),
                    new SubSelect(typeof (Project), "Id", myAssistantProjects.Condition)
                    );

                // Duplicates from the UNION ALL cannot repeat a project, because the result only
                // feeds an IN test.
                return new ConditionList(new InCondition(typeof (Project), "Id", union));
            }
        }
    }
}
