/*
 * Builds the query condition for a project search from optional filters: a name pattern, a user
 * the project must have time entries for, and a flag that keeps only projects running today. Each
 * filter is added only when set, on top of the scope's condition if a scope was given. Setting
 * UserId also switches on the read-only Distinct flag.
 */
using System;
using PrilaVia.Data;
using TellaLin.Dao.Core;
using PrilaVia.Data.Queries;

namespace TellaLin.Dao.SearchCriterias {
    /// <summary>
    /// Summary description for ProjectSearch.
    /// </summary>
    [Serializable()]
    public class ProjectSearch : SearchCriteria {

        #region Attributes

        private string projectName;
        private Guid userId;
        private bool distinct = false;
        private bool inTimeFrame = false;

        #endregion

        #region Constructor, Destructor

        /// <summary>
        /// New searches order by project unless OrderBy is replaced.
        /// </summary>
        public ProjectSearch() {
            OrderBy = new TellaLin.Dao.OrderConditions.OrderByProject();
        }

        #endregion

        #region Properties

        [IgnoreAttribute()]
        public override ICondition Condition {
            get {

                // Without a scope, the filters start from an empty condition list.
                ICondition condition = (this.Scope != null) ? this.Scope.Condition : new ConditionList();

                // The name goes to a Like comparison unchanged, and no wildcards are added here.
                if (!Helper.TypeHelper.IsEmpty(this.ProjectName))
                    condition.Add(new AndCondition(
                        typeof(TellaLin.Dao.Projects.Project), "ProjectName",
                            QueryOperator.Like, this.ProjectName));

                if (!Helper.TypeHelper.IsEmpty(this.UserId)) {
                    // The join links each project to its time entries, so a project with several
                    // entries for this user can come back more than once, which is the case
                    // Distinct covers.
                    condition.Add(new Join(
                        typeof(TellaLin.Dao.Projects.Project), "Id",
                        typeof(TellaLin.Dao.TimeEntries.TimeEntry), "ProjectId"
                    ));

                    condition.Add(new AndCondition(
                        typeof(TellaLin.Dao.TimeEntries.TimeEntry), "UserId",
                            this.UserId));
                }

                // Each bound is parenthesized so that its OR with a null date stays inside that
                // bound. Example: StartDate yesterday with EndDate null passes, but EndDate
                // yesterday fails. Today is read each time Condition is evaluated.
                if (InTimeFrame) {
                    condition.Add(new Parenthesize(
                        new AndCondition(
                            typeof(TellaLin.Dao.Projects.Project), "StartDate",
                            QueryOperator.LessEqual, System.DateTime.Today),
                        new OrCondition(
                            typeof(TellaLin.Dao.Projects.Project), "StartDate",
                            null)
                        )
                    );
                    condition.Add(new Parenthesize(
                        new AndCondition(
                            typeof(TellaLin.Dao.Projects.Project), "EndDate",
                            QueryOperator.GreaterEqual, System.DateTime.Today),
                        new OrCondition(
                            typeof(TellaLin.Dao.Projects.Project), "EndDate",
                            null)
                        )
                    );
                }

                return condition;
            }
        }

        public string ProjectName {
            get { return this.projectName; }
            set { this.projectName = value; }
        }

        public Guid UserId {
            get { return this.userId; }
            set {
                this.userId = value;
                // Distinct follows UserId: it is true for any non-empty id and false again when
                // reset to empty.
                this.distinct = !Helper.TypeHelper.IsEmpty(userId);
            }
        }

        public bool Distinct {
            get { return this.distinct; }
        }

        public bool InTimeFrame {
            get { return this.inTimeFrame; }
            set { this.inTimeFrame = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns a blank search, and none of this instance's filters are copied.
        /// </summary>
        public override IValueObject CreateNewObject() {
            return new ProjectSearch();
        }

        #endregion
    }
}
