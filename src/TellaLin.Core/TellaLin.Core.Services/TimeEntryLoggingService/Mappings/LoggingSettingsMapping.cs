/*
 * Converts between the stored settings interfaces and the logging settings DTO through a shared
 * mapper, in both directions. Init must run before the extension methods, because they call
 * Mapper.Map against the maps it creates. Reading goes from INorneRexSettings to the DTO, and
 * members that mapping ignores are then filled by hand from the user profile, the retroactive
 * assignment and ILoggingSettings. Writing maps the DTO onto an existing INorneRexSettings or onto
 * a new ILoggingSettings stub. Guid.Empty in storage becomes null in the DTO, and null becomes
 * Guid.Empty again on the way back.
 */
using System;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Services.ConfigurationService.Mappings;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Dao.Settings;
using TellaLin.Enums.Configuration;
using TellaLin.Enums.Projects;
using TellaLin.Enums.Settings;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Core.Services.TimeEntryLoggingService.Mappings
{
    public static class LoggingSettingsMapping
    {
        public static void Init()
        {
            // Registration is keyed by this class's full name; when TryRegister reports false,
            // Init returns before creating any map.
            bool result = Mapper.TryRegister(typeof(LoggingSettingsMapping).FullName);

            if (!result)
            {
                return;
            }

            // A stored reminder count counts only while its activation flag is on: a flag of false
            // with 15 stored minutes yields 0 in the DTO. Members marked Ignore here are set
            // afterwards by ToLoggingSettingsDto.
            Mapper.CreateMap<INorneRexSettings, LoggingSettingsDto>()
                .ForMember(dto => dto.InstantLogging, opt => opt.MapFrom(src => src.AutomaticStartEndLogging))
                .ForMember(dto => dto.MaxTimeOfInactivity, opt => opt.MapFrom(src => src.AcceptedTimeOfInactivity))
                .ForMember(dto => dto.RemaindUserAfterMinutes, opt => opt.MapFrom(src => src.RemaindUserAfterTimeSpanActivated ? src.RemaindUserAfterMinutes : 0))
                .ForMember(dto => dto.RecordingMode, opt => opt.MapFrom(src => src.EvaluateRecordingMode()))
                .ForMember(dto => dto.TimeRecordingPrecision, opt => opt.MapFrom(src => src.RoundPrecisionInMinutes))
                .ForMember(dto => dto.DefaultProjectId, opt => opt.MapFrom(src => src.DefaultProjectId != Guid.Empty ? src.DefaultProjectId : (Guid?)null))
                .ForMember(dto => dto.DefaultTaskId, opt => opt.MapFrom(src => src.DefaultTaskId != Guid.Empty ? src.DefaultTaskId : (Guid?)null))
                .ForMember(dto => dto.DefaultProjectMode, opt => opt.MapFrom(src => src.DefaultProjectMode))
                .ForMember(dto => dto.DefaultProjectName, opt => opt.Ignore())
                .ForMember(dto => dto.DefaultTaskName, opt => opt.Ignore())
                .ForMember(dto => dto.UserProfile, opt => opt.Ignore())
                .ForMember(dto => dto.GPSTracking, opt => opt.MapFrom(src => src.GPSTracking))
                .ForMember(dto => dto.RetroactiveProjectAssignment, opt => opt.Ignore())
                .ForMember(dto => dto.PreventDefaultBreak, opt => opt.Ignore())
                .ForMember(dto => dto.ProjectSorting, opt => opt.Ignore())
                .AssertConfigurationIsValid();

            // The reminder flag is derived from the minutes, so DTO minutes of 15 give a flag of
            // true and 15, while 0 gives false and 0. RecordingMode is expanded into three stored
            // booleans, and AutomaticStartEndLogging also takes InstantLogging into account. Id,
            // IsNew and UserId are ignored, so the storage identity and owner come only from the
            // target.
            Mapper.CreateMap<LoggingSettingsDto, INorneRexSettings>()
                .ForMember(dest => dest.AcceptedTimeOfInactivity, opt => opt.MapFrom(src => src.MaxTimeOfInactivity))
                .ForMember(dest => dest.AutomaticStartEndLogging, opt => opt.MapFrom(src => src.RecordingMode.AutomaticStartEndLogging(src.InstantLogging)))
                .ForMember(dest => dest.RemaindUserAfterTimeSpanActivated, opt => opt.MapFrom(src => src.RemaindUserAfterMinutes > 0))
                .ForMember(dest => dest.RemaindUserAfterMinutes, opt => opt.MapFrom(src => src.RemaindUserAfterMinutes))
                .ForMember(dest => dest.RecordBreakTimeAsSeparateEntries, opt => opt.MapFrom(src => src.RecordingMode.RecordBreakTimeAsSeparateEntries()))
                .ForMember(dest => dest.PreventManualStopRecording, opt => opt.MapFrom(src => src.RecordingMode.PreventManualStopRecording()))
                .ForMember(dest => dest.RoundPrecisionInMinutes, opt => opt.MapFrom(src => src.TimeRecordingPrecision))
                .ForMember(dest => dest.Id, opt => opt.Ignore())
                .ForMember(dest => dest.IsNew, opt => opt.Ignore())
                .ForMember(dest => dest.DefaultProjectMode, opt => opt.MapFrom(src => src.DefaultProjectMode))
                .ForMember(dest => dest.DefaultProjectId, opt => opt.MapFrom(src => src.DefaultProjectId ?? Guid.Empty))
                .ForMember(dest => dest.DefaultTaskId, opt => opt.MapFrom(src => src.DefaultTaskId ?? Guid.Empty))
                .ForMember(dest => dest.UserId, opt => opt.Ignore())
                .ForMember(dest => dest.GPSTracking, opt => opt.MapFrom(src => src.GPSTracking))
                .AssertConfigurationIsValid(new NorneRexSettingsStub());

            // Only PreventDefaultBreak, ProjectSorting and UserId are mapped explicitly, and
            // UserId is read from the DTO's UserProfile.Id.
            Mapper.CreateMap<LoggingSettingsDto, ILoggingSettings>()
                .ForMember(dest => dest.PreventDefaultBreak, opt => opt.MapFrom(src => src.PreventDefaultBreak))
                .ForMember(dest => dest.ProjectSorting, opt => opt.MapFrom(src => src.ProjectSorting))
                .ForMember(dest => dest.UserId, opt => opt.MapFrom(src => src.UserProfile.Id))
                .AssertConfigurationIsValid(new LoggingSettingsStub());
        }

        /// <summary>
        /// The profile and retroactive assignment may be null and then stay null in the DTO, but
        /// loggingSettings is read directly, so it must not be null.
        /// </summary>
        public static LoggingSettingsDto ToLoggingSettingsDto(this INorneRexSettings source, ICoreUser userProfile, IRetroactiveProjectAssignment retroactiveProjectAssignment, ILoggingSettings loggingSettings)
        {
            LoggingSettingsDto result = Mapper.Map<INorneRexSettings, LoggingSettingsDto>(source);
            result.UserProfile = userProfile?.ToUserProfileDto();
            result.RetroactiveProjectAssignment = retroactiveProjectAssignment?.ToRetroactiveProjectAssignmentDto();
            result.PreventDefaultBreak = loggingSettings.PreventDefaultBreak;
            result.ProjectSorting = loggingSettings.ProjectSorting;
            return result;
        }

        /// <summary>
        /// Maps onto the caller's existing target, so the members the map ignores (Id, IsNew,
        /// UserId) are not set from the DTO.
        /// </summary>
        public static INorneRexSettings ToNorneRexSettings(this LoggingSettingsDto settings, INorneRexSettings target)
        {
            return Mapper.Map(settings, target);
        }

        public static ILoggingSettings ToLoggingSettings(this LoggingSettingsDto settings)
        {
            // Each call maps into a newly built LoggingSettingsStub as the destination.
            ILoggingSettings result = Mapper.Map<LoggingSettingsDto, ILoggingSettings>(settings, new LoggingSettingsStub());
            return result;
        }
    }
}
