/*
 * Holds paging and filter settings for project queries and turns them into a query condition on
 * demand. Each read of Condition starts from the scope's condition when a Scope is set, otherwise
 * from a new ConditionList. It then appends one clause per filled filter: name prefix, code, free
 * text, the user's time entries, id list or custom condition, current date window, life-cycle
 * flags and parent project. By default, results are ordered by OrderByProject and limited to new
 * and running projects.
 */
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using PrilaVia.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Dao.Core;
using TellaLin.Dao.OrderConditions;
using TellaLin.Dao.SearchCriterias;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Projects;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Projects
{
	using IPagingContext = Core.IPagingContext;
	
	[Serializable]
	public class ProjectSearch : PagingContext, IProjectSearch
	{
		#region KeyValueInfo

		#region attributes

		private bool distinct;

		public string GenericSearch { get; set; }

		public string ProjectName { get; set; }

		private Guid userId;
		public Guid UserId
		{
			get { return userId; }
			// Setting a non-empty user turns Distinct on. This matches the join onto time entries
			// in Condition, which can return a project once per entry by that user.
			set { userId = value; distinct = !userId.IsEmpty(); }
		}

		public bool Distinct { get { return distinct; } }

		public bool InTimeFrame { get; set; }

		public bool EnrichWithTasks { get; set; }

		public bool EnrichWithUserRelations { get; set; }

		public List<Guid> ProjectIds { get; set; }

		public ProjectLifeCycle ProjectLifeCycle { get; set; }

		public Guid? ParentProjectId { get; set; }

		public bool EnrichWithUserDefinedCustomer { get; set; }

		public List<Guid> TaskIds { get; set; }

		public string ProjectCode { get; set; }

		[Ignore]
		public bool IncludeParentProjects { get; set; }

		private bool sortByUsingFrequency;
		[Ignore]
		public bool SortByUsingFrequency
		{
			get { return sortByUsingFrequency; }
			set
			{
				sortByUsingFrequency = value;
				// Turning frequency sorting on drops the current OrderBy. Turning it off again
				// does not restore OrderByProject.
				if (sortByUsingFrequency)
					OrderBy = null;
			}
		}

		public ICondition FilterProjectsCondition { get; set; }

		#endregion

		[Ignore]
		public override ICondition Condition
		{
			get
			{
				ICondition conditions = Scope != null ? Scope.Condition : new ConditionList();

				if (!ProjectName.IsEmpty())
				{
					// Prefix match: "Web" becomes "Web%".
					conditions.Add(new AndCondition(typeof(Project), "ProjectName", QueryOperator.Like, ProjectName + "%"));
				}

				if (!ProjectCode.IsEmpty())
				{
					conditions.Add(new AndCondition(typeof(Project), "ProjectCode", QueryOperator.Equals, ProjectCode));
				}

				// Free text matches anywhere in the name or the description. The clause is grouped
				// in parentheses so its OR does not loosen the other clauses.
				if (!GenericSearch.IsEmpty())
					conditions.Add(
					new Parenthesize(ConditionOperator.or,
						new OrCondition(typeof(Project), "ProjectName", QueryOperator.Like, "%" + GenericSearch + "%"),
						new OrCondition(typeof(Project), "ProjectDescription", QueryOperator.Like, "%" + GenericSearch + "%")
						));

				if (!UserId.IsEmpty())
				{
					conditions.Add(new Join(typeof(Project), "Id", typeof(TimeEntry), "ProjectId"));
					conditions.Add(new AndCondition(typeof(TimeEntry), "UserId", UserId));
				}

				// A custom filter condition replaces the id list entirely. A null or empty id list
				// adds no filter, rather than excluding all projects.
				if (FilterProjectsCondition != null)
				{
					conditions.Add(FilterProjectsCondition);
				}
				else if (ProjectIds != null && ProjectIds.Any())
				{
					conditions.Add(new InCondition(typeof(Project), "Id", ProjectIds as IList));
				}

				if (InTimeFrame)
				{
					// A project is in the time frame when its start is today or earlier and its
					// end is today or later. A null date counts as open.
					conditions.Add(
						new Parenthesize(
							new AndCondition(typeof(Project), "StartDate", QueryOperator.LessOrEqualThan, TimeHelper.Today), new OrCondition(typeof(Project), "StartDate", null)));
					conditions.Add(
						new Parenthesize(
							new AndCondition(typeof(Project), "EndDate", QueryOperator.GreaterOrEqualThan, TimeHelper.Today), new OrCondition(typeof(Project), "EndDate", null)));
				}

				// The flag value is split into the single life cycles it contains. The default New
				// | Running yields two values and an IN clause, one flag yields an equality, and
				// no recognized flag adds no filter.
				if (ProjectLifeCycle != ProjectLifeCycle.All)
				{
					var lifeCycles = new List<ProjectLifeCycle>();
					if ((ProjectLifeCycle & ProjectLifeCycle.New) == ProjectLifeCycle.New)
					{
						lifeCycles.Add(ProjectLifeCycle.New);
					}
					if ((ProjectLifeCycle & ProjectLifeCycle.Running) == ProjectLifeCycle.Running)
					{
						lifeCycles.Add(ProjectLifeCycle.Running);
					}
					if ((ProjectLifeCycle & ProjectLifeCycle.Concluded) == ProjectLifeCycle.Concluded)
					{
						lifeCycles.Add(ProjectLifeCycle.Concluded);
					}
					if ((ProjectLifeCycle & ProjectLifeCycle.Archived) == ProjectLifeCycle.Archived)
					{
						lifeCycles.Add(ProjectLifeCycle.Archived);
					}

					if (lifeCycles.Count == 1)
					{
						conditions.Add(new AndCondition(typeof(Project), "ProjectLifeCycle", lifeCycles[0]));
					}
					else if (lifeCycles.Count > 1)
					{
						conditions.Add(new InCondition(typeof(Project), "ProjectLifeCycle", lifeCycles as IList));
					}
				}

				if (ParentProjectId.HasValue)
				{
					conditions.Add(new AndCondition(typeof(Project), "ParentProjectId", ParentProjectId));
				}

				return conditions;
			}
		}
		#endregion

		#region ctor

		public ProjectSearch()
		{
			OrderBy = new OrderByProject();
			ProjectLifeCycle = ProjectLifeCycle.Running | ProjectLifeCycle.New;
		}

		public override IValueObject CreateNewObject()
		{
			return new ProjectSearch();
		}

		#endregion
	}
}
