/*
 * Maps daily summary records to DailySummaryDto for the summary service. Init registers a map from
 * IDailyBasedSummary that copies the worktime, overtime, leave, sick, holiday and usage figures
 * one to one, and leaves User unmapped. ToDailySummaryDto then runs that map and fills User from a
 * separately supplied IUser. Init needs to run before the first conversion, and a static flag
 * makes any later Init call return without registering anything again.
 */
using PrilaVia.Utils.Mapping;

using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Dao.Users;
using TellaLin.Core.Services.SummaryService.Dto;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Core.Services.SummaryService.Mappings
{
    public static class DailySummaryMapping
    {
        /// <summary>
        /// Set to true only at the end of Init, after the map has been registered and the
        /// configuration check has been called.
        /// </summary>
        private static bool isInitialized = false;

        public static void Init()
        {
            // If registration or the configuration check throws, the flag stays false, so a later
            // call to Init tries the whole registration again.
            if (isInitialized)
                return;

            Mapper.CreateMap<IDailyBasedSummary, DailySummaryDto>()
                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dto => dto.Date, opt => opt.MapFrom(src => src.Date))
                .ForMember(dto => dto.LogonTime, opt => opt.MapFrom(src => src.LogonTime))
                .ForMember(dto => dto.LogoffTime, opt => opt.MapFrom(src => src.LogoffTime))
                .ForMember(dto => dto.Description, opt => opt.MapFrom(src => src.Description))
                .ForMember(dto => dto.EstimatedWorktime, opt => opt.MapFrom(src => src.EstimatedWorktime))
                .ForMember(dto => dto.EstimatedPaidtime, opt => opt.MapFrom(src => src.EstimatedPaidtime))
                .ForMember(dto => dto.Worktime, opt => opt.MapFrom(src => src.Worktime))
                .ForMember(dto => dto.Overtime, opt => opt.MapFrom(src => src.Overtime))
                .ForMember(dto => dto.Sick, opt => opt.MapFrom(src => src.Sick))
                .ForMember(dto => dto.SickAsDays, opt => opt.MapFrom(src => src.SickAsDays))
                .ForMember(dto => dto.PaidSick, opt => opt.MapFrom(src => src.PaidSick))
                .ForMember(dto => dto.TakenOvertime, opt => opt.MapFrom(src => src.TakenOvertime))
                .ForMember(dto => dto.TakenOvertimeAsDays, opt => opt.MapFrom(src => src.TakenOvertimeAsDays))
                .ForMember(dto => dto.PaidLeave, opt => opt.MapFrom(src => src.PaidLeave))
                .ForMember(dto => dto.Leave, opt => opt.MapFrom(src => src.Leave))
                .ForMember(dto => dto.LeaveAsDays, opt => opt.MapFrom(src => src.LeaveAsDays))
                .ForMember(dto => dto.Breaktime, opt => opt.MapFrom(src => src.Breaktime))
                .ForMember(dto => dto.BankHoliday, opt => opt.MapFrom(src => src.BankHoliday))
                .ForMember(dto => dto.BankHolidayAsDays, opt => opt.MapFrom(src => src.BankHolidayAsDays))
                .ForMember(dto => dto.PaidBankHoliday, opt => opt.MapFrom(src => src.PaidBankHoliday))
                .ForMember(dto => dto.SpecialLeave, opt => opt.MapFrom(src => src.SpecialLeave))
                .ForMember(dto => dto.SpecialLeaveAsDays, opt => opt.MapFrom(src => src.SpecialLeaveAsDays))
                .ForMember(dto => dto.ShortTimeWork, opt => opt.MapFrom(src => src.ShortTimeWork))
                .ForMember(dto => dto.Usage, opt => opt.MapFrom(src => src.Usage))
                .ForMember(dto => dto.User, opt => opt.Ignore())
                .AssertConfigurationIsValid();

            isInitialized = true;
        }

        public static DailySummaryDto ToDailySummaryDto(this IDailyBasedSummary summary, IUser user)
        {
            // This relies on the map that Init registered, so Init has to run first.
            var dto = Mapper.Map<IDailyBasedSummary, DailySummaryDto>(summary);
            // The user profile is taken from the passing caller's IUser, not from the summary, so
            // it reflects whichever user was passed in.
            dto.User = user.ToUserProfileDto();
            return dto;
        }
    }
}
