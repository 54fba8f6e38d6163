/*
 * Registers the maps between the ITimeEntry entity and the time entry DTOs. Reading maps copy the
 * *100 time members and IsPaid into their DTO names and fold each end's four geo members into a
 * GeoLocationDto through Location. Writing maps do the reverse, splitting a location back into
 * four nullable members. These maps exist only after Init has run, and members without a rule here
 * get none of their own.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Dao.TimeEntries;

namespace TellaLin.Core.Services.TimeEntryService.Mappings
{
    /// <summary>
    /// Times travel in hours (the entry's *100 members), geo data as one location per end.
    /// </summary>
    public static partial class TimeEntryMapping
    {
        /// <summary>
        /// The isInitialized check makes a repeated call register nothing. The flag is set before
        /// any map is created, so a call that fails during registration is not retried by a later
        /// call.
        /// </summary>
        public static void Init()
        {
            if (isInitialized)
                return;
            isInitialized = true;

            // Reading map for full entries: nine time members come from their *100 counterparts
            // (OnCallServiceTime from OnCallService100), and LastUpdatedBy comes from
            // LastUpdateByUser through ToUserProfileDto.
            Mapper.CreateMap<ITimeEntry, TimeEntryDto>()
                .ForMember(dto => dto.BreakTime, opt => opt.MapFrom(src => src.BreakTime100))
                .ForMember(dto => dto.CutTime, opt => opt.MapFrom(src => src.CutTime100))
                .ForMember(dto => dto.Duration, opt => opt.MapFrom(src => src.Duration100))
                .ForMember(dto => dto.WorkTime, opt => opt.MapFrom(src => src.WorkTime100))
                .ForMember(dto => dto.Leave, opt => opt.MapFrom(src => src.Leave100))
                .ForMember(dto => dto.Sick, opt => opt.MapFrom(src => src.Sick100))
                .ForMember(dto => dto.DrivingTime, opt => opt.MapFrom(src => src.DrivingTime100))
                .ForMember(dto => dto.OnCallServiceTime, opt => opt.MapFrom(src => src.OnCallService100))
                .ForMember(dto => dto.TakenOvertime, opt => opt.MapFrom(src => src.TakenOvertime100))
                .ForMember(dto => dto.HasBeenPaid, opt => opt.MapFrom(src => src.IsPaid))
                .ForMember(dto => dto.LastUpdatedBy, opt => opt.MapFrom(src => src.LastUpdateByUser.ToUserProfileDto()))
                .ForMember(dto => dto.LogonLocation, opt => opt.MapFrom(src => Location(src.LogonLatitude, src.LogonLongitude, src.LogonGeoAccuracy, src.LogonGeoAddress)))
                .ForMember(dto => dto.LogoffLocation, opt => opt.MapFrom(src => Location(src.LogoffLatitude, src.LogoffLongitude, src.LogoffGeoAccuracy, src.LogoffGeoAddress)));

            // Reading map for the save DTO: only break, cut and duration times, since
            // TimeEntrySaveDto has no other time members.
            Mapper.CreateMap<ITimeEntry, TimeEntrySaveDto>()
                .ForMember(dto => dto.BreakTime, opt => opt.MapFrom(src => src.BreakTime100))
                .ForMember(dto => dto.CutTime, opt => opt.MapFrom(src => src.CutTime100))
                .ForMember(dto => dto.Duration, opt => opt.MapFrom(src => src.Duration100))
                .ForMember(dto => dto.HasBeenPaid, opt => opt.MapFrom(src => src.IsPaid))
                .ForMember(dto => dto.LogonLocation, opt => opt.MapFrom(src => Location(src.LogonLatitude, src.LogonLongitude, src.LogonGeoAccuracy, src.LogonGeoAddress)))
                .ForMember(dto => dto.LogoffLocation, opt => opt.MapFrom(src => Location(src.LogoffLatitude, src.LogoffLongitude, src.LogoffGeoAccuracy, src.LogoffGeoAddress)));

            // Writing map from the full DTO. Only BreakTime, CutTime, Duration and WorkTime get
            // explicit rules back to *100 members; Leave, Sick, DrivingTime, OnCallServiceTime and
            // TakenOvertime get none here.
            Mapper.CreateMap<TimeEntryDto, ITimeEntry>()
                .ForMember(dest => dest.BreakTime100, opt => opt.MapFrom(src => src.BreakTime))
                .ForMember(dest => dest.CutTime100, opt => opt.MapFrom(src => src.CutTime))
                .ForMember(dest => dest.Duration100, opt => opt.MapFrom(src => src.Duration))
                .ForMember(dest => dest.WorkTime100, opt => opt.MapFrom(src => src.WorkTime))
                .ForMember(dest => dest.IsPaid, opt => opt.MapFrom(src => src.HasBeenPaid))
                .ForMember(dest => dest.LogonLatitude, opt => opt.MapFrom(src => src.LogonLocation == null ? (double?)null : src.LogonLocation.Latitude))
                .ForMember(dest => dest.LogonLongitude, opt => opt.MapFrom(src => src.LogonLocation == null ? (double?)null : src.LogonLocation.Longitude))
                .ForMember(dest => dest.LogonGeoAccuracy, opt => opt.MapFrom(src => src.LogonLocation == null ? (double?)null : src.LogonLocation.GeoAccuracy))
                .ForMember(dest => dest.LogonGeoAddress, opt => opt.MapFrom(src => src.LogonLocation == null ? null : src.LogonLocation.GeoAddress))
                .ForMember(dest => dest.LogoffLatitude, opt => opt.MapFrom(src => src.LogoffLocation == null ? (double?)null : src.LogoffLocation.Latitude))
                .ForMember(dest => dest.LogoffLongitude, opt => opt.MapFrom(src => src.LogoffLocation == null ? (double?)null : src.LogoffLocation.Longitude))
                .ForMember(dest => dest.LogoffGeoAccuracy, opt => opt.MapFrom(src => src.LogoffLocation == null ? (double?)null : src.LogoffLocation.GeoAccuracy))
                .ForMember(dest => dest.LogoffGeoAddress, opt => opt.MapFrom(src => src.LogoffLocation == null ? null : src.LogoffLocation.GeoAddress));

            // Same writing rules for the save DTO, without WorkTime, which that DTO lacks.
            Mapper.CreateMap<TimeEntrySaveDto, ITimeEntry>()
                .ForMember(dest => dest.BreakTime100, opt => opt.MapFrom(src => src.BreakTime))
                .ForMember(dest => dest.CutTime100, opt => opt.MapFrom(src => src.CutTime))
                .ForMember(dest => dest.Duration100, opt => opt.MapFrom(src => src.Duration))
                .ForMember(dest => dest.IsPaid, opt => opt.MapFrom(src => src.HasBeenPaid))
                .ForMember(dest => dest.LogonLatitude, opt => opt.MapFrom(src => src.LogonLocation == null ? (double?)null : src.LogonLocation.Latitude))
                .ForMember(dest => dest.LogonLongitude, opt => opt.MapFrom(src => src.LogonLocation == null ? (double?)null : src.LogonLocation.Longitude))
                .ForMember(dest => dest.LogonGeoAccuracy, opt => opt.MapFrom(src => src.LogonLocation == null ? (double?)null : src.LogonLocation.GeoAccuracy))
                .ForMember(dest => dest.LogonGeoAddress, opt => opt.MapFrom(src => src.LogonLocation == null ? null : src.LogonLocation.GeoAddress))
                .ForMember(dest => dest.LogoffLatitude, opt => opt.MapFrom(src => src.LogoffLocation == null ? (double?)null : src.LogoffLocation.Latitude))
                .ForMember(dest => dest.LogoffLongitude, opt => opt.MapFrom(src => src.LogoffLocation == null ? (double?)null : src.LogoffLocation.Longitude))
                .ForMember(dest => dest.LogoffGeoAccuracy, opt => opt.MapFrom(src => src.LogoffLocation == null ? (double?)null : src.LogoffLocation.GeoAccuracy))
                .ForMember(dest => dest.LogoffGeoAddress, opt => opt.MapFrom(src => src.LogoffLocation == null ? null : src.LogoffLocation.GeoAddress));

            // The restricted edit changes the listed members only, never the audit data.
            Mapper.CreateMap<TimeEntryRestrictedSaveDto, ITimeEntry>()
                .ForMember(dest => dest.Created, opt => opt.Ignore())
                .ForMember(dest => dest.LastUpdate, opt => opt.Ignore());

            // These two maps declare no member rules.
            Mapper.CreateMap<TimeEntryDto, TimeEntrySeriesDto>();
            Mapper.CreateMap<TimeEntrySaveDto, TimeEntryCopiesDto>();
        }

        /// <summary>
        /// Returns null unless both latitude and longitude have values; a missing accuracy becomes
        /// 0 and the address passes through as is. Example: latitude 48.1 with longitude null gives
        /// null, so no location appears even if an address is stored. Latitude 48.1, longitude 11.5
        /// and accuracy null give a location with GeoAccuracy 0.
        /// </summary>
        private static GeoLocationDto Location(double? latitude, double? longitude, double? accuracy, string address)
        {
            if (latitude == null || longitude == null)
                return null;
            return new GeoLocationDto { Latitude = latitude.Value, Longitude = longitude.Value, GeoAccuracy = accuracy ?? 0, GeoAddress = address };
        }
    }
}
