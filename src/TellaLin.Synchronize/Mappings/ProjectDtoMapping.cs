/*
 * Converts project DTOs in both directions between the sync contract (alias SyncService) and the
 * core ProjectDto, using two ToProjectDto overloads told apart by source type. Inbound, fields are
 * copied in blocks gated by the payload's ApiVersion, so older payloads leave later fields at
 * their defaults. Outbound, every field is filled and ApiVersion is set to 3. Enums cross by name
 * through ToString and Enum.TryParse, with a fixed fallback when the name is missing on the target
 * side. Task lists go through the ToTaskDto overloads of TaskDtoMapping.
 */
using System.Linq;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Enums.Projects;
using SyncService = TellaLin.Synchronize.TorroNor;

namespace TellaLin.Synchronize.Mappings
{
	public static class ProjectDtoMapping
	{
		public static void Init()
		{
		}

		public static ProjectDto ToProjectDto(this SyncService.ProjectDto project)
		{
			ProjectDto result = new ProjectDto();

			// übertragen von ProjektApiVersion 0
			if (project.ApiVersion >= 0)
			{
				// Any non-negative ApiVersion enters this block. A negative one returns a
				// ProjectDto with every member at its default.
				result.Id = project.Id;
				result.IsPaid = project.IsPaid;
				result.PricePerHour = project.PricePerHour;
				result.Vat = project.Vat;
				result.Currency = project.Currency;
				result.TextColor = project.TextColor;
				result.BackgroundColor = project.BackgroundColor;
				result.ProjectName = project.ProjectName;
				result.ProjectDescription = project.ProjectDescription;
				result.IsProjectTimeLimited = project.IsProjectTimeLimited;
				result.StartDate = project.StartDate;
				result.EndDate = project.EndDate;
				result.IsWorkingTimeRestricted = project.WorkingTimeRestriction;
				result.MaxWorkingTime = project.MaxWorkingTime;
				// Derived from the deleted flag here. It is replaced by the parsed
				// ProjectLifeCycle in the next block when ApiVersion is 2 or higher.
				result.ProjectLifeCycle = project.IsProjectDeleted ? ProjectLifeCycle.Deactivated : ProjectLifeCycle.Active;
				// Select throws ArgumentNullException if the incoming TaskList is null.
				result.TaskList = project.TaskList.Select(task => task.ToTaskDto()).ToList();
			}
			// übertragen von ProjektApiVersion 1
			if (project.ApiVersion > 1)
			{
				// The block's test is > 1, so a version-1 payload stops after the first block.
				// Version 2 also gets these fields, and version 3 additionally gets the customer.
				// For example, ApiVersion 2 fills this block but leaves Customer null.
				result.IsMaxWorkingTimeExceedable = project.IsMaxWorkingTimeExceedable;
				result.ChargingJourneyTime = project.ChargingJourneyTime;
				// Converts by name. A name absent from ProjectState makes TryParse fail, which
				// selects AutomaticState. The enum lines below follow the same pattern, each with
				// its own fallback.
				result.ManualProjectState = System.Enum.TryParse<ProjectState>(project.ManualProjectState.ToString(), out var projectState) ? projectState : ProjectState.AutomaticState;
				result.ProjectStateDescription = project.ProjectStateDescription;
				result.DontInheritCommonTasks = project.DontInheritCommonTasks;
				result.IsOrderBased = project.IsOrderBased;
				result.Account = project.Account;
				result.CostCenter = project.CostCenter;
				result.OrderType = System.Enum.TryParse<OrderType>(project.OrderType.ToString(), out var orderType) ? orderType : OrderType.None;
				result.ContractId = project.ContractId;
				result.PlaceOfServiceProvision = project.PlaceOfServiceProvision;
				result.RoundPrecisionInMinutes = project.RoundPrecisionInMinutes;
				result.Rounding = System.Enum.TryParse<Enums.TimeEntries.Rounding>(project.Rounding.ToString(), out var rounding) ? rounding : Enums.TimeEntries.Rounding.None;
				result.YellowTrafficLight = project.YellowTrafficLight;
				result.RedTrafficLight = project.RedTrafficLight;
				result.ProjectLifeCycle = System.Enum.TryParse<ProjectLifeCycle>(project.ProjectLifeCycle.ToString(), out var projectLifeCycle) ? projectLifeCycle : ProjectLifeCycle.Active;
				result.FurtherAccountingDetails = project.FurtherAccountingDetails;
				result.ProjectCode = project.ProjectCode;
				result.BookingType = System.Enum.TryParse<BookingType>(project.BookingType.ToString(), out var bookingType) ? bookingType : BookingType.Automatic;
			}
			// übertragen von ProjektApiVersion 2
			if (project.ApiVersion > 2)
			{
				// Only the Id is set, and the other CustomerDto members keep their defaults.
				result.Customer = new CustomerDto { Id = project.CustomerId };
			}

			return result;
		}

		/// <summary>
		/// Writes every field whatever the version and sets ApiVersion 3, so the inbound overload
		/// reads all three blocks back. A null StartDate or EndDate becomes DateTime.MinValue and a
		/// null Customer becomes Guid.Empty. A round trip therefore returns MinValue dates and a
		/// customer with an empty Id instead of nulls.
		/// </summary>
		public static SyncService.ProjectDto ToProjectDto(this ProjectDto project)
		{
			SyncService.ProjectDto result = new SyncService.ProjectDto
			{
				ApiVersion = 3,
				Id = project.Id,
				IsPaid = project.IsPaid,
				PricePerHour = project.PricePerHour,
				Vat = project.Vat,
				Currency = project.Currency,
				TextColor = project.TextColor,
				BackgroundColor = project.BackgroundColor,
				ProjectName = project.ProjectName,
				ProjectDescription = project.ProjectDescription,
				IsProjectTimeLimited = project.IsProjectTimeLimited,
				StartDate = project.StartDate ?? System.DateTime.MinValue,
				EndDate = project.EndDate ?? System.DateTime.MinValue,
				WorkingTimeRestriction = project.IsWorkingTimeRestricted,
				MaxWorkingTime = project.MaxWorkingTime,
				TaskList = project.TaskList.Select(task => task.ToTaskDto()).ToList(),
				IsMaxWorkingTimeExceedable = project.IsMaxWorkingTimeExceedable,
				ChargingJourneyTime = project.ChargingJourneyTime,
				ManualProjectState = System.Enum.TryParse<SyncService.ProjectState>(project.ManualProjectState.ToString(), out var projectState) ? projectState : SyncService.ProjectState.Calculated,
				ProjectStateDescription = project.ProjectStateDescription,
				DontInheritCommonTasks = project.DontInheritCommonTasks,
				IsOrderBased = project.IsOrderBased,
				Account = project.Account,
				CostCenter = project.CostCenter,
				OrderType = System.Enum.TryParse<SyncService.OrderType>(project.OrderType.ToString(), out var orderType) ? orderType : SyncService.OrderType.Undefined,
				ContractId = project.ContractId,
				PlaceOfServiceProvision = project.PlaceOfServiceProvision,
				RoundPrecisionInMinutes = project.RoundPrecisionInMinutes,
				Rounding = System.Enum.TryParse<SyncService.Rounding>(project.Rounding.ToString(), out var rounding) ? rounding : SyncService.Rounding.NotRounded,
				YellowTrafficLight = project.YellowTrafficLight,
				RedTrafficLight = project.RedTrafficLight,
				ProjectLifeCycle = System.Enum.TryParse<SyncService.ProjectLifeCycle>(project.ProjectLifeCycle.ToString(), out var projectLifeCycle) ? projectLifeCycle : SyncService.ProjectLifeCycle.Active,
				FurtherAccountingDetails = project.FurtherAccountingDetails,
				ProjectCode = project.ProjectCode,
				BookingType = System.Enum.TryParse<SyncService.BookingType>(project.BookingType.ToString(), out var bookingType) ? bookingType : SyncService.BookingType.Undefined,
				CustomerId = project.Customer?.Id ?? System.Guid.Empty
			};

			return result;
		}

	}
}
