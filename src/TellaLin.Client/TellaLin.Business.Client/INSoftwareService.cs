/*
 * Builds export time entries for the INSoftware format by matching each time entry with worked
 * time to its user profile and its project. The export type chooses the output: one export entry
 * per time entry with its logon and logoff times, or entries summed by date, personnel number,
 * task and project. InitBinding registers the service as a singleton in the IoC kernel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using Ninject.Syntax;
using TellaLin.ClientInterfaces.INSoftwareService;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Enums.Configuration;
using NZTimeEntry = TellaLin.UIDataModel.INSoftware.INNZTimeEntry;
using TellaLin.Core.Services.ProfileService.Dto;

namespace TellaLin.Business.Client
{
	public class INSoftwareService : IINSoftwareService
	{
		public static void InitBinding()
		{
			// There can be multile clients using this class
			if (!Mapper.TryRegister(typeof(INSoftwareService).FullName))
				return;

			// Reached only on the first successful TryRegister for this type name, so repeated
			// calls add no second binding.
			IoC.Kernel.Bind<IINSoftwareService>().To<INSoftwareService>().InSingletonScope();
		}

		#region IINSoftwareService implementation

		public List<NZTimeEntry> MapWorkToExportEntries(INSoftwareDto inSoftwareExport, IEnumerable<TimeEntryDto> timeEntries, IEnumerable<UserProfileDetailsDto> userProfiles, IEnumerable<ProjectDto> projects, IEnumerable<TaskDto> commonTasks)
		{
			var listWorks = new List<NZTimeEntry>();

			// Inner joins silently drop entries whose user or project id has no match, and entries
			// with zero or negative WorkTime are skipped first.
			var joins = timeEntries
				.Where(te => te.WorkTime > 0)
				.Join(userProfiles, te => te.UserId, up => up.Id, (te, up) => new { User = up, Entry = te })
				.Join(projects, e => e.Entry.ProjectId, p => p.Id,
					(e, p) => new { e.User, e.Entry, Project = p });

			switch (inSoftwareExport.INExportType)
			{
				case INExportType.All:
					// Project tasks are searched before common tasks, and the task name id is null
					// when neither list has the entry's TaskId.
					listWorks.AddRange(joins.Select(js => new NZTimeEntry(js.Entry.LogonTime, js.User.PersonnelNumber, js.Entry.LogonTime, js.Entry.LogoffTime, js.Project.TaskList.Concat(commonTasks).FirstOrDefault(t => t.Id == js.Entry.TaskId)?.TaskNameId, js.Project.ProjectName.Limit(13))));
					break;
				case INExportType.Aggregated:
					// For example, two entries of 2 and 3 with the same key become one entry of 5,
					// and a null WorkTime adds 0.
					listWorks.AddRange(joins
						.Select(js => new NZTimeEntry(js.Entry.LogonTime, js.User.PersonnelNumber, js.Entry.WorkTime, js.Project.TaskList.Concat(commonTasks).FirstOrDefault(t => t.Id == js.Entry.TaskId)?.TaskNameId, js.Project.ProjectName.Limit(13)))
						.GroupBy(e => new { e.Date, e.PersonnelNumber, e.TaskId, e.ProjectId })
						.Select(e => new NZTimeEntry(e.Key.Date, e.Key.PersonnelNumber, e.Sum(entry => entry.WorkTime ?? 0), e.Key.TaskId, e.Key.ProjectId)));
					break;
				default:
					// Any export type other than All or Aggregated throws.
					throw new ArgumentOutOfRangeException();
			}
			return listWorks;
		}
		#endregion
	}
}
