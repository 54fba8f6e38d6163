using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Entities;

namespace TellaLin.Wpf.Common.UI.Mappings
{
    /// <summary>Turns the task DTOs of the services into list entries of the views.</summary>
    public static class TaskDtoMapping
    {
        /// <summary>The conversions copy by hand; nothing needs registering.</summary>
        public static void Init()
        {
        }

        public static TaskItem ToTaskItem(this TaskDto task)
        {
            return new TaskItem(IoC.Kernel.Get<IClientRegistry>())
            {
                Id = task.Id,
                Description = task.TaskDescription,
                TaskNameId = task.TaskNameId,
                IsDeleted = task.IsDeleted,
                Usage = task.Usage,
                TaskBacking = task
            };
        }
    }

    /// <summary>Turns the project DTOs of the services into list entries of the views, with their tasks.</summary>
    public static class ProjectDtoMapping
    {
        /// <summary>The conversions copy by hand; nothing needs registering.</summary>
        public static void Init()
        {
        }

        public static ProjectItem ToProjectItem(this ProjectDto project)
        {
            return new ProjectItem(IoC.Kernel.Get<IClientRegistry>())
            {
                Id = project.Id,
                Name = project.ProjectName,
                Description = project.ProjectDescription,
                ProjectBacking = project,
                DontInheritCommonTasks = project.DontInheritCommonTasks,
                BackgroundColor = project.BackgroundColor,
                TextColor = project.TextColor,
                LifeCycle = project.ProjectLifeCycle,
                StartDate = project.StartDate,
                EndDate = project.EndDate,
                CostCenter = project.CostCenter,
                ProjectOwner = project.ProjectOwner?.SaveAsName,
                ProjectCode = project.ProjectCode,
                BookingType = project.BookingType,
                Tasks = (project.TaskList ?? Enumerable.Empty<TaskDto>()).Select(t => t.ToTaskItem()).ToObservableCollection()
            };
        }
    }

    /// <summary>Turns the customer DTOs of the services into list entries of the views.</summary>
    public static class CustomerDtoMapping
    {
        /// <summary>The conversions copy by hand; nothing needs registering.</summary>
        public static void Init()
        {
        }

        public static CustomerItem ToCustomerItem(this CustomerDto customer)
        {
            return new CustomerItem(IoC.Kernel.Get<IClientRegistry>())
            {
                Id = customer.Id,
                CustomerName = customer.CustomerName,
                CustomerRefNr = customer.CustomerRefNr,
                IsDeleted = customer.IsCustomerDeleted,
                Customer = customer
            };
        }
    }

    /// <summary>Time entries are shown as their DTOs; nothing needs registering.</summary>
    public static class TimeEntryDtoMapping
    {
        public static void Init()
        {
        }
    }
}
