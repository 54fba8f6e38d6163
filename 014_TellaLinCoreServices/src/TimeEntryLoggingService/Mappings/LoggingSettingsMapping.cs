/*
 * Defines two-way mappings between the stored logging settings (INorneRexSettings) and
 * LoggingSettingsDto, plus extension methods that apply them. Init registers both maps once, and
 * both extension methods rely on those maps. Reading folds the precision enum and its round
 * minutes into one minute count, turns empty Guids into null and turns a disabled reminder into
 * zero; writing reverses these rules. ToLoggingSettingsDto also fills the user profile, which the
 * map itself ignores.
 */
using System;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Dao.Settings;
using TellaLin.Enums.Configuration;
using TellaLin.Enums.Settings;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services.TimeEntryLoggingService.Mappings
{
    /// <summary>
    ///     Mapping declaration for the <see cref="INorneRexSettings"/>
    /// </summary>
    public static class LoggingSettingsMapping
    {
        /// <summary>
        /// Set only after both maps have been created and validated, so if validation throws, a
        /// later Init call tries again.
        /// </summary>
        static bool isInitialized;

        public static void Init()
        {
            if (isInitialized)
                return;

            Mapper.CreateMap<INorneRexSettings, LoggingSettingsDto>()
                  .ForMember(dto => dto.InstantLogging, opt => opt.MapFrom(src => src.AutomaticStartEndLogging))
                  .ForMember(dto => dto.MaxTimeOfInactivity, opt => opt.MapFrom(src => src.AcceptedTimeOfInactivity))
                  .ForMember(dto => dto.RemaindUserAfterMinutes, opt => opt.MapFrom(src => src.RemaindUserAfterTimeSpanActivated ? src.RemaindUserAfterMinutes : 0))
                  .ForMember(dto => dto.RecordingMode, opt => opt.MapFrom(src => src.EvaluateRecordingMode()))
                  .ForMember(dto => dto.TimeRecordingPrecision, opt => opt.MapFrom(src => GetTimeRecordingPrecision(src.Precision, src.RoundPrecisionInMinutes)))
                  .ForMember(dto => dto.DefaultProjectId, opt => opt.MapFrom(src => src.DefaultProjectId != Guid.Empty ? src.DefaultProjectId : (Guid?) null))
                  .ForMember(dto => dto.DefaultTaskId, opt => opt.MapFrom(src => src.DefaultTaskId != Guid.Empty ? src.DefaultTaskId : (Guid?) null))
                  .ForMember(dto => dto.DefaultProjectMode, opt => opt.MapFrom(src => src.DefaultProjectMode))
                  .ForMember(dto => dto.DefaultProjectName, opt => opt.Ignore())
                  .ForMember(dto => dto.DefaultTaskName, opt => opt.Ignore())
                  .ForMember(dto => dto.UserProfile, opt => opt.Ignore())
                  .ForMember(dto => dto.GPSTracking, opt => opt.MapFrom(src => src.GPSTracking))
                  .AssertConfigurationIsValid();

            // Reverse map used to write DTO values onto a settings object; each folded value is
            // expanded again.
            Mapper.CreateMap<LoggingSettingsDto, INorneRexSettings>()
                  .ForMember(dest => dest.AcceptedTimeOfInactivity, opt => opt.MapFrom(src => src.MaxTimeOfInactivity))
                  .ForMember(dest => dest.AutomaticStartEndLogging, opt => opt.MapFrom(src => src.RecordingMode.AutomaticStartEndLogging(src.InstantLogging)))
                  .ForMember(dest => dest.RemaindUserAfterTimeSpanActivated, opt => opt.MapFrom(src => src.RemaindUserAfterMinutes > 0))
                  .ForMember(dest => dest.RemaindUserAfterMinutes, opt => opt.MapFrom(src => src.RemaindUserAfterMinutes))
                  .ForMember(dest => dest.RecordBreakTimeAsSeparateEntries, opt => opt.MapFrom(src => src.RecordingMode.RecordBreakTimeAsSeparateEntries()))
                  .ForMember(dest => dest.PreventManualStopRecording, opt => opt.MapFrom(src => src.RecordingMode.PreventManualStopRecording()))
                  .ForMember(dest => dest.Precision, opt => opt.MapFrom(src => src.TimeRecordingPrecision > 1 ? src.TimeRecordingPrecision == 15 ? TpPrecision.QuarterHour : TpPrecision.Round : TpPrecision.PreciseToMinute))
                  .ForMember(dest => dest.RoundPrecisionInMinutes, opt => opt.MapFrom(src => src.TimeRecordingPrecision))
                  .ForMember(dest => dest.MinimumTimeEntrySize, opt => opt.Ignore())
                  .ForMember(dest => dest.Id, opt => opt.Ignore())
                  .ForMember(dest => dest.IsNew, opt => opt.Ignore())
                  .ForMember(dest => dest.DefaultProjectMode, opt => opt.MapFrom(src => src.DefaultProjectMode))
                  .ForMember(dest => dest.DefaultProjectId, opt => opt.MapFrom(src => src.DefaultProjectId != null ? src.DefaultProjectId.GetValueOrDefault() : Guid.Empty))
                  .ForMember(dest => dest.DefaultTaskId, opt => opt.MapFrom(src => src.DefaultTaskId != null ? src.DefaultTaskId.GetValueOrDefault() : Guid.Empty))
                  .ForMember(dest => dest.UserId, opt => opt.Ignore())
                  .ForMember(dest => dest.GPSTracking, opt => opt.MapFrom(src => src.GPSTracking))
                  .AssertConfigurationIsValid(new NorneRexSettingsStub());
                  
            isInitialized = true;
        }

        /// <summary>
        /// Converts the enum plus round minutes into one minute value: Exact and PreciseToMinute
        /// give 1, QuarterHour gives 15, Round gives the stored minutes, and any other value
        /// throws.
        /// </summary>
        static int GetTimeRecordingPrecision(TpPrecision precision, int roundPrecisionInMinutes)
        {
            switch (precision)
            {
                case TpPrecision.Exact:
                case TpPrecision.PreciseToMinute:
                    return 1;
                case TpPrecision.QuarterHour:
                    return 15;
                case TpPrecision.Round:
                    return roundPrecisionInMinutes;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public static LoggingSettingsDto ToLoggingSettingsDto(this INorneRexSettings source, ICoreUser userProfile)
        {
            var dto = Mapper.Map<INorneRexSettings, LoggingSettingsDto>(source);
            // UserProfile is ignored by the map and filled here; a null user leaves it null.
            dto.UserProfile = userProfile?.ToUserProfileDto();
            return dto;
        }

        /// <summary>
        /// Maps onto the given target, so members the map ignores, such as Id, IsNew and UserId,
        /// are not set from the DTO.
        /// </summary>
        public static INorneRexSettings ToNorneRexSettings(this LoggingSettingsDto settings, INorneRexSettings target) => Mapper.Map(settings, target);
    }
}
