/*
 * Wraps a task DTO as a checkable list entry. A deleted task is collapsed. Deletion is offered
 * only for a task that is not deleted, and only when the permission passed to the constructor
 * allows managing tasks.
 */
using System.Windows;
using System.Windows.Input;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Wpf.Common.UI.CheckedList;

namespace TellaLin.Wpf.Common.UI.Entities
{
    public class CheckableTaskItem : CheckableListItem<TaskDto>
    {
        bool allowedToManageTasks;

        public CheckableTaskItem(TaskDto task, bool allowedToManageTasks) : base(task)
        {
            // Description and TaskNameId are plain auto-properties copied once. Unlike IsDeleted,
            // they are not routed through SetPropertyValue.
            Description = task.TaskDescription; 
            IsDeleted = task.IsDeleted;
            TaskNameId = task.TaskNameId;
            this.allowedToManageTasks = allowedToManageTasks;
            AddPropertyChangedNotification(() => IsDeleted, () => ContentVisibility);
            AddPropertyChangedNotification(() => IsDeleted, () => CanDeleteTasks);

        }

        public bool IsDeleted { get => GetPropertyValue(() => IsDeleted); set => SetPropertyValue(() => IsDeleted, value); }
        public string Description { get; set; }
        public string TaskNameId { get; set; }

        [DependsOn(nameof(IsDeleted))]
        public Visibility ContentVisibility => IsDeleted ? Visibility.Collapsed : Visibility.Visible;

        [DependsOn(nameof(IsDeleted))]
        public bool CanDeleteTasks => !IsDeleted && allowedToManageTasks;

        [DependsOn(nameof(allowedToManageTasks))]
        public Cursor Cursor => allowedToManageTasks ? Cursors.Hand : Cursors.Arrow;
    }

}
