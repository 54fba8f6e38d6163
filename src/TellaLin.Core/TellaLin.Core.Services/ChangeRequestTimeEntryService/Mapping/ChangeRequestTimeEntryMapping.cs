/*
 * Builds two-way field mappings between change-request time entries (IChangeRequestTimeEntry) and
 * ChangeRequestTimeEntryDto, then exposes extension methods that apply them. Init must run before
 * either conversion method, because both rely on the maps it registers with the shared Mapper. The
 * forward map turns the entity's "100"-suffixed time fields and flat geo columns into the DTO's
 * plain time fields and GeoLocationDto objects. The reverse map undoes both conversions, and it
 * always sets both approval states to Pending. Each map ends with a configuration check against a
 * fresh destination instance.
 */
namespace TellaLin.Core.Services.ChangeRequestTimeEntryService.Mapping
{
	using PrilaVia.Utils.Mapping;
	using TellaLin.Core.Services.AuthenticationService.Dto;
	using PrilaVia.Utils.Logging;
	using TellaLin.Core.Services.ChangeRequestTimeEntryService.Dto;
	using TellaLin.Core.Services.Core.Dto;
    using TellaLin.Core.Services.TimeEntryService.Dto;
    using TellaLin.Dao.TimeEntries;
    using TellaLin.Enums.TimeEntries;
    using TellaLin.Module.Infrastructure.Core;
    using TellaLin.Module.Infrastructure.DatabaseProvider;

	/// <summary>
	/// Holds no state of its own; every map lives in the shared Mapper and is keyed by the source
	/// and destination types.
	/// </summary>
	public static class ChangeRequestTimeEntryMapping
	{
		/// <summary>
		/// Defines the entity-to-DTO map first and the DTO-to-entity map second. Each map is split
		/// over several statements that keep reassigning or extending the same MemberInjection
		/// chain, and each chain ends in AssertConfigurationIsValid.
		/// </summary>
		public static void Init()
		{
			// Registration uses this class's full name as its key. When TryRegister returns false,
			// Init returns before creating any map, so the definitions below run only after a
			// successful registration.
			if ( ! Mapper.TryRegister(typeof(ChangeRequestTimeEntryMapping).FullName) ) return;

			// Opens the forward map with identity and descriptive fields that are copied
			// one-to-one under the same names.
			MemberInjection<IChangeRequestTimeEntry, ChangeRequestTimeEntryDto> memberConfigurationExpression = Mapper.CreateMap<IChangeRequestTimeEntry, ChangeRequestTimeEntryDto>().ForMember(dto => dto.Description, opt => opt.MapFrom(src => src.Description)).ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id)).ForMember(dto => dto.LogonTime, opt => opt.MapFrom(src => src.LogonTime)).ForMember(dto => dto.LogoffTime, opt => opt.MapFrom(src => src.LogoffTime)).ForMember(dto => dto.ProjectId, opt => opt.MapFrom(src => src.ProjectId)).ForMember(dto => dto.CustomerId, opt => opt.MapFrom(src => src.CustomerId)).ForMember(dto => dto.ProjectName, opt => opt.MapFrom(src => src.ProjectName)).ForMember(dto => dto.ProjectDescription, opt => opt.MapFrom(src => src.ProjectDescription)).ForMember(dto => dto.TaskNameId, opt => opt.MapFrom(src => src.TaskNameId)).ForMember(dto => dto.TaskDescription, opt => opt.MapFrom(src => src.TaskDescription)).ForMember(dto => dto.TaskId, opt => opt.MapFrom(src => src.TaskId));

			// Fields ending in 100 feed the DTO fields of the same name without the suffix, for
			// example BreakTime100 to BreakTime and Duration100 to Duration; IsPaid feeds
			// HasBeenPaid. CreatedBy and LastUpdatedBy are built by calling ToUserProfileDto on
			// the linked user objects. LogonLocation and LogoffLocation are built only when
			// latitude, longitude and accuracy all have values, while the address may stay null.
			// For example, latitude 48.1 and longitude 11.5 with a null accuracy give a null
			// LogonLocation. IsDeleted is ignored and keeps the DTO's own value.
			memberConfigurationExpression = memberConfigurationExpression.ForMember(dto => dto.TaskName, opt => opt.MapFrom(src => src.TaskName)).ForMember(dto => dto.BreakTime, opt => opt.MapFrom(src => src.BreakTime100)).ForMember(dto => dto.WorkTime, opt => opt.MapFrom(src => src.WorkTime100)).ForMember(dto => dto.DurationAsDay, opt => opt.MapFrom(src => src.DurationAsDay)).ForMember(dto => dto.Leave, opt => opt.MapFrom(src => src.Leave100)).ForMember(dto => dto.Sick, opt => opt.MapFrom(src => src.Sick100)).ForMember(dto => dto.DrivingTime, opt => opt.MapFrom(src => src.DrivingTime100)).ForMember(dto => dto.TakenOvertime, opt => opt.MapFrom(src => src.TakenOvertime100)).ForMember(dto => dto.Usage, opt => opt.MapFrom(src => src.Usage)).ForMember(dto => dto.HasBeenPaid, opt => opt.MapFrom(src => src.IsPaid)).ForMember(dto => dto.LogonName, opt => opt.MapFrom(src => src.LogonName)).ForMember(dto => dto.LastUpdate, opt => opt.MapFrom(src => src.LastUpdate)).ForMember(dto => dto.BackgroundColor, opt => opt.MapFrom(src => src.BackgroundColor)).ForMember(dto => dto.TextColor, opt => opt.MapFrom(src => src.TextColor)).ForMember(dto => dto.UserId, opt => opt.MapFrom(src => src.UserId)).ForMember(dto => dto.CustomerName, opt => opt.MapFrom(src => src.CustomerName)).ForMember(dto => dto.CustomerRefNr, opt => opt.MapFrom(src => src.CustomerRefNr)).ForMember(dto => dto.IsVirtual, opt => opt.MapFrom(src => src.IsVirtual)).ForMember(dto => dto.IsImportant, opt => opt.MapFrom(src => src.IsImportant)).ForMember(dto => dto.IsOnSite, opt => opt.MapFrom(src => src.IsOnSite)).ForMember(dto => dto.CreatedBy, opt => opt.MapFrom(src => src.CreatedByUser.ToUserProfileDto())).ForMember(dto => dto.LastUpdatedBy, opt => opt.MapFrom(src => src.LastUpdateByUser.ToUserProfileDto())).ForMember(dest => dest.Created, opt => opt.MapFrom(src => src.Created)).ForMember(dest => dest.IsNotInvoiced, opt => opt.MapFrom(src => src.IsNotInvoiced)).ForMember(dto => dto.Duration, opt => opt.MapFrom(src => src.Duration100)).ForMember(dto => dto.OnCallServiceTime, opt => opt.MapFrom(src => src.OnCallService100)).ForMember(dto => dto.CutTime, opt => opt.MapFrom(src => src.CutTime100)).ForMember(dest => dest.LogonLocation, opt => opt.MapFrom(src => !src.LogonLatitude.HasValue || !src.LogonLongitude.HasValue || !src.LogonGeoAccuracy.HasValue ? null : new GeoLocationDto { Latitude = src.LogonLatitude.Value, Longitude = src.LogonLongitude.Value, GeoAccuracy = src.LogonGeoAccuracy.Value, GeoAddress = src.LogonGeoAddress })).ForMember(dest => dest.LogoffLocation, opt => opt.MapFrom(src => !src.LogoffLatitude.HasValue || !src.LogoffLongitude.HasValue || !src.LogoffGeoAccuracy.HasValue ? null : new GeoLocationDto { Latitude = src.LogoffLatitude.Value, Longitude = src.LogoffLongitude.Value, GeoAccuracy = src.LogoffGeoAccuracy.Value, GeoAddress = src.LogoffGeoAddress })).ForMember(dest => dest.LogonOrigin, opt => opt.MapFrom(src => src.LogonOrigin)).ForMember(dest => dest.LogoffOrigin, opt => opt.MapFrom(src => src.LogoffOrigin)).ForMember(dest => dest.SiblingId, opt => opt.MapFrom(src => src.SiblingId)).ForMember(dest => dest.TechnicalTags, opt => opt.MapFrom(src => src.TechnicalTags)).ForMember(dest => dest.IsDeleted, opt => opt.Ignore());

			// HasChangeRequest is set to true for every mapped entry, whatever the source says.
			// UserName and IsExpanded are ignored. Both approval states are copied as stored,
			// unlike in the reverse map. The chain closes by validating the configuration against
			// a new ChangeRequestTimeEntryDto, so a member added to the DTO belongs in this chain,
			// either mapped or ignored.
			memberConfigurationExpression.ForMember(dest => dest.ChangeRequestType, opt => opt.MapFrom(src => src.ChangeRequestType)).ForMember(dest => dest.ChangeReason, opt => opt.MapFrom(src => src.ChangeReason)).ForMember(dest => dest.DeclineReason, opt => opt.MapFrom(src => src.DeclineReason)).ForMember(dest => dest.UserName, opt => opt.Ignore()).ForMember(dest => dest.HasChangeRequest, opt => opt.MapFrom(src => true)).ForMember(dest => dest.IsExpanded, opt => opt.Ignore()).ForMember(dest => dest.BookingDate, opt => opt.MapFrom(src => src.BookingDate)).ForMember(dest => dest.WorktimeFactor, opt => opt.MapFrom(src => src.WorktimeFactor)).ForMember(dest => dest.BudgetWorktime, opt => opt.MapFrom(src => src.BudgetWorktime100)).ForMember(dest => dest.UnfactoredWorktime, opt => opt.MapFrom(src => src.UnfactoredWorktime100)).ForMember(dest => dest.ProjectTimesApproval, opt => opt.MapFrom(src => src.ProjectTimesApproval)).ForMember(dest => dest.AttendanceTimesApproval, opt => opt.MapFrom(src => src.AttendanceTimesApproval)).ForMember(dest => dest.BudgetFactor, opt => opt.MapFrom(src => src.BudgetFactor)).AssertConfigurationIsValid(new ChangeRequestTimeEntryDto());

			// Opens the reverse map with the same one-to-one identity and descriptive fields as
			// the forward map, now written onto the entity interface.
			MemberInjection<ChangeRequestTimeEntryDto, IChangeRequestTimeEntry> reverseConfigurationExpression = Mapper.CreateMap<ChangeRequestTimeEntryDto, IChangeRequestTimeEntry>().ForMember(dto => dto.Description, opt => opt.MapFrom(src => src.Description)).ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id)).ForMember(dto => dto.LogonTime, opt => opt.MapFrom(src => src.LogonTime)).ForMember(dto => dto.LogoffTime, opt => opt.MapFrom(src => src.LogoffTime)).ForMember(dto => dto.ProjectId, opt => opt.MapFrom(src => src.ProjectId)).ForMember(dto => dto.CustomerId, opt => opt.MapFrom(src => src.CustomerId)).ForMember(dto => dto.ProjectName, opt => opt.MapFrom(src => src.ProjectName)).ForMember(dto => dto.ProjectDescription, opt => opt.MapFrom(src => src.ProjectDescription)).ForMember(dto => dto.TaskNameId, opt => opt.MapFrom(src => src.TaskNameId)).ForMember(dto => dto.TaskDescription, opt => opt.MapFrom(src => src.TaskDescription)).ForMember(dto => dto.TaskId, opt => opt.MapFrom(src => src.TaskId));

			// Mirrors the suffix rule: plain DTO fields feed the 100-suffixed entity fields, and
			// HasBeenPaid feeds IsPaid. The null-conditional access splits each location into four
			// nullable columns, so a null LogonLocation sets all four logon geo values to null.
			// This matches the forward rule, which then gives a null location again. The user
			// objects, the creator and updater references, LogonTime100, LogoffTime100, BreakTime
			// and the date-only fields are ignored. These fields keep the destination's values, so
			// the DTO's CreatedBy and LastUpdatedBy are never written back.
			reverseConfigurationExpression = reverseConfigurationExpression.ForMember(dto => dto.TaskName, opt => opt.MapFrom(src => src.TaskName)).ForMember(dto => dto.BreakTime100, opt => opt.MapFrom(src => src.BreakTime)).ForMember(dto => dto.WorkTime100, opt => opt.MapFrom(src => src.WorkTime)).ForMember(dto => dto.DurationAsDay, opt => opt.MapFrom(src => src.DurationAsDay)).ForMember(dto => dto.Leave100, opt => opt.MapFrom(src => src.Leave)).ForMember(dto => dto.Sick100, opt => opt.MapFrom(src => src.Sick)).ForMember(dto => dto.DrivingTime100, opt => opt.MapFrom(src => src.DrivingTime)).ForMember(dto => dto.TakenOvertime100, opt => opt.MapFrom(src => src.TakenOvertime)).ForMember(dto => dto.Usage, opt => opt.MapFrom(src => src.Usage)).ForMember(dto => dto.IsPaid, opt => opt.MapFrom(src => src.HasBeenPaid)).ForMember(dto => dto.LogonName, opt => opt.MapFrom(src => src.LogonName)).ForMember(dto => dto.LastUpdate, opt => opt.MapFrom(src => src.LastUpdate)).ForMember(dto => dto.BackgroundColor, opt => opt.MapFrom(src => src.BackgroundColor)).ForMember(dto => dto.TextColor, opt => opt.MapFrom(src => src.TextColor)).ForMember(dto => dto.UserId, opt => opt.MapFrom(src => src.UserId)).ForMember(dto => dto.CustomerName, opt => opt.MapFrom(src => src.CustomerName)).ForMember(dto => dto.CustomerRefNr, opt => opt.MapFrom(src => src.CustomerRefNr)).ForMember(dto => dto.IsVirtual, opt => opt.MapFrom(src => src.IsVirtual)).ForMember(dto => dto.IsImportant, opt => opt.MapFrom(src => src.IsImportant)).ForMember(dto => dto.IsOnSite, opt => opt.MapFrom(src => src.IsOnSite)).ForMember(dest => dest.Created, opt => opt.MapFrom(src => src.Created)).ForMember(dest => dest.IsNotInvoiced, opt => opt.MapFrom(src => src.IsNotInvoiced)).ForMember(dto => dto.Duration100, opt => opt.MapFrom(src => src.Duration)).ForMember(dto => dto.OnCallService100, opt => opt.MapFrom(src => src.OnCallServiceTime)).ForMember(dto => dto.CutTime100, opt => opt.MapFrom(src => src.CutTime)).ForMember(dto => dto.LogonLatitude, opt => opt.MapFrom(src => src.LogonLocation?.Latitude)).ForMember(dto => dto.LogonLongitude, opt => opt.MapFrom(src => src.LogonLocation?.Longitude)).ForMember(dto => dto.LogonGeoAccuracy, opt => opt.MapFrom(src => src.LogonLocation?.GeoAccuracy)).ForMember(dto => dto.LogonGeoAddress, opt => opt.MapFrom(src => src.LogonLocation?.GeoAddress)).ForMember(dto => dto.LogoffLatitude, opt => opt.MapFrom(src => src.LogoffLocation?.Latitude)).ForMember(dto => dto.LogoffLongitude, opt => opt.MapFrom(src => src.LogoffLocation?.Longitude)).ForMember(dto => dto.LogoffGeoAccuracy, opt => opt.MapFrom(src => src.LogoffLocation?.GeoAccuracy)).ForMember(dto => dto.LogoffGeoAddress, opt => opt.MapFrom(src => src.LogoffLocation?.GeoAddress)).ForMember(dest => dest.LogonOrigin, opt => opt.MapFrom(src => src.LogonOrigin)).ForMember(dest => dest.LogoffOrigin, opt => opt.MapFrom(src => src.LogoffOrigin)).ForMember(dest => dest.SiblingId, opt => opt.MapFrom(src => src.SiblingId)).ForMember(dest => dest.TechnicalTags, opt => opt.MapFrom(src => src.TechnicalTags)).ForMember(dto => dto.CreatedByUser, opt => opt.Ignore()).ForMember(dto => dto.LastUpdateByUser, opt => opt.Ignore()).ForMember(dest => dest.LogonTime100, opt => opt.Ignore()).ForMember(dest => dest.LogoffTime100, opt => opt.Ignore()).ForMember(dest => dest.BreakTime, opt => opt.Ignore()).ForMember(dest => dest.LogonDate, opt => opt.Ignore()).ForMember(dest => dest.LogoffDate, opt => opt.Ignore()).ForMember(dest => dest.CreatedBy, opt => opt.Ignore()).ForMember(dest => dest.LastUpdateBy, opt => opt.Ignore());

			// ProjectTimesApproval and AttendanceTimesApproval are set to TimesApproval.Pending
			// whatever the DTO carries. An entry that goes from entity to DTO and back therefore
			// loses any approved or declined state. IsNew is ignored. The check here runs against
			// a ChangeRequestTimeEntryStub, the same concrete type that ToChangeRequestTimeEntry
			// fills.
			reverseConfigurationExpression.ForMember(dest => dest.IsNew, opt => opt.Ignore()).ForMember(dest => dest.ChangeRequestType, opt => opt.MapFrom(src => src.ChangeRequestType)).ForMember(dest => dest.ChangeReason, opt => opt.MapFrom(src => src.ChangeReason)).ForMember(dest => dest.DeclineReason, opt => opt.MapFrom(src => src.DeclineReason)).ForMember(dest => dest.BookingDate, opt => opt.MapFrom(src => src.BookingDate)).ForMember(dest => dest.WorktimeFactor, opt => opt.MapFrom(src => src.WorktimeFactor)).ForMember(dest => dest.BudgetWorktime100, opt => opt.MapFrom(src => src.BudgetWorktime)).ForMember(dest => dest.UnfactoredWorktime100, opt => opt.MapFrom(src => src.UnfactoredWorktime)).ForMember(dest => dest.ProjectTimesApproval, opt => opt.MapFrom(src => TimesApproval.Pending)).ForMember(dest => dest.AttendanceTimesApproval, opt => opt.MapFrom(src => TimesApproval.Pending)).ForMember(dest => dest.BudgetFactor, opt => opt.MapFrom(src => src.BudgetFactor)).AssertConfigurationIsValid(new ChangeRequestTimeEntryStub());
		}

		/// <summary>
		/// Converts a DTO into a new ChangeRequestTimeEntryStub and returns it typed as the
		/// interface. Every member that the reverse map ignores keeps whatever the freshly built
		/// stub holds.
		/// </summary>
		public static IChangeRequestTimeEntry ToChangeRequestTimeEntry(this ChangeRequestTimeEntryDto source)
		{
			return Mapper.Map<ChangeRequestTimeEntryDto, IChangeRequestTimeEntry>(source, new ChangeRequestTimeEntryStub());
		}

		/// <summary>
		/// Uses the forward map registered in Init to create the DTO. Because of that map, the
		/// result always has HasChangeRequest set to true, and its geo locations are null unless
		/// all three coordinate values are present.
		/// </summary>
		public static ChangeRequestTimeEntryDto ToChangeRequestTimeEntryDto(this IChangeRequestTimeEntry source)
		{
			return Mapper.Map<IChangeRequestTimeEntry, ChangeRequestTimeEntryDto>(source);
		}
	}
}
