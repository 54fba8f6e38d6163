/*
 * Three serializable IScope classes each narrow a time entry search to one foreign key: task,
 * project or user. Each one stores the Guid passed to its constructor. Every read of Condition
 * then builds a new AndCondition on TimeEntry that pairs a column name with that Guid.
 */
using System;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using TellaLin.Dao.Core;
using TellaLin.Dao.TimeEntries;

namespace TellaLin.Dao.Scopes.TimeEntrySearch {

    /// <summary>
    /// Liefert alle Zeiteintraege, die zu einem gewissen Vorgang gehoeren
    /// </summary>
    [Serializable]
    public class TaskTimeEntries : IScope {
        #region Consts

        #endregion

        #region Static

        #endregion

        #region Fields

        /// <summary>
        /// Fixed at construction, so this scope always filters on the same task.
        /// </summary>
        private readonly Guid taskId;

        #endregion

        #region Constructors

        public TaskTimeEntries(Guid taskIdParam) {
            taskId = taskIdParam;
        }

        #endregion

        #region Properties

        public ICondition Condition {
            // The column name is a plain string, so the compiler will not catch a renamed
            // TimeEntry property.
            get { return new AndCondition(typeof (TimeEntry), "TaskId", taskId); }
        }

        #endregion

        #region Methods

        #endregion

    }
    /// <summary>
    /// Liefert alle Zeiteintraege, die zu einem gewissen Projekt gehoeren
    /// </summary>
    [Serializable]
    public class ProjectTimeEntries : IScope {
        #region Consts

        #endregion

        #region Static

        #endregion

        #region Fields

        private readonly Guid projectId;

        #endregion

        #region Constructors

        public ProjectTimeEntries(Guid projectIdParam) {
            projectId = projectIdParam;
        }

        #endregion

        #region Properties

        public ICondition Condition {
            // Same pattern as the task scope, with "ProjectId" as the column.
            get { return new AndCondition(typeof(TimeEntry), "ProjectId", projectId); }
        }

        #endregion

        #region Methods

        #endregion

    }
    /// <summary>
    /// Liefert alle Zeiteintraege, die zu einem gewissen Benutzer gehoeren
    /// </summary>
    [Serializable]
    public class UserTimeEntries : IScope {
        #region Consts

        #endregion

        #region Static

        #endregion

        #region Fields

        /// <summary>
        /// Set once by the constructor; no member changes it afterwards.
        /// </summary>
        private readonly Guid userId;

        #endregion

        #region Constructors

        public UserTimeEntries(Guid userIdParam) {
            userId = userIdParam;
        }

        #endregion

        #region Properties

        public ICondition Condition {
            // Each access returns a fresh condition object rather than a cached one.
            get { return new AndCondition(typeof(TimeEntry), "UserId", userId); }
        }

        #endregion

        #region Methods

        #endregion

    }
}
