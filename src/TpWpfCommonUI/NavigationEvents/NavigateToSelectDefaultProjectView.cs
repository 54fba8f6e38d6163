/*
 * Carries a default project mode, optional default project and task ids and a page id, with the
 * project and task lists handed to NavigateToProjectTaskSelectionBase. Every value is set once in
 * the constructor and is read-only afterwards.
 */
using System;
using System.Collections.Generic;
using TellaLin.Enums.Settings;
using TellaLin.Wpf.Common.UI.Entities;

namespace TellaLin.Wpf.Common.UI.NavigationEvents
{
    public class NavigateToSelectDefaultProject : NavigateToProjectTaskSelectionBase
    {
        private readonly DefaultProjectMode defaultProjectMode;
        /// <summary>
        /// Nullable, so a caller can pass no project id. The constructor stores null as given.
        /// </summary>
        private readonly Guid? defaultProjectId;
        private readonly Guid? defaultTaskId;

        public DefaultProjectMode DefaultProjectMode
        {
            get { return defaultProjectMode; }
        }

        public Guid? DefaultProjectId
        {
            get { return defaultProjectId; }
        }

        public Guid? DefaultTaskId
        {
            get { return defaultTaskId; }
        }

        /// <summary>
        /// Unlike the three values above, this uses an auto-property with a private setter instead
        /// of a readonly field. It is still assigned only in the constructor.
        /// </summary>
        public Guid UniquePageId { get; private set; }

        public NavigateToSelectDefaultProject(DefaultProjectMode defaultProjectMode, Guid? defaultProjectId, Guid? defaultTaskId, Guid uniquePageId, IEnumerable<ProjectItem> projects, IEnumerable<TaskItem> commonTasks)
            : base(projects, commonTasks)
        {
            this.defaultProjectMode = defaultProjectMode;
            this.defaultProjectId = defaultProjectId;
            this.defaultTaskId = defaultTaskId;
            UniquePageId = uniquePageId;
        }
    }
}
