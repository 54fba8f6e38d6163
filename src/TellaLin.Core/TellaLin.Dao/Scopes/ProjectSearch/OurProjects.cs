/*
 * Supplies a project-search scope limited to projects whose ProjectOwnerId is among the ids given
 * at construction.
 */
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using System;
using TellaLin.Dao.Core;
using TellaLin.Dao.Projects;

namespace TellaLin.Dao.Scopes.ProjectSearch
{
	[Serializable]
	public class OurProjects : IScope
	{
		public Guid[] OurIds { get; }

		public OurProjects(Guid[] myId)
		{
			OurIds = myId;
		}


		#region Implementation of IScope...

		/// <summary>
		/// Built on each read from the current OurIds array.
		/// </summary>
		public ICondition Condition => new ConditionList( new InCondition(typeof(Project), nameof(Project.ProjectOwnerId), OurIds) );

		#endregion
	}
}
