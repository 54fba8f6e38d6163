/*
 * Declares the settable project contract on top of the inherited audit entity: pricing and VAT,
 * colours, dates, accounting and contract fields, traffic-light thresholds, rounding, the owner,
 * user relations and the task list. The implementer holds the values and derives the one read-only
 * flag.
 */
using System;
using System.Collections.Generic;
using TellaLin.Enums.Projects;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Projects {
	/// <summary>
	/// Summary description for IProject.
	/// </summary>
	public interface IProject : IAuditEntity {
		Guid ProjectId { get; set; }
		string Currency { get; set; }
		Double PricePerHour { get; set; }
		Double Vat { get; set; }
		long TextColor { get; set; }
		long BackgroundColor { get; set; }
		string ProjectName { get; set; }
		string ProjectDescription { get; set; }
		bool IsProjectDeleted { get; set; }
		System.Collections.Generic.List<IProjectUserRelation> UserRelations { get; set; }
		/// <summary>
		/// Read-only; derived by the implementer.
		/// </summary>
		bool IsProjectTimeLimited { get; }
		DateTime StartDate { get; set; }
		DateTime EndDate { get; set; }
		string Account { get; set; }
		double? ChargingJourneyTime { get; set; }
		string ContractId { get; set; }
		string CostCenter { get; set; }
		Guid CustomerId { get; set; }
		/// <summary>
		/// DefaultTaskId is nullable, so "no default task" is null. ParentProjectId, a plain Guid,
		/// cannot be null.
		/// </summary>
		Guid? DefaultTaskId { get; set; }
		bool DontInheritCommonTasks { get; set; }
		string FurtherAccountingDetails { get; set; }
		bool? HasProjectTimesApproval { get; set; }
		bool? IsDescriptionMandatory { get; set; }
		bool IsMaxWorkingTimeExceedable { get; set; }
		bool IsOrderBased { get; set; }
		bool IsTaskMandatory { get; set; }
		ProjectState ManualProjectState { get; set; }
		double? MaxWorkingTime { get; set; }
		OrderType OrderType { get; set; }
		Guid ParentProjectId { get; set; }
		string PlaceOfServiceProvision { get; set; }
		ProjectAvailability ProjectAvailability { get; set; }
		string ProjectCode { get; set; }
		ProjectLifeCycle ProjectLifeCycle { get; set; }
		/// <summary>
		/// The owner object and ProjectOwnerId are set separately. Nothing in the contract ties
		/// them together, so the implementer or the caller must keep them consistent.
		/// </summary>
		ICoreUser ProjectOwner { get; set; }
		Guid ProjectOwnerId { get; set; }
		string ProjectStateDescription { get; set; }
		double RedTrafficLight { get; set; }
		int RoundPrecisionInMinutes { get; set; }
		Rounding Rounding { get; set; }
		BookingType BookingType { get; set; }
		bool? ShowAccountingDetails { get; set; }
		string SortContent { get; set; }
		List<ITask> TaskList { get; set; }
		double YellowTrafficLight { get; set; }
	}
}
