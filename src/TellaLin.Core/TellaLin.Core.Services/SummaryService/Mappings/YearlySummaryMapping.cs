/*
 * Registers two mappings for yearly leave summaries and offers two extension methods that use
 * them. One mapping reads an IYearlySummary entity into a YearlySummaryDto for display, and the
 * other copies a few editable fields from a YearlySummarySaveDto onto an existing IYearlySummary.
 * Init has to run before either extension method, because both call Mapper.Map for exactly these
 * type pairs. ToYearlySummaryDto fills in the two DTO members the read map ignores.
 * UpdateYearlySummary applies the save map and then recomputes the entity's end date from its
 * start date.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Core.Services.SummaryService.Dto;
using TellaLin.Dao.Users;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.SummaryService.Mappings
{
    /// <summary>
    /// Holds mapping setup and conversions between the yearly summary entity and its read and save
    /// DTOs; every member named below gets an explicit MapFrom or Ignore entry.
    /// </summary>
    public static class YearlySummaryMapping
    {
        /// <summary>
        /// Builds both maps inside one guard, so the read map and the save map are registered
        /// together or not at all.
        /// </summary>
        public static void Init()
        {
            // The mappings are created only when TryRegister, keyed by this class's full type
            // name, returns true. In the read map, most members copy straight across, StartDate
            // and EndDate come from StartOfYearlySummary and EndOfYearlySummary, and
            // LeaveAsDaysInYear and LeaveInYear are sums of their NewPeriod and UntilExpiration
            // parts, for example 10 plus 5 gives 15. ConvertedLeave and ConvertedLeaveDays use
            // GetValueOrDefault, so a null source becomes the default of the underlying type, such
            // as 0 for a number. Locked and User are ignored and are set by ToYearlySummaryDto.
            // The save map copies only LeaveCalculation, LeavePerDay, LeaveCarryForward,
            // LeaveExpiration, Year, StaticsId, DefaultAnnualLeaveAsDays and DefaultAnnualLeave.
            // It ignores identity, dates, user, totals, sick days, previous, additional and
            // converted values. Each map ends with AssertConfigurationIsValid given sample
            // objects, and the save map's sample sets LeaveCarryForward and Year.
            if (Mapper.TryRegister(typeof(YearlySummaryMapping).FullName))
            {
                // Entity Mapping
                Mapper.CreateMap<IYearlySummary, YearlySummaryDto>()
                    .ForMember(dto => dto.LeaveCalculation,
                        opt => opt.MapFrom(src => src.LeaveCalculation))
                    .ForMember(dto => dto.LeavePerDay,
                        opt => opt.MapFrom(src => src.LeavePerDay))
                    .ForMember(dto => dto.AnnualLeave,
                        opt => opt.MapFrom(src => src.AnnualLeave))
                    .ForMember(dto => dto.AnnualLeaveAsDays,
                        opt => opt.MapFrom(src => src.AnnualLeaveAsDays))
                    .ForMember(dto => dto.EndDate,
                        opt => opt.MapFrom(src => src.EndOfYearlySummary))
                    .ForMember(dto => dto.Id,
                        opt => opt.MapFrom(src => src.Id))
                    .ForMember(dto => dto.LeaveAsDaysInYear,
                        opt => opt.MapFrom(src => src.LeaveAsDaysInYearNewPeriod + src.LeaveAsDaysInYearUntilExpiration))
                    .ForMember(dto => dto.LeaveAsDaysInYearNewPeriod,
                        opt => opt.MapFrom(src => src.LeaveAsDaysInYearNewPeriod))
                    .ForMember(dto => dto.LeaveAsDaysInYearUntilExpiration,
                        opt => opt.MapFrom(src => src.LeaveAsDaysInYearUntilExpiration))
                    .ForMember(dto => dto.LeaveInYear,
                        opt => opt.MapFrom(src => src.LeaveInYearNewPeriod + src.LeaveInYearUntilExpiration))
                    .ForMember(dto => dto.LeaveInYearNewPeriod,
                        opt => opt.MapFrom(src => src.LeaveInYearNewPeriod))
                    .ForMember(dto => dto.LeaveInYearUntilExpiration,
                        opt => opt.MapFrom(src => src.LeaveInYearUntilExpiration))
                    .ForMember(dto => dto.LeaveCarryForward,
                        opt => opt.MapFrom(src => src.LeaveCarryForward))
                    .ForMember(dto => dto.LeaveExpiration,
                        opt => opt.MapFrom(src => src.LeaveExpiration))
                    .ForMember(dto => dto.LeaveExpirationDate,
                        opt => opt.MapFrom(src => src.LeaveExpirationDate))
                    .ForMember(dto => dto.Locked,
                        opt => opt.Ignore())
                    .ForMember(dto => dto.RemainingLeaveAsDaysNewPeriod,
                        opt => opt.MapFrom(src => src.RemainingLeaveAsDaysNewPeriod))
                    .ForMember(dto => dto.RemainingLeaveAsDaysUntilExpiration,
                        opt => opt.MapFrom(src => src.RemainingLeaveAsDaysUntilExpiration))
                    .ForMember(dto => dto.RemainingLeaveNewPeriod,
                        opt => opt.MapFrom(src => src.RemainingLeaveNewPeriod))
                    .ForMember(dto => dto.RemainingLeaveUntilExpiration,
                        opt => opt.MapFrom(src => src.RemainingLeaveUntilExpiration))
                    .ForMember(dto => dto.SickAsDaysInYear,
                        opt => opt.MapFrom(src => src.SickAsDaysInYear))
                    .ForMember(dto => dto.SickNotPaidAsDaysInYear,
                        opt => opt.MapFrom(src => src.SickNotPaidAsDaysInYear))
                    .ForMember(dto => dto.SickCompleteAsDaysInYear,
                        opt => opt.MapFrom(src => src.SickCompleteAsDaysInYear))
                    .ForMember(dto => dto.StartDate,
                        opt => opt.MapFrom(src => src.StartOfYearlySummary))
                    .ForMember(dto => dto.User,
                        opt => opt.Ignore()) // this is set outside the mapping
                    .ForMember(dto => dto.Year,
                        opt => opt.MapFrom(src => src.Year))
                    .ForMember(dto => dto.PreviousLeaveCalculation,
                        opt => opt.MapFrom(src => src.PreviousLeaveCalculation))
                    .ForMember(dto => dto.PreviousLeavePerDay,
                        opt => opt.MapFrom(src => src.PreviousLeavePerDay))
                    .ForMember(dto => dto.AdditionalLeaveAsDays,
                        opt => opt.MapFrom(src => src.AdditionalLeaveAsDays))
                    .ForMember(dto => dto.AdditionalLeave,
                        opt => opt.MapFrom(src => src.AdditionalLeave))
                    .ForMember(dto => dto.StaticsId,
                        opt => opt.MapFrom(src => src.StaticsId))
                    .ForMember(dto => dto.ConvertedLeave,
                        opt => opt.MapFrom(src => src.ConvertedLeave.GetValueOrDefault()))
                    .ForMember(dto => dto.ConvertedLeaveDays,
                        opt => opt.MapFrom(src => src.ConvertedLeaveAsDays.GetValueOrDefault()))
                    .ForMember(dto => dto.DefaultAnnualLeaveAsDays,
                        opt => opt.MapFrom(src => src.DefaultAnnualLeaveAsDays))
                    .ForMember(dto => dto.DefaultAnnualLeave,
                        opt => opt.MapFrom(src => src.DefaultAnnualLeave))
                    .ForMember(dto => dto.ConvertedReducedLeaveAsDaysUntilExpiration,
                        opt => opt.MapFrom(src => src.ConvertedReducedLeaveAsDaysUntilExpiration))
                    .ForMember(dto => dto.ConvertedReducedLeaveUntilExpiration,
                        opt => opt.MapFrom(src => src.ConvertedReducedLeaveUntilExpiration))
                    .AssertConfigurationIsValid(new YearlySummaryDto());
                //Save Mapping
                Mapper.CreateMap<YearlySummarySaveDto, IYearlySummary>()
                    .ForMember(dest => dest.LeaveCalculation,
                               opt => opt.MapFrom(src => src.LeaveCalculation))
                    .ForMember(dest => dest.LeavePerDay,
                        opt => opt.MapFrom(src => src.LeavePerDay))
                    .ForMember(dest => dest.AnnualLeave,
                        opt => opt.Ignore())
                    .ForMember(dest => dest.AnnualLeaveAsDays,
                        opt => opt.Ignore())
                    .ForMember(dto => dto.Id,
                        opt => opt.Ignore())
                    .ForMember(dto => dto.IsNew,
                        opt => opt.Ignore())
                    .ForMember(dest => dest.LeaveAsDaysInYearNewPeriod,
                        opt => opt.Ignore())
                    .ForMember(dest => dest.LeaveAsDaysInYearUntilExpiration,
                        opt => opt.Ignore())
                    .ForMember(dest => dest.LeaveInYearNewPeriod,
                        opt => opt.Ignore())
                    .ForMember(dest => dest.LeaveInYearUntilExpiration,
                        opt => opt.Ignore())
                    .ForMember(dest => dest.LeaveCarryForward,
                        opt => opt.MapFrom(src => src.LeaveCarryForward))
                    .ForMember(dest => dest.LeaveExpiration,
                        opt => opt.MapFrom(src => src.LeaveExpiration))
                    .ForMember(dest => dest.LeaveExpirationDate,
                        opt => opt.Ignore())
                    .ForMember(dest => dest.RemainingLeaveAsDaysNewPeriod,
                        opt => opt.Ignore())
                    .ForMember(dest => dest.RemainingLeaveAsDaysUntilExpiration,
                        opt => opt.Ignore())
                    .ForMember(dest => dest.SickAsDaysInYear,
                        opt => opt.Ignore())
                    .ForMember(dest => dest.SickNotPaidAsDaysInYear,
                        opt => opt.Ignore())
                    .ForMember(dest => dest.SickCompleteAsDaysInYear,
                        opt => opt.Ignore())
                    .ForMember(dest => dest.StartOfYearlySummary,
                        opt => opt.Ignore())
                    .ForMember(dest => dest.EndOfYearlySummary,
                        opt => opt.Ignore())
                    .ForMember(dest => dest.UserId,
                        opt => opt.Ignore())
                    .ForMember(dest => dest.Year,
                        opt => opt.MapFrom(src => src.Year))
                    .ForMember(dest => dest.PreviousLeavePerDay,
                        opt => opt.Ignore())
                    .ForMember(dest => dest.PreviousLeaveCalculation,
                        opt => opt.Ignore())
                    .ForMember(dest => dest.AdditionalLeaveAsDays,
                        opt => opt.Ignore())
                    .ForMember(dest => dest.AdditionalLeave,
                        opt => opt.Ignore())
                    .ForMember(dest => dest.StaticsId,
                        opt => opt.MapFrom(src => src.StaticsId))
                    .ForMember(dest => dest.DefaultAnnualLeaveAsDays,
                        opt => opt.MapFrom(src => src.DefaultAnnualLeaveAsDays))
                    .ForMember(dest => dest.DefaultAnnualLeave,
                        opt => opt.MapFrom(src => src.DefaultAnnualLeave))
                    .ForMember(dest => dest.ConvertedLeave,
                        opt => opt.Ignore())
                    .ForMember(dest => dest.ConvertedLeaveAsDays,
                        opt => opt.Ignore())
                    .ForMember(dest => dest.ConvertedReducedLeaveAsDaysUntilExpiration,
                        opt => opt.Ignore())
                    .ForMember(dest => dest.ConvertedReducedLeaveUntilExpiration,
                        opt => opt.Ignore())
                    .AssertConfigurationIsValid(new YearlySummaryDto { LeaveCarryForward = LeaveCarryForward.NoCarryForward, Year = 2014 }, new YearlySummaryStub());

            }
        }

        /// <summary>
        /// Produces a complete display DTO by running the read map and then setting the two members
        /// that map leaves untouched. Init must have registered the map first. The user and the
        /// locked flag come from the caller, not from the summary.
        /// </summary>
        public static YearlySummaryDto ToYearlySummaryDto(this IYearlySummary summary, IUser user, bool locked)
        {
            // After this call, dto.User and dto.Locked still hold whatever the read map left in
            // them, because the map ignores both members.
            var dto = Mapper.Map<IYearlySummary, YearlySummaryDto>(summary);
            // The profile conversion comes from the authentication service mappings, so the user
            // data in the DTO follows that mapping rather than this one.
            dto.User = user.ToUserProfileDto();
            // Locked has no counterpart on IYearlySummary, and the value is taken only from the
            // locked argument.
            dto.Locked = locked;
            return dto;
        }

        /// <summary>
        /// Applies a save request to an existing summary by passing summaryToUpdate as the
        /// destination of the save map, so only the eight mapped fields are taken from the request.
        /// The end date is then derived again from the start date that summaryToUpdate already
        /// holds.
        /// </summary>
        public static IYearlySummary UpdateYearlySummary(this IYearlySummary summaryToUpdate, YearlySummarySaveDto summary)
        {
            // The save map ignores StartOfYearlySummary and EndOfYearlySummary, so a new Year in
            // the request does not move either date here.
            var result = Mapper.Map<YearlySummarySaveDto, IYearlySummary>(summary, summaryToUpdate);
            // Sets the end date to one day before the first anniversary of the start, so the
            // summary spans exactly one year inclusive. For example, a start on the first day of a
            // month gives an end on the last day of the previous month one year later. This is
            // written to summaryToUpdate, which is the object passed to the mapper as the
            // destination.
            summaryToUpdate.EndOfYearlySummary = summaryToUpdate.StartOfYearlySummary.AddYears(1).AddDays(-1);
            // Returns the value produced by the mapper call rather than the summaryToUpdate
            // parameter.
            return result;
        }

    }
}
