/*
 * Registers two field-by-field maps between yearly leave summaries and their DTOs and adds
 * extension methods that use them. The read direction copies stored values into a YearlySummaryDto
 * and adds two derived totals. The write direction copies only a few user-editable settings from a
 * save DTO onto an existing summary and leaves computed, identity and date fields alone. Init must
 * run before either extension method, since both call Mapper with maps that only Init creates.
 */
using System;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Core.Services.SummaryService.Dto;
using TellaLin.Dao.Users;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.SummaryService.Mappings
{
    public static class YearlySummaryMapping
    {
        /// <summary>
        /// Becomes true only after both maps are created and asserted, so if either step throws,
        /// the flag stays false and the next Init call runs both steps again.
        /// </summary>
        private static bool isInitialized = false;

        /// <summary>
        /// Repeated calls return at once, so Init runs its registration at most once per process as
        /// long as it completes.
        /// </summary>
        public static void Init()
        {
            if (isInitialized)
                return;
            // In the read map, StartDate and EndDate take their values from StartOfYearlySummary
            // and EndOfYearlySummary. Each of LeaveAsDaysInYear and LeaveInYear is a sum of its
            // two period parts, for example 12.5 days in the new period plus 3 days until
            // expiration gives 15.5. Locked and User are ignored here because ToYearlySummaryDto
            // fills them from its own arguments.
            Mapper.CreateMap<IYearlySummary, YearlySummaryDto>()
                .ForMember<LeaveCalculation>(
                    dto => (dto.LeaveCalculation),
                    opt => opt.MapFrom(src => src.LeaveCalculation))
                .ForMember<double>(
                    dto => (dto.LeavePerDay),
                    opt => opt.MapFrom(src => src.LeavePerDay))
                .ForMember<double?>(
                    dto => (dto.AnnualLeave),
                    opt => opt.MapFrom(src => src.AnnualLeave))
                .ForMember<double>(
                    dto => (dto.AnnualLeaveAsDays),
                    opt => opt.MapFrom(src => src.AnnualLeaveAsDays))
                .ForMember<DateTime>(
                    dto => (dto.EndDate),
                    opt => opt.MapFrom(src => src.EndOfYearlySummary))
                .ForMember<Guid>(
                    dto => (dto.Id),
                    opt => opt.MapFrom(src => src.Id))
                .ForMember<bool>(
                    dto => (dto.Locked),
                    opt => opt.Ignore())
                .ForMember<double>(
                    dto => (dto.LeaveAsDaysInYear),
                    opt => opt.MapFrom(src => (src.LeaveAsDaysInYearNewPeriod + src.LeaveAsDaysInYearUntilExpiration)))
                .ForMember<double>(
                    dto => (dto.LeaveAsDaysInYearNewPeriod),
                    opt => opt.MapFrom(src => src.LeaveAsDaysInYearNewPeriod))
                .ForMember<double>(
                    dto => (dto.LeaveAsDaysInYearUntilExpiration),
                    opt => opt.MapFrom(src => src.LeaveAsDaysInYearUntilExpiration))
                .ForMember<double>(
                    dto => (dto.LeaveInYear),
                    opt => opt.MapFrom(src => (src.LeaveInYearNewPeriod + src.LeaveInYearUntilExpiration)))
                .ForMember<double>(
                    dto => (dto.LeaveInYearNewPeriod),
                    opt => opt.MapFrom(src => src.LeaveInYearNewPeriod))
                .ForMember<double>(
                    dto => (dto.LeaveInYearUntilExpiration),
                    opt => opt.MapFrom(src => src.LeaveInYearUntilExpiration))
                .ForMember<LeaveCarryForward>(
                    dto => (dto.LeaveCarryForward),
                    opt => opt.MapFrom(src => src.LeaveCarryForward))
                .ForMember<LeaveExpiration>(
                    dto => (dto.LeaveExpiration),
                    opt => opt.MapFrom(src => src.LeaveExpiration))
                .ForMember<DateTime>(
                    dto => (dto.LeaveExpirationDate),
                    opt => opt.MapFrom(src => src.LeaveExpirationDate))
                .ForMember<double>(
                    dto => (dto.RemainingLeaveAsDaysNewPeriod),
                    opt => opt.MapFrom(src => src.RemainingLeaveAsDaysNewPeriod))
                .ForMember<double>(
                    dto => (dto.RemainingLeaveAsDaysUntilExpiration),
                    opt => opt.MapFrom(src => src.RemainingLeaveAsDaysUntilExpiration))
                .ForMember<double?>(
                    dto => (dto.RemainingLeaveNewPeriod),
                    opt => opt.MapFrom(src => src.RemainingLeaveNewPeriod))
                .ForMember<double?>(
                    dto => (dto.RemainingLeaveUntilExpiration),
                    opt => opt.MapFrom(src => src.RemainingLeaveUntilExpiration))
                .ForMember<double>(
                    dto => (dto.SickAsDaysInYear),
                    opt => opt.MapFrom(src => src.SickAsDaysInYear))
                .ForMember<double>(
                    dto => (dto.SickNotPaidAsDaysInYear),
                    opt => opt.MapFrom(src => src.SickNotPaidAsDaysInYear))
                .ForMember<double>(
                    dto => (dto.SickCompleteAsDaysInYear),
                    opt => opt.MapFrom(src => src.SickCompleteAsDaysInYear))
                .ForMember<DateTime>(
                    dto => (dto.StartDate),
                    opt => opt.MapFrom(src => src.StartOfYearlySummary))
                .ForMember<UserProfileDto>(
                    dto => (dto.User),
                    opt => opt.Ignore())
                .ForMember<int>(
                    dto => (dto.Year),
                    opt => opt.MapFrom(src => src.Year))
                .ForMember<LeaveCalculation>(
                    dto => (dto.PreviousLeaveCalculation),
                    opt => opt.MapFrom(src => src.PreviousLeaveCalculation))
                .ForMember<double>(
                    dto => (dto.PreviousLeavePerDay),
                    opt => opt.MapFrom(src => src.PreviousLeavePerDay))
                .ForMember<double>(
                    dto => (dto.AdditionalLeaveAsDays),
                    opt => opt.MapFrom(src => src.AdditionalLeaveAsDays))
                .ForMember<double?>(
                    dto => (dto.AdditionalLeave),
                    opt => opt.MapFrom(src => src.AdditionalLeave))
                .AssertConfigurationIsValid(new YearlySummaryDto());
            // In the write map, the settings taken from the save DTO are LeaveCalculation,
            // LeavePerDay, AnnualLeave, AnnualLeaveAsDays, LeaveCarryForward, LeaveExpiration and
            // Year. Id, IsNew, UserId, the start and end dates, the per-period totals, the sick
            // and remaining figures and the previous and additional leave values are marked
            // Ignore, so an update keeps what the target already holds. The assertion is given a
            // sample DTO with LeaveCarryForward and Year set, together with a stub target.
            Mapper.CreateMap<YearlySummarySaveDto, IYearlySummary>()
                .ForMember<LeaveCalculation>(
                    dest => (dest.LeaveCalculation),
                    opt => opt.MapFrom(src => src.LeaveCalculation))
                .ForMember<double>(
                    dest => (dest.LeavePerDay),
                    opt => opt.MapFrom(src => src.LeavePerDay))
                .ForMember<double?>(
                    dest => (dest.AnnualLeave),
                    opt => opt.MapFrom(src => src.AnnualLeave))
                .ForMember<double>(
                    dest => (dest.AnnualLeaveAsDays),
                    opt => opt.MapFrom(src => src.AnnualLeaveAsDays))
                .ForMember<Guid>(
                    dest => (dest.Id),
                    opt => opt.Ignore())
                .ForMember<bool>(
                    dest => (dest.IsNew),
                    opt => opt.Ignore())
                .ForMember<double>(
                    dest => (dest.LeaveAsDaysInYearNewPeriod),
                    opt => opt.Ignore())
                .ForMember<double>(
                    dest => (dest.LeaveAsDaysInYearUntilExpiration),
                    opt => opt.Ignore())
                .ForMember<double>(
                    dest => (dest.LeaveInYearNewPeriod),
                    opt => opt.Ignore())
                .ForMember<double>(
                    dest => (dest.LeaveInYearUntilExpiration),
                    opt => opt.Ignore())
                .ForMember<LeaveCarryForward>(
                    dest => (dest.LeaveCarryForward),
                    opt => opt.MapFrom(src => src.LeaveCarryForward))
                .ForMember<LeaveExpiration>(
                    dest => (dest.LeaveExpiration),
                    opt => opt.MapFrom(src => src.LeaveExpiration))
                .ForMember<DateTime>(
                    dest => (dest.LeaveExpirationDate),
                    opt => opt.Ignore())
                .ForMember<double>(
                    dest => (dest.RemainingLeaveAsDaysNewPeriod),
                    opt => opt.Ignore())
                .ForMember<double>(
                    dest => (dest.RemainingLeaveAsDaysUntilExpiration),
                    opt => opt.Ignore())
                .ForMember<double>(
                    dest => (dest.SickAsDaysInYear),
                    opt => opt.Ignore())
                .ForMember<double>(
                    dest => (dest.SickNotPaidAsDaysInYear),
                    opt => opt.Ignore())
                .ForMember<double>(
                    dest => (dest.SickCompleteAsDaysInYear),
                    opt => opt.Ignore())
                .ForMember<DateTime>(
                    dest => (dest.StartOfYearlySummary),
                    opt => opt.Ignore())
                .ForMember<DateTime>(
                    dest => (dest.EndOfYearlySummary),
                    opt => opt.Ignore())
                .ForMember<Guid>(
                    dest => (dest.UserId),
                    opt => opt.Ignore())
                .ForMember<int>(
                    dest => (dest.Year),
                    opt => opt.MapFrom(src => src.Year))
                .ForMember<LeaveCalculation>(
                    dest => (dest.PreviousLeaveCalculation),
                    opt => opt.Ignore())
                .ForMember<double>(
                    dest => (dest.PreviousLeavePerDay),
                    opt => opt.Ignore())
                .ForMember<double>(
                    dest => (dest.AdditionalLeaveAsDays),
                    opt => opt.Ignore())
                .ForMember<double?>(
                    dest => (dest.AdditionalLeave),
                    opt => opt.Ignore())
                .AssertConfigurationIsValid(new YearlySummaryDto()
                {
                    LeaveCarryForward = LeaveCarryForward.WholeLeave,
                    Year = 2014
                }, new YearlySummaryStub());

            // This is set last, after both maps and both assertions have succeeded.
            isInitialized = true;
        }

        /// <summary>
        /// Builds the outgoing DTO in three steps: the registered map copies the summary, then the
        /// two fields that the map ignores are filled in from the arguments.
        /// </summary>
        public static YearlySummaryDto ToYearlySummaryDto(this IYearlySummary summary, IUser user, bool locked)
        {
            // This needs Init to have run, because the map from IYearlySummary to YearlySummaryDto
            // is only registered there.
            YearlySummaryDto summaryDto = Mapper.Map<IYearlySummary, YearlySummaryDto>(summary);
            // The read map ignores User, so the profile is taken from the given user and not from
            // the summary.
            summaryDto.User = user.ToUserProfileDto();
            // Locked is not on the summary and is ignored by the map, so the caller decides it.
            summaryDto.Locked = locked;
            return summaryDto;
        }

        /// <summary>
        /// Applies a save DTO to an existing summary and then resets the summary's end date from
        /// its start date.
        /// </summary>
        public static IYearlySummary UpdateYearlySummary(this IYearlySummary summaryToUpdate,
            YearlySummarySaveDto summary)
        {
            // This passes the existing summary as the target, so fields that the write map
            // ignores, such as Id, UserId and the start date, keep their current values.
            IYearlySummary updatedSummary = Mapper.Map<YearlySummarySaveDto, IYearlySummary>(summary, summaryToUpdate);
            // The write map ignores both period dates, so the end date is derived from the
            // existing start. DateTime.AddYears(1) keeps the same day and month one year later,
            // and a start on 29 February gives an end on 28 February.
            summaryToUpdate.EndOfYearlySummary = summaryToUpdate.StartOfYearlySummary.AddYears(1);
            // The method returns the object that the mapper gave back, and the end date above was
            // set on the summary that was passed in.
            return updatedSummary;
        }
    }
}
