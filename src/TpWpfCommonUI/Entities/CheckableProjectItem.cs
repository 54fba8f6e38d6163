/*
 * Wraps a project DTO as a checkable list entry whose visibility depends on the project's
 * lifecycle state and on four show flags. The constructor copies the name and description, derives
 * one boolean per lifecycle state and starts with active and planned projects shown but done and
 * deleted ones hidden. The two Handle methods rewrite those flags when filter messages arrive: one
 * sets all four from a lifecycle mask, the other sets only the deleted flag. ContentVisibility is
 * recomputed from the state booleans and flags. CanDeleteProjects and Cursor combine the state
 * with the management permission fixed at construction.
 */
using System.Windows;
using System.Windows.Input;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Wpf.Common.UI.CheckedList;
using TellaLin.Wpf.Common.UI.Events;

namespace TellaLin.Wpf.Common.UI.Entities
{
    public class CheckableProjectItem : CheckableListItem<ProjectDto>, IHandleMessage<ShowProjectsEvent>, IHandleMessage<ShowDeletedProjectsEvent>
    {
        /// <summary>
        /// Set once in the constructor; CanDeleteProjects and Cursor read it.
        /// </summary>
        readonly bool allowedToManageProjects;

        public CheckableProjectItem(ProjectDto project, bool allowedToManageProjects) : base(project)
        {
            ProjectName = project.ProjectName;
            ProjectDescription = project.ProjectDescription;
            // Each boolean is true only when the lifecycle equals that single value, so a
            // lifecycle that combines several values sets none of them and the item stays Visible.
            IsDeleted = project.ProjectLifeCycle == Enums.Projects.ProjectLifeCycle.Deleted;
            IsDone = project.ProjectLifeCycle == Enums.Projects.ProjectLifeCycle.Done;
            IsActive = project.ProjectLifeCycle == Enums.Projects.ProjectLifeCycle.Active;
            IsPlanning = project.ProjectLifeCycle == Enums.Projects.ProjectLifeCycle.Planning;
            this.allowedToManageProjects = allowedToManageProjects;
            // These defaults apply until a ShowProjectsEvent or ShowDeletedProjectsEvent is
            // handled.
            ShowActiveProjects = true;
            ShowPlannedProjects = true;
            ShowDoneProjects = false;
            ShowDeletedProjects = false;
            // Pairs each input property with the computed property that reads it; the pairs match
            // the DependsOn lists on ContentVisibility and CanDeleteProjects.
            AddPropertyChangedNotification(() => IsDeleted, () => CanDeleteProjects);
            AddPropertyChangedNotification(() => IsDone, () => ContentVisibility);
            AddPropertyChangedNotification(() => IsActive, () => ContentVisibility);
            AddPropertyChangedNotification(() => IsPlanning, () => ContentVisibility);
            AddPropertyChangedNotification(() => IsDeleted, () => ContentVisibility);
            AddPropertyChangedNotification(() => ShowDeletedProjects, () => ContentVisibility);
            AddPropertyChangedNotification(() => ShowPlannedProjects, () => ContentVisibility);
            AddPropertyChangedNotification(() => ShowActiveProjects, () => ContentVisibility);
            AddPropertyChangedNotification(() => ShowDoneProjects, () => ContentVisibility);
        }
        public string ProjectDescription { get => GetPropertyValue(() => ProjectDescription); set => SetPropertyValue(() => ProjectDescription, value); }
        public bool IsDeleted { get => GetPropertyValue(() => IsDeleted); set => SetPropertyValue(() => IsDeleted, value); }
        public bool IsDone { get => GetPropertyValue(() => IsDone); set => SetPropertyValue(() => IsDone, value); }
        public bool IsPlanning { get => GetPropertyValue(() => IsPlanning); set => SetPropertyValue(() => IsPlanning, value); }
        public bool IsActive { get => GetPropertyValue(() => IsActive); set => SetPropertyValue(() => IsActive, value); }
        public string ProjectName { get => GetPropertyValue(() => ProjectName); set => SetPropertyValue(() => ProjectName, value); }

        /// <summary>
        /// The checks run in the order deleted, done, active, planning, and the first state whose
        /// show flag is off collapses the item. For example, IsDone true with ShowDoneProjects
        /// false gives Collapsed even while ShowActiveProjects is true. An item with no state
        /// boolean set is always Visible.
        /// </summary>
        [DependsOn(nameof(IsDeleted), nameof(ShowDeletedProjects), nameof(IsDone), nameof(ShowDoneProjects), nameof(IsActive), nameof(ShowActiveProjects), nameof(IsPlanning), nameof(ShowPlannedProjects))]
        public Visibility ContentVisibility
        {
            get
            {
                if (IsDeleted && !ShowDeletedProjects)
                    return Visibility.Collapsed;
                else
                {
                    if (IsDone && !ShowDoneProjects)
                        return Visibility.Collapsed;
                    else
                    {
                        if (IsActive && !ShowActiveProjects)
                            return Visibility.Collapsed;
                        else
                        {
                            if (IsPlanning && !ShowPlannedProjects)
                                return Visibility.Collapsed;
                            else
                                return Visibility.Visible;
                        }
                    }
                }
            }
        }
        public bool ShowDeletedProjects { get => GetPropertyValue(() => ShowDeletedProjects); set => SetPropertyValue(() => ShowDeletedProjects, value); }
        public bool ShowDoneProjects { get => GetPropertyValue(() => ShowDoneProjects); set => SetPropertyValue(() => ShowDoneProjects, value); }
        public bool ShowActiveProjects { get => GetPropertyValue(() => ShowActiveProjects); set => SetPropertyValue(() => ShowActiveProjects, value); }
        public bool ShowPlannedProjects { get => GetPropertyValue(() => ShowPlannedProjects); set => SetPropertyValue(() => ShowPlannedProjects, value); }

        /// <summary>
        /// Each flag is true only when its bit is fully present in the mask. For example, a mask of
        /// Active | Planning shows active and planned projects and hides done and deleted ones.
        /// </summary>
        public void Handle(ShowProjectsEvent message)
        {
            ShowDeletedProjects = (message.ShowProjectLifeCycle & Enums.Projects.ProjectLifeCycle.Deleted) == Enums.Projects.ProjectLifeCycle.Deleted;
            ShowDoneProjects = (message.ShowProjectLifeCycle & Enums.Projects.ProjectLifeCycle.Done) == Enums.Projects.ProjectLifeCycle.Done;
            ShowActiveProjects = (message.ShowProjectLifeCycle & Enums.Projects.ProjectLifeCycle.Active) == Enums.Projects.ProjectLifeCycle.Active;
            ShowPlannedProjects = (message.ShowProjectLifeCycle & Enums.Projects.ProjectLifeCycle.Planning) == Enums.Projects.ProjectLifeCycle.Planning;
        }

        /// <summary>
        /// Changes only the deleted flag and leaves the other three as they were.
        /// </summary>
        public void Handle(ShowDeletedProjectsEvent message) => ShowDeletedProjects = message.ShowDeleted;

        /// <summary>
        /// Deletion is offered only for a project that is not already deleted, and only when the
        /// permission was granted.
        /// </summary>
        [DependsOn(nameof(IsDeleted))]
        public bool CanDeleteProjects => !IsDeleted && allowedToManageProjects;

        /// <summary>
        /// A hand cursor marks the item as actionable for users who may manage projects, and an
        /// arrow is shown for everyone else.
        /// </summary>
        [DependsOn(nameof(allowedToManageProjects))]
        public Cursor Cursor => allowedToManageProjects ? Cursors.Hand : Cursors.Arrow;
    }
}
