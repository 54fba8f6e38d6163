/*
 * Converts tasks in both directions between the sync-service TaskDto and the core TaskDto, in the
 * same version-gated, enum-by-name style as the project mapping. The wire TaskName corresponds to
 * the core TaskDescription. Inbound reads one or two field blocks depending on ApiVersion, and
 * outbound fills all fields and sets ApiVersion 2.
 */
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Enums.TimeEntries;
using SyncService = TellaLin.Synchronize.TorroNor;

namespace TellaLin.Synchronize.Mappings
{
	public static class TaskDtoMapping
	{
		public static void Init()
		{
		}

		public static TaskDto ToTaskDto(this SyncService.TaskDto task)
		{
			TaskDto result = new TaskDto();

			// übertragen von TaskApiVersion 0
			if (task.ApiVersion >= 0)
			{
				result.Id = task.Id;
				result.TaskDescription = task.TaskName;
				result.IsDeleted = task.IsDeleted;
			}
			// übertragen von TaskApiVersion 1
			if (task.ApiVersion > 1)
			{
				// This block needs ApiVersion 2 or higher. A version-1 task gets only the Id, the
				// name and the deleted flag, and everything else keeps its default.
				result.TaskNameId = task.TaskNameId;
				result.TaskCode = task.TaskCode;
				// A usage name missing from TimeEntryType falls back to Work, and an unmatched
				// restriction below falls back to None.
				result.Usage = System.Enum.TryParse<TimeEntryType>(task.Usage.ToString(), out var usage) ? usage : TimeEntryType.Work;
				result.CostFactor = task.CostFactor;
				result.WorktimeFactor = task.WorktimeFactor;
				result.WorkTypeNo = task.WorkTypeNo;
				result.OtherTypeNo = task.OtherTypeNo;
				result.WorkTimeRestriction = System.Enum.TryParse<TellaLin.Enums.Projects.TimeRestriction>(task.WorkTimeRestriction.ToString(), out var workTimeRestriction) ? workTimeRestriction : TellaLin.Enums.Projects.TimeRestriction.None;
				result.MaxTaskWorkingTimePerDay = task.MaxTaskWorkingTimePerDay;
			}

			return result;
		}

		public static SyncService.TaskDto ToTaskDto(this TaskDto task)
		{
			// Version 2 passes the inbound > 1 test, so every field written here is read back.
			SyncService.TaskDto result = new SyncService.TaskDto
			{
				ApiVersion = 2, // Wir supporten nur V1 und V2
				Id = task.Id,
				TaskName = task.TaskDescription,
				IsDeleted = task.IsDeleted,
				TaskNameId = task.TaskNameId,
				TaskCode = task.TaskCode,
				Usage = System.Enum.TryParse<SyncService.TimeEntryType>(task.Usage.ToString(), out var usage) ? usage : SyncService.TimeEntryType.WorkTime,
				CostFactor = task.CostFactor,
				WorktimeFactor = task.WorktimeFactor,
				WorkTypeNo = task.WorkTypeNo,
				OtherTypeNo = task.OtherTypeNo,
				WorkTimeRestriction = System.Enum.TryParse<SyncService.TimeRestriction>(task.WorkTimeRestriction.ToString(), out var workTimeRestriction) ? workTimeRestriction : SyncService.TimeRestriction.NoRestriction,
				MaxTaskWorkingTimePerDay = task.MaxTaskWorkingTimePerDay
			};

			return result;
		}
	}
}
