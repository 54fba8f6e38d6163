/*
 * Registers, once per process, the maps that convert running time entries between the stored entry
 * interface and the records exchanged with clients, using the shared Mapper registry keyed by this
 * class's name. Callers must run Init before any of these types is mapped. Reads go through the
 * first map, which derives logging state and builds location objects from separate coordinates.
 * Writes come back through one of two reverse maps: a full one that splits locations back into
 * coordinates, and a narrow one for restricted saves that copies only a few fields.
 */
using PrilaVia.Utils.Mapping;
using System;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services.TimeEntryLoggingService.Mappings
{
    /// <summary>
    /// Holds the three maps for running time entries: entry to client record, client record back to
    /// entry, and the restricted save request to entry. Each map fails at startup if its member
    /// rules do not check out.
    /// </summary>
    public static partial class ActiveTimeEntryMapping
    {
        /// <summary>
        /// Call once before any of these maps is used. Repeated calls return early and do no harm.
        /// The three maps are created in a fixed order, and any failing check stops Init before the
        /// maps after it are made.
        /// </summary>
        public static void Init()
        {
            // TryRegister is keyed on this class's full type name. Only the first call gets past
            // it, so Init can be called from several places and still creates each map once.
            // Registering before the maps are built means that if a map later fails its check, the
            // name stays taken and a later call to Init returns here without retrying.
            if (!Mapper.TryRegister(typeof(ActiveTimeEntryMapping).FullName))
            {
                // A second or later call returns here. Maps made by the first call stay as they
                // are, even if that call stopped part way.
                return;
            }

            // Maps the stored running entry to the record sent to clients. LoggingState has no
            // stored source; it is computed from the whole entry by
            // TimeEntryHelper.GetTimeEntryLoggingState on every map, so it cannot go stale, and
            // nothing maps it back. BreakTime on the record is filled from BreakTime100, not from
            // the entry's own BreakTime. LogonLocation and LogoffLocation are built only when
            // latitude, longitude and accuracy are all non-null. If any one of the three is
            // missing the location is null, even if the others and the address are set. For
            // example, latitude 48.1 and longitude 11.5 with a null accuracy send no location at
            // all. GeoAddress is the one part that may be null inside a built location. The check
            // at the end validates this map as soon as it is created, so a bad member rule fails
            // here at startup and not at the first request.
            Mapper.CreateMap<IActiveTimeEntry, ActiveTimeEntryDto>()
                  .ForMember((ActiveTimeEntryDto dto) => dto.Description, opt => opt.MapFrom((IActiveTimeEntry src) => src.Description))
                  .ForMember((ActiveTimeEntryDto dto) => dto.Id, opt => opt.MapFrom((IActiveTimeEntry src) => src.Id))
                  .ForMember((ActiveTimeEntryDto dto) => dto.LogonTime, opt => opt.MapFrom((IActiveTimeEntry src) => src.LogonTime))
                  .ForMember((ActiveTimeEntryDto dto) => dto.ProjectId, opt => opt.MapFrom((IActiveTimeEntry src) => src.ProjectId))
                  .ForMember((ActiveTimeEntryDto dto) => dto.ProjectName, opt => opt.MapFrom((IActiveTimeEntry src) => src.ProjectName))
                  .ForMember((ActiveTimeEntryDto dto) => dto.ProjectDescription, opt => opt.MapFrom((IActiveTimeEntry src) => src.ProjectDescription))
                  .ForMember((ActiveTimeEntryDto dto) => dto.TaskNameId, opt => opt.MapFrom((IActiveTimeEntry src) => src.TaskNameId))
                  .ForMember((ActiveTimeEntryDto dto) => dto.TaskDescription, opt => opt.MapFrom((IActiveTimeEntry src) => src.TaskDescription))
                  .ForMember((ActiveTimeEntryDto dto) => dto.Usage, opt => opt.MapFrom((IActiveTimeEntry src) => src.Usage))
                  .ForMember((ActiveTimeEntryDto dto) => dto.TaskId, opt => opt.MapFrom((IActiveTimeEntry src) => src.TaskId))
                  .ForMember((ActiveTimeEntryDto dto) => dto.TaskName, opt => opt.MapFrom((IActiveTimeEntry src) => src.TaskName))
                  .ForMember((ActiveTimeEntryDto dto) => dto.BreakStartTime, opt => opt.MapFrom((IActiveTimeEntry src) => src.BreakStartTime))
                  .ForMember((ActiveTimeEntryDto dto) => dto.BreakEndTime, opt => opt.MapFrom((IActiveTimeEntry src) => src.BreakEndTime))
                  .ForMember((ActiveTimeEntryDto dto) => dto.LoggingState, opt => opt.MapFrom((IActiveTimeEntry src) => TimeEntryHelper.GetTimeEntryLoggingState(src)))
                  .ForMember((ActiveTimeEntryDto dto) => dto.BreakTime, opt => opt.MapFrom((IActiveTimeEntry src) => src.BreakTime100))
                  .ForMember((ActiveTimeEntryDto dto) => dto.LastUpdate, opt => opt.MapFrom((IActiveTimeEntry src) => src.LastUpdate))
                  .ForMember((ActiveTimeEntryDto dto) => dto.BackgroundColor, opt => opt.MapFrom((IActiveTimeEntry src) => src.BackgroundColor))
                  .ForMember((ActiveTimeEntryDto dto) => dto.TextColor, opt => opt.MapFrom((IActiveTimeEntry src) => src.TextColor))
                  .ForMember((ActiveTimeEntryDto dto) => dto.LockTime, opt => opt.MapFrom((IActiveTimeEntry src) => src.LockTime))
                  .ForMember((ActiveTimeEntryDto dto) => dto.LogonName, opt => opt.MapFrom((IActiveTimeEntry src) => src.LogonName))
                  .ForMember((ActiveTimeEntryDto dto) => dto.UserId, opt => opt.MapFrom((IActiveTimeEntry src) => src.UserId))
                  .ForMember((ActiveTimeEntryDto dto) => dto.CustomerId, opt => opt.MapFrom((IActiveTimeEntry src) => src.CustomerId))
                  .ForMember((ActiveTimeEntryDto dto) => dto.CustomerName, opt => opt.MapFrom((IActiveTimeEntry src) => src.CustomerName))
                  .ForMember((ActiveTimeEntryDto dto) => dto.CustomerRefNr, opt => opt.MapFrom((IActiveTimeEntry src) => src.CustomerRefNr))
                  .ForMember((ActiveTimeEntryDto dto) => dto.IsImportant, opt => opt.MapFrom((IActiveTimeEntry src) => src.IsImportant))
                  .ForMember((ActiveTimeEntryDto dto) => dto.IsOnSite, opt => opt.MapFrom((IActiveTimeEntry src) => src.IsOnSite))
                  .ForMember((ActiveTimeEntryDto dest) => dest.Created, opt => opt.MapFrom((IActiveTimeEntry src) => src.Created))
                  .ForMember((ActiveTimeEntryDto dest) => dest.TimeZone, opt => opt.MapFrom((IActiveTimeEntry src) => src.TimeZone))
                  .ForMember((ActiveTimeEntryDto dest) => dest.IsNotInvoiced, opt => opt.MapFrom((IActiveTimeEntry src) => src.IsNotInvoiced))
                  .ForMember((ActiveTimeEntryDto dest) => dest.LogonLocation, opt => opt.MapFrom((IActiveTimeEntry src) => (src.LogonLatitude != null && src.LogonLongitude != null && src.LogonGeoAccuracy != null)
                                                            ? new GeoLocationDto
                                                            {
                                                                Latitude = src.LogonLatitude.Value,
                                                                Longitude = src.LogonLongitude.Value,
                                                                GeoAccuracy = src.LogonGeoAccuracy.Value,
                                                                GeoAddress = src.LogonGeoAddress
                                                            }
                                                            : null))
                  .ForMember((ActiveTimeEntryDto dest) => dest.LogoffLocation, opt => opt.MapFrom((IActiveTimeEntry src) => (src.LogoffLatitude != null && src.LogoffLongitude != null && src.LogoffGeoAccuracy != null)
                                                            ? new GeoLocationDto
                                                            {
                                                                Latitude = src.LogoffLatitude.Value,
                                                                Longitude = src.LogoffLongitude.Value,
                                                                GeoAccuracy = src.LogoffGeoAccuracy.Value,
                                                                GeoAddress = src.LogoffGeoAddress
                                                            }
                                                            : null))
                  .ForMember((ActiveTimeEntryDto dest) => dest.LogonOrigin, opt => opt.MapFrom((IActiveTimeEntry src) => src.LogonOrigin))
                  .ForMember((ActiveTimeEntryDto dest) => dest.LogoffOrigin, opt => opt.MapFrom((IActiveTimeEntry src) => src.LogoffOrigin))
                  .AssertConfigurationIsValid();

            // Maps a client record back onto a stored entry, reversing the first map's pairing by
            // filling BreakTime100 from the record's BreakTime. A null LogonLocation or
            // LogoffLocation sets latitude, longitude, accuracy and address to null together. A
            // set location is split into its four parts, so latitude 48.1, longitude 11.5,
            // accuracy 10 and no address round-trip unchanged. UserId, LockTime, LogonName,
            // Created, the colours, ProjectName and the computed totals are not taken from the
            // record. CustomerName, CustomerRefNr and TaskName are copied. The check runs against
            // a new ActiveTimeEntryStub.
            Mapper.CreateMap<ActiveTimeEntryDto, IActiveTimeEntry>()
                  .ForMember((IActiveTimeEntry dto) => dto.Description, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.Description))
                  .ForMember((IActiveTimeEntry dto) => dto.Id, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.Id))
                  .ForMember((IActiveTimeEntry dto) => dto.LogonTime, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.LogonTime))
                  .ForMember((IActiveTimeEntry dto) => dto.ProjectId, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.ProjectId))
                  .ForMember((IActiveTimeEntry dto) => dto.TaskId, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.TaskId))
                  .ForMember((IActiveTimeEntry dto) => dto.TaskName, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.TaskName))
                  .ForMember((IActiveTimeEntry dto) => dto.BreakStartTime, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.BreakStartTime))
                  .ForMember((IActiveTimeEntry dto) => dto.BreakEndTime, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.BreakEndTime))
                  .ForMember((IActiveTimeEntry dto) => dto.BreakTime100, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.BreakTime)).ForMember((IActiveTimeEntry dto) => dto.IsNew, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.LastUpdate, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.LastUpdate))
                  .ForMember((IActiveTimeEntry dto) => dto.Usage, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.Usage))
                  .ForMember((IActiveTimeEntry dto) => dto.CustomerId, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.CustomerId))
                  .ForMember((IActiveTimeEntry dto) => dto.CustomerName, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.CustomerName))
                  .ForMember((IActiveTimeEntry dto) => dto.CustomerRefNr, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.CustomerRefNr))
                  .ForMember((IActiveTimeEntry dto) => dto.IsImportant, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.IsImportant))
                  .ForMember((IActiveTimeEntry dto) => dto.IsOnSite, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.IsOnSite))
                  .ForMember((IActiveTimeEntry dto) => dto.TimeZone, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.TimeZone))
                  .ForMember((IActiveTimeEntry dest) => dest.IsNotInvoiced, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.IsNotInvoiced))
                  .ForMember((IActiveTimeEntry dest) => dest.LogonLatitude, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.LogonLocation?.Latitude))
                  .ForMember((IActiveTimeEntry dest) => dest.LogonLongitude, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.LogonLocation?.Longitude))
                  .ForMember((IActiveTimeEntry dest) => dest.LogonGeoAddress, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.LogonLocation == null ? null : src.LogonLocation.GeoAddress))
                  .ForMember((IActiveTimeEntry dest) => dest.LogonGeoAccuracy, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.LogonLocation?.GeoAccuracy))
                  .ForMember((IActiveTimeEntry dest) => dest.LogoffLatitude, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.LogoffLocation?.Latitude))
                  .ForMember((IActiveTimeEntry dest) => dest.LogoffLongitude, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.LogoffLocation?.Longitude))
                  .ForMember((IActiveTimeEntry dest) => dest.LogoffGeoAddress, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.LogoffLocation == null ? null : src.LogoffLocation.GeoAddress))
                  .ForMember((IActiveTimeEntry dest) => dest.LogoffGeoAccuracy, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.LogoffLocation?.GeoAccuracy))
                  .ForMember((IActiveTimeEntry dest) => dest.LogonOrigin, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.LogonOrigin))
                  .ForMember((IActiveTimeEntry dest) => dest.LogoffOrigin, opt => opt.MapFrom((ActiveTimeEntryDto src) => src.LogoffOrigin))
                  .ForMember((IActiveTimeEntry dest) => dest.SiblingId, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.LockTime, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.LogonName, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.LogoffTime, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.IsPaid, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.CurrentWorktime100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.TimeEntryId, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.UserId, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.LogonTime100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.IsWorkTime, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.IsTakeOvertime, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.IsCutTime, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.IsSpecialLeave, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.IsPublicHoliday, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.IsSickness, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.IsSicknessNotPaid, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.IsLeave, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.IsDrivingTime, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.BreakTime, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.LogonDate, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.WorkTime100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.LeaveAsDays, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.Leave100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.Leave, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.SickNotPaidAsDays, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.SickNotPaid100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.SickAsDays, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.Sick100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.Sick, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.DrivingTimeAsDays, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.DrivingTime100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.DrivingTime, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.TakenOvertimeAsDays, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.TakenOvertime100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.TakenOvertime, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.WorkTime, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.Days, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.IsVirtual, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.TextColor, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.BackgroundColor, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.CreatedBy, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.Created, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.LastUpdateBy, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.ProjectName, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.ProjectDescription, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.TaskDescription, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.TaskNameId, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.CreatedByUser, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.LastUpdateByUser, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.Duration100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.CutTime100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.TechnicalTags, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.BookingDate, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.WorktimeFactor, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.BudgetWorktime100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.UnfactoredWorktime100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.ProjectTimesApproval, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.AttendanceTimesApproval, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.BudgetFactor, opt => opt.Ignore())
                  .AssertConfigurationIsValid(new ActiveTimeEntryStub());

            // Maps the restricted save request onto an entry. Only Description, Id, ProjectId,
            // TaskId, LastUpdate, CustomerId, IsImportant, IsOnSite and IsNotInvoiced are copied.
            // Every other member is ignored, so a restricted save cannot move times, breaks,
            // locations, origins, time zone or ownership. This includes Usage, which the full
            // reverse map does copy. A null TaskId becomes Guid.Empty because the entry's TaskId
            // takes a plain Guid here. An entry saved without a task therefore carries Guid.Empty,
            // not null, and code reading it must treat Guid.Empty as "no task". LastUpdate is
            // copied from the request as sent. To let a restricted save change another field, turn
            // its Ignore into a MapFrom here; the full reverse map above is not affected. Like the
            // full reverse map, this one is checked at startup against a new ActiveTimeEntryStub.
            Mapper.CreateMap<TimeEntryRestrictedSaveDto, IActiveTimeEntry>()
                  .ForMember((IActiveTimeEntry dto) => dto.Description, opt => opt.MapFrom((TimeEntryRestrictedSaveDto src) => src.Description))
                  .ForMember((IActiveTimeEntry dto) => dto.Id, opt => opt.MapFrom((TimeEntryRestrictedSaveDto src) => src.Id))
                  .ForMember((IActiveTimeEntry dto) => dto.ProjectId, opt => opt.MapFrom((TimeEntryRestrictedSaveDto src) => src.ProjectId))
                  .ForMember((IActiveTimeEntry dto) => dto.TaskId, opt => opt.MapFrom((TimeEntryRestrictedSaveDto src) => src.TaskId ?? Guid.Empty))
                  .ForMember((IActiveTimeEntry dto) => dto.LastUpdate, opt => opt.MapFrom((TimeEntryRestrictedSaveDto src) => src.LastUpdate))
                  .ForMember((IActiveTimeEntry dto) => dto.Usage, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.CustomerId, opt => opt.MapFrom((TimeEntryRestrictedSaveDto src) => src.CustomerId))
                  .ForMember((IActiveTimeEntry dto) => dto.IsImportant, opt => opt.MapFrom((TimeEntryRestrictedSaveDto src) => src.IsImportant))
                  .ForMember((IActiveTimeEntry dto) => dto.IsOnSite, opt => opt.MapFrom((TimeEntryRestrictedSaveDto src) => src.IsOnSite))
                  .ForMember((IActiveTimeEntry dest) => dest.IsNotInvoiced, opt => opt.MapFrom((TimeEntryRestrictedSaveDto src) => src.IsNotInvoiced))
                  .ForMember((IActiveTimeEntry dest) => dest.LogonLatitude, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.LogonLongitude, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.LogonGeoAddress, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.LogonGeoAccuracy, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.LogoffLatitude, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.LogoffLongitude, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.LogoffGeoAddress, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.LogoffGeoAccuracy, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.LogonOrigin, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.LogoffOrigin, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.TimeZone, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.CustomerName, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.CustomerRefNr, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.LogonTime, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.ProjectName, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.TaskName, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.BreakStartTime, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.BreakEndTime, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.BreakTime100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.IsNew, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.LockTime, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.LogonName, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.LogoffTime, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.IsPaid, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.CurrentWorktime100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.TimeEntryId, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.UserId, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.LogonTime100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.IsWorkTime, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.IsTakeOvertime, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.IsCutTime, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.IsSpecialLeave, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.IsPublicHoliday, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.IsSickness, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.IsSicknessNotPaid, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.IsLeave, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.IsDrivingTime, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.BreakTime, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.LogonDate, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.WorkTime100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.LeaveAsDays, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.Leave100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.Leave, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.SickNotPaidAsDays, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.SickNotPaid100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.SickAsDays, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.Sick100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.Sick, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.DrivingTimeAsDays, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.DrivingTime100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.DrivingTime, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.TakenOvertimeAsDays, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.TakenOvertime100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.TakenOvertime, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.WorkTime, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.Days, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.IsVirtual, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.TextColor, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.BackgroundColor, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.CreatedBy, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.Created, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.LastUpdateBy, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.ProjectDescription, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.TaskDescription, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.TaskNameId, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.CreatedByUser, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dto) => dto.LastUpdateByUser, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.Duration100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.CutTime100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.SiblingId, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.TechnicalTags, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.BookingDate, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.WorktimeFactor, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.BudgetWorktime100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.UnfactoredWorktime100, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.ProjectTimesApproval, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.AttendanceTimesApproval, opt => opt.Ignore())
                  .ForMember((IActiveTimeEntry dest) => dest.BudgetFactor, opt => opt.Ignore())
                  .AssertConfigurationIsValid(new ActiveTimeEntryStub());
        }
    }
}
