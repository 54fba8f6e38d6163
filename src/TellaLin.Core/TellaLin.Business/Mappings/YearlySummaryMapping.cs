/*
 * Registers two property maps with the shared Mapper and adds extension methods that apply them.
 * The first map turns a user's default leave settings into a yearly summary. The second copies a
 * summary's saved settings into a statics record. Both extension methods map through the
 * configurations that Init creates, so data flows from a user to IYearlySummary through
 * UpdateYearlySummary, then to IYearlySummaryStatics through UpdateYearlySummaryStatics.
 */
using System.Linq.Expressions;
using PrilaVia.Utils.Mapping;
using TellaLin.Dao.Users;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.Mappings
{
    /// <summary>
    /// Static holder for the map setup and the IUser and IYearlySummary extension methods that rely
    /// on it.
    /// </summary>
    public static class YearlySummaryMapping
    {
        /// <summary>
        /// Builds the two maps in order and validates each one against sample instances before
        /// moving on.
        /// </summary>
        public static void Init()
        {
            // Registration is keyed on this class's full name, so only a call for which
            // TryRegister returns true builds the maps. Repeated calls return here without
            // redefining anything.
            if (!Mapper.TryRegister(typeof(YearlySummaryMapping).FullName)) return;
            // Maps every IYearlySummary member from an IUser, either explicitly or by Ignore or
            // UseValue. Per-year counters start at 0, and Year and identity fields are left
            // untouched. When LeaveSettting is None, the remaining-leave members are the sum of
            // additional and annual defaults; for example, 2 additional days plus 25 annual days
            // gives 27 for RemainingLeaveAsDaysNewPeriod. For any other setting they take
            // DefaultRemainingLeave or DefaultRemainingLeaveAsDays, and AdditionalLeave and
            // AdditionalLeaveAsDays become 0. UserId is read through a cast to ICoreUser, so a
            // source user without that interface fails with a cast exception when this member is
            // evaluated.
            Mapper.CreateMap<IUser, IYearlySummary>()
                .ForMember(dest => dest.UserId, opt => opt.MapFrom(src => ((ICoreUser) src).UserId))
                .ForMember(dest => dest.Year, opt => opt.Ignore())
                .ForMember(dest => dest.SickAsDaysInYear, opt => opt.MapFrom(src => src.PreviousSickdays))
                .ForMember(dest => dest.SickNotPaidAsDaysInYear, opt => opt.Ignore())
                .ForMember(dest => dest.SickCompleteAsDaysInYear, opt => opt.Ignore())
                .ForMember(dest => dest.LeaveAsDaysInYearUntilExpiration, opt => opt.UseValue(0))
                .ForMember(dest => dest.LeaveCarryForward, opt => opt.MapFrom(src => src.DefaultLeaveCarryForward))
                .ForMember(dest => dest.LeaveExpiration, opt => opt.MapFrom(src => src.DefaultLeaveExpiration))
                .ForMember(dest => dest.AdditionalLeave,
                    opt =>
                        opt.MapFrom(
                            src =>
                                src.LeaveSettting == LeaveSettting.None ? src.DefaultAdditionalLeave : (double?) 0))
                .ForMember(dest => dest.AdditionalLeaveAsDays,
                    opt =>
                        opt.MapFrom(
                            src => src.LeaveSettting == LeaveSettting.None ? src.DefaultAdditionalLeaveAsDays : 0))
                .ForMember(dest => dest.LeaveCalculation, opt => opt.MapFrom(src => src.DefaultLeaveCalculation))
                .ForMember(dest => dest.LeavePerDay, opt => opt.MapFrom(src => src.DefaultLeavePerDay))
                .ForMember(dest => dest.PreviousLeaveCalculation,
                    opt => opt.MapFrom(src => src.DefaultPreviousLeaveCalculation))
                .ForMember(dest => dest.PreviousLeavePerDay, opt => opt.MapFrom(src => src.DefaultPreviousLeavePerDay))
                .ForMember(dest => dest.AnnualLeave, opt => opt.MapFrom(src => src.DefaultAnnualLeave))
                .ForMember(dest => dest.AnnualLeaveAsDays,
                    opt =>
                        opt.MapFrom(
                            src =>
                                src.LeaveSettting == LeaveSettting.None
                                    ? src.DefaultAnnualLeaveAsDays
                                    : src.DefaultRemainingLeaveAsDays))
                .ForMember(dest => dest.Id, opt => opt.Ignore())
                .ForMember(dest => dest.StaticsId, opt => opt.Ignore())
                .ForMember(dest => dest.LeaveAsDaysInYearNewPeriod, opt => opt.UseValue(0))
                .ForMember(dest => dest.IsNew, opt => opt.Ignore())
                .ForMember(dest => dest.RemainingLeaveAsDaysNewPeriod,
                    opt =>
                        opt.MapFrom(
                            src =>
                                src.LeaveSettting == LeaveSettting.None
                                    ? src.DefaultAdditionalLeaveAsDays + src.DefaultAnnualLeaveAsDays
                                    : src.DefaultRemainingLeaveAsDays))
                .ForMember(dest => dest.RemainingLeaveNewPeriod,
                    opt =>
                        opt.MapFrom(
                            src =>
                                src.LeaveSettting == LeaveSettting.None
                                    ? src.DefaultAdditionalLeave + src.DefaultAnnualLeave
                                    : src.DefaultRemainingLeave))
                .ForMember(dest => dest.RemainingLeaveAsDaysUntilExpiration,
                    opt =>
                        opt.MapFrom(
                            src =>
                                src.LeaveSettting == LeaveSettting.None
                                    ? src.DefaultAdditionalLeaveAsDays + src.DefaultAnnualLeaveAsDays
                                    : src.DefaultRemainingLeaveAsDays))
                .ForMember(dest => dest.RemainingLeaveUntilExpiration,
                    opt =>
                        opt.MapFrom(
                            src =>
                                src.LeaveSettting == LeaveSettting.None
                                    ? src.DefaultAdditionalLeave + src.DefaultAnnualLeave
                                    : src.DefaultRemainingLeave))
                .ForMember(dest => dest.LeaveExpirationDate, opt => opt.Ignore())
                .ForMember(dest => dest.StartOfYearlySummary, opt => opt.Ignore())
                .ForMember(dest => dest.EndOfYearlySummary, opt => opt.Ignore())
                .ForMember(dest => dest.LeaveInYearUntilExpiration, opt => opt.UseValue(0))
                .ForMember(dest => dest.LeaveInYearNewPeriod, opt => opt.UseValue(0))
                .ForMember(dest => dest.DefaultAnnualLeaveAsDays,
                    opt =>
                        opt.MapFrom(
                            src =>
                                src.LeaveSettting == LeaveSettting.None
                                    ? src.DefaultAnnualLeaveAsDays
                                    : src.DefaultRemainingLeaveAsDays))
                .ForMember(dest => dest.DefaultAnnualLeave, opt => opt.MapFrom(src => src.DefaultAnnualLeave))
                .ForMember(dest => dest.ConvertedLeave, opt => opt.Ignore())
                .ForMember(dest => dest.ConvertedLeaveAsDays, opt => opt.Ignore())
                .ForMember(dest => dest.ConvertedReducedLeaveAsDaysUntilExpiration, opt => opt.Ignore())
                .ForMember(dest => dest.ConvertedReducedLeaveUntilExpiration, opt => opt.Ignore())
                .AssertConfigurationIsValid(new UserStub {DefaultLeaveCarryForward = LeaveCarryForward.ForwardFullLeave},
                    new YearlySummaryStub {Year = 2014});
            // Copies a summary's settings into a statics record, leaving Id, the audit fields,
            // IsNew and UserName as they are. Each mapped value is read through a cast to
            // IYearlySummarySave, so a summary lacking that interface fails with a cast exception
            // when mapped.
            Mapper.CreateMap<IYearlySummary, IYearlySummaryStatics>()
                .ForMember(dest => dest.Id, opt => opt.Ignore())
                .ForMember(dest => dest.Created, opt => opt.Ignore())
                .ForMember(dest => dest.CreatedBy, opt => opt.Ignore())
                .ForMember(dest => dest.CreatedByUser, opt => opt.Ignore())
                .ForMember(dest => dest.LastUpdate, opt => opt.Ignore())
                .ForMember(dest => dest.LastUpdateBy, opt => opt.Ignore())
                .ForMember(dest => dest.LastUpdateByUser, opt => opt.Ignore())
                .ForMember(dest => dest.UserId, opt => opt.MapFrom(src => ((IYearlySummarySave) src).UserId))
                .ForMember(dest => dest.Year, opt => opt.MapFrom(src => ((IYearlySummarySave) src).Year))
                .ForMember(dest => dest.AnnualLeave, opt => opt.MapFrom(src => ((IYearlySummarySave) src).AnnualLeave))
                .ForMember(dest => dest.AnnualLeaveAsDays,
                    opt => opt.MapFrom(src => ((IYearlySummarySave) src).AnnualLeaveAsDays))
                .ForMember(dest => dest.LeaveCalculation,
                    opt => opt.MapFrom(src => ((IYearlySummarySave) src).LeaveCalculation))
                .ForMember(dest => dest.LeaveCarryForward,
                    opt => opt.MapFrom(src => ((IYearlySummarySave) src).LeaveCarryForward))
                .ForMember(dest => dest.LeaveExpiration,
                    opt => opt.MapFrom(src => ((IYearlySummarySave) src).LeaveExpiration))
                .ForMember(dest => dest.LeavePerDay, opt => opt.MapFrom(src => ((IYearlySummarySave) src).LeavePerDay))
                .ForMember(dest => dest.IsNew, opt => opt.Ignore())
                .ForMember(dest => dest.UserName, opt => opt.Ignore())
                .AssertConfigurationIsValid(new YearlySummaryStub(), new YearlySummaryStaticsStub());
        }

        /// <summary>
        /// Fills the given summary from the user's defaults for the requested year and returns it.
        /// </summary>
        public static IYearlySummary UpdateYearlySummary(this IUser user, IYearlySummary summary, int year)
        {
            ((IYearlySummarySave) summary).Year = year;
            // Year is set before mapping because the map ignores Year, so the value written just
            // above survives; the summary must implement IYearlySummarySave, or that assignment
            // throws a cast exception.
            return Mapper.Map(user, summary);
        }

        /// <summary>
        /// Transfers a summary's year, user and leave settings into an existing statics record,
        /// ready to be stored.
        /// </summary>
        public static IYearlySummaryStatics UpdateYearlySummaryStatics(this IYearlySummary summary,
            IYearlySummaryStatics summaryStatics)
        {
            // Relies on the second map from Init, so fields it ignores, such as audit data and Id,
            // keep whatever the passed record already held.
            return Mapper.Map(summary, summaryStatics);
        }
    }
}
