/*
 * Builds the query condition for searching active time entries, on top of the paging and ordering
 * it inherits from PagingContext. Callers set project, task and user filters, either as lists
 * switched on by a flag or as single ids, and the Condition getter combines them each time it is
 * read. Each of the three dimensions adds at most one condition, and an enabled non-empty list
 * beats the single id. The interface-typed list properties convert between the concrete entity
 * lists and their interface views.
 */
using System;
using System.Collections.Generic;

using PrilaVia.Data;
using PrilaVia.Data.Util;
using PrilaVia.Utils;

using TellaLin.Dao.Projects;
using TellaLin.Dao.SearchCriterias;
using TellaLin.Dao.Users;
using PrilaVia.Data.Queries;

namespace TellaLin.Dao.TimeEntries
{
    [Serializable]
    public class ActiveTimeEntryFilter : PagingContext, IActiveTimeEntryFilter
    {
        /// <summary>
        /// Default ordering used by the parameterless constructor: ascending by the entry's
        /// LogonTime.
        /// </summary>
        public static readonly OrderBy OrderByDate = new OrderBy(typeof(ActiveTimeEntry), "LogonTime", Ordering.Ascending);

        /// <summary>
        /// A list filter only takes effect in Condition when its flag is true and its list is not
        /// empty; otherwise Condition falls back to the matching single id.
        /// </summary>
        private bool filterProjects = false;
        private bool filterUsers = false;
        private bool filterTasks = false;
        /// <summary>
        /// Guid.Empty means no filter for that dimension.
        /// </summary>
        private Guid userId = Guid.Empty;
        private Guid projectId = Guid.Empty;
        private Guid taskId = Guid.Empty;

        /// <summary>
        /// Description: Indizierungswert für die Uniqueness.
        /// </summary>
        private const int UNIQUE_NAME = 1;

        /// <summary>
        /// The lists start empty, so the Count checks in Condition work on a newly created filter.
        /// </summary>
        private List<Project> filteredProjects = new List<Project>();
        private List<Task> filteredTasks = new List<Task>();
        private List<User> filteredUsers = new List<User>();

        /// <summary>
        /// Also used by CreateNewObject, so a new filter always starts with OrderByDate.
        /// </summary>
        public ActiveTimeEntryFilter() : base()
        {
            this.OrderBy = OrderByDate;
        }

        /// <summary>
        /// Replaces the default ordering with the caller's OrderBy.
        /// </summary>
        public ActiveTimeEntryFilter(OrderBy orderByParam)
            : base()
        {
            this.OrderBy = orderByParam;
        }

        #region --[IActiveTimeEntryFilter Members]-------------------------------------------------
        [Ignore]
        public override PrilaVia.Data.ICondition Condition
        {
            // When a Scope is set, conditions are added to the object that Scope.Condition
            // returns, not to a new list.
            get
            {
                //Use the condition of an external scope or create a new one
                PrilaVia.Data.ICondition condition = (Scope != null) ? Scope.Condition : new PrilaVia.Data.Queries.ConditionList();

                // For example, with FilterProjects true, two projects in the list and ProjectId
                // also set, only the IN condition on ProjectId is added and ProjectId is not used.
                if (filterProjects && filteredProjects.Count > 0)
                {
                    condition.Add(new InCondition(typeof(ActiveTimeEntry), "ProjectId", filteredProjects));
                }
                else
                    if (this.projectId != Guid.Empty)
                {
                    condition.Add(new AndCondition(typeof(ActiveTimeEntry), "ProjectId", this.projectId));
                }

                // Tasks follow the same precedence as projects: an enabled non-empty list,
                // otherwise TaskId.
                if (filterTasks && filteredTasks.Count > 0)
                {
                    condition.Add(new InCondition(typeof (ActiveTimeEntry), "TaskId", filteredTasks));
                }
                else if (this.taskId != Guid.Empty)
                {
                    condition.Add(new AndCondition(typeof(ActiveTimeEntry), "TaskId", this.taskId));
                }
                
                // Users have three levels: the join-group condition when FilterUsers is true and a
                // group id is set, otherwise the user list, otherwise UserId. The group id only
                // chooses this branch, and the condition added is whatever
                // FilteredUserJoinGroupCondition holds.
                if (filterUsers && this.FilteredUserJoinGroup != Guid.Empty)
                {
                    //extra condition that joins over user group members  
                    condition.Add(this.FilteredUserJoinGroupCondition);
                }
                else if (filterUsers && this.filteredUsers.Count > 0)
                {
                    condition.Add(new InCondition(typeof(ActiveTimeEntry), "UserId", filteredUsers));
                }
                else if (this.userId != Guid.Empty)            
                {
                    condition.Add(new AndCondition(typeof(ActiveTimeEntry), "UserId", this.userId));
                }

                // When no filter applies, this returns the scope's condition unchanged or an empty
                // ConditionList.
                return condition;
            }
        }

        [PropertyName("PROJECTS")]
        public List<Project> FilteredProjects
        {
            get { return this.filteredProjects; }
            set { this.filteredProjects = value; }
        }

        [PropertyName("TASKS")]
        public List<Task> FilteredTasks
        {
            get { return this.filteredTasks; }
            set { this.filteredTasks = value; }
        }

        [PropertyName("USERS")]
        public List<User> FilteredUsers
        {
            get { return this.filteredUsers; }
            set { this.filteredUsers = value; }
        }

        /// <summary>
        /// The getter builds a new List&lt;IProject&gt; from the current items, so adding to or
        /// removing from the returned list leaves the stored list unchanged. The setter replaces
        /// the stored list with the result of CloneCollection.
        /// </summary>
        [Ignore]
        List<IProject> IActiveTimeEntryFilter.FilteredProjects
        {
            get
            {
                return new List<IProject>(new ListAdapter<IProject>(this.filteredProjects));
            }
            set
            {
                this.filteredProjects = ObjectHelper.CloneCollection<Project, IProject>(value);
            }
        }

        [Ignore]
        List<ITask> IActiveTimeEntryFilter.FilteredTasks
        {
            get
            {
                return new List<ITask>(new ListAdapter<ITask>(this.filteredTasks));
            }
            set
            {
                this.filteredTasks = ObjectHelper.CloneCollection<Task, ITask>(value);
            }
        }

        [Ignore]
        List<IUser> IActiveTimeEntryFilter.FilteredUsers
        {
            get
            {
                return new List<IUser>(new ListAdapter<IUser>(this.filteredUsers));
            }
            set
            {
                this.filteredUsers = ObjectHelper.CloneCollection<User, IUser>(value);
            }
        }

        [PropertyName("FILTER_PROJECTS")]
        public bool FilterProjects
        {
            get
            {
                return this.filterProjects;
            }
            set
            {
                this.filterProjects = value;
            }
        }


        [PropertyName("FILTER_TASKS")]
        public bool FilterTasks
        {
            get
            {
                return this.filterTasks;
            }
            set
            {
                this.filterTasks = value;
            }
        }

        [PropertyName("FILTER_USERS")]
        public bool FilterUsers
        {
            get
            {
                return this.filterUsers;
            }
            set
            {
                this.filterUsers = value;
            }
        }

        /// <summary>
        /// The single-id filters have no PropertyName, unlike the flags and lists.
        /// </summary>
        [Ignore]
        public Guid UserId
        {
            get
            {
                return this.userId;
            }
            set
            {
                this.userId = value;
            }
        }

        [Ignore]
        public Guid ProjectId
        {
            get
            {
                return this.projectId;
            }
            set
            {
                this.projectId = value;
            }
        }

        [Ignore]
        public Guid TaskId
        {
            get
            {
                return this.taskId;
            }
            set
            {
                this.taskId = value;
            }
        }

        /// <summary>
        /// Must be set together with FilteredUserJoinGroupCondition, because Condition uses this id
        /// only to decide whether to add that condition.
        /// </summary>
        public Guid FilteredUserJoinGroup { get; set; }
        
        public ICondition FilteredUserJoinGroupCondition { get; set; }

        #endregion

        #region --{public methods]----------------------------------------------------------------

        /// <summary>
        /// Returns a fresh filter with default ordering and empty filters, not a copy of this one.
        /// </summary>
        public override IValueObject CreateNewObject()
        {
            return new ActiveTimeEntryFilter();
        }

        #endregion
    }
}
