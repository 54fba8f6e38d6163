/*
 * Supplies a project-search scope whose condition selects projects by matching ProjectAvailability
 * against Confidential.
 */
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using System;
using TellaLin.Dao.Core;
using TellaLin.Dao.Projects;
using TellaLin.Enums.Projects;

namespace TellaLin.Dao.Scopes.ProjectSearch
{
	[Serializable]
	public class ConfidentialProjects : IScope
	{
		#region Implementation of IScope...

		/// <summary>
		/// A fresh condition list is built on each read of this property.
		/// </summary>
		public ICondition Condition => new ConditionList(new AndCondition(typeof(Project), nameof(Project.ProjectAvailability), ProjectAvailability.Confidential));

		#endregion
	}
}
