using System;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using TellaLin.Dao.Core;
using TellaLin.Dao.Projects;

namespace TellaLin.Dao.Scopes.ProjectSearch
{
    /// <summary>
    /// Scope for project which are authorized to be used
    /// </summary>
    [Serializable]
    public class AuthorizedProjects : IScope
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
        /// Scope for public projets
        /// </summary>
        private readonly PublicProjects publicProjects;

        /// <summary>
        /// Scope for my confidential projects
        /// </summary>
        private readonly MyConfidentialProjects myConfidentialProjects;

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthorizedProjects"/> class.
        /// </summary>
        /// <param name="userIdParam">The user identifier parameter.</param>
        public AuthorizedProjects(Guid userIdParam)
        {
            userId = userIdParam;

            myProjects = new MyProjects(userId);
            publicProjects = new PublicProjects();
            myConfidentialProjects = new MyConfidentialProjects(userId);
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
                // UNION ALL keeps duplicates, but a project that is both owned and public still
                // matches only once, because the result is used inside an IN test.
                var union = new UnionAll(
                    new SubSelect(typeof (Project), "Id", myProjects.Condition),
                    new SubSelect(typeof (Project), "Id", publicProjects.Condition),
                    new SubSelect(typeof (Project), "Id", myConfidentialProjects.Condition)
                    );

                // Wrapped in a ConditionList so it has the same shape as the other scopes.
                return new ConditionList(new InCondition(typeof (Project), "Id", union));
            }
        }
    }
}
