/*
 * Copies a user's default settings onto a monthly summary through a mapper registration that is
 * made once. Init registers an IUser-to-ISummary map keyed by this class's full name. The map
 * reads the country, district, overtime, wage-payment, lower-limit and work-contract values from
 * the user's Default* properties. It derives PaidTime and MaxPaidTime from the wage-payment mode
 * and excludes every other listed summary member with Ignore. UpdateMonthlySummary then applies
 * that map to an existing summary, so Init has to run before it.
 */
using System.Linq;

using PrilaVia.Utils.Mapping;

using TellaLin.Dao.Users;
using TellaLin.Enums.Users;

namespace TellaLin.Business.Mappings
{
    /// <summary>
    /// Holds the one-time map setup and the extension method that uses it, and keeps no state of
    /// its own beyond what the mapper registers.
    /// </summary>
    public static class SummaryMapping
    {
        /// <summary>
        /// Builds the IUser-to-ISummary configuration, which only a small set of members uses to
        /// take data from the user. The chain ends by checking the configuration against a UserStub
        /// and a SummaryStub.
        /// </summary>
        public static void Init()
        {
            // Prevents registering mapping twice if mapping already registered.
            if (!Mapper.TryRegister(typeof(SummaryMapping).FullName))
            {
                // TryRegister is keyed by this class's full name, so the guard covers the whole
                // configuration below. A second or later call to Init returns here without
                // building or checking the map again.
                return;
            }

            // Most members are excluded with Ignore, so this map does not assign them. Only these
            // members read from the user: CountryId, DistrictId, IsPaidOvertimeCalculated,
            // MaximumOvertime, OvertimeCutMode, IsOvertimeCut, OvertimeStartsAt,
            // ExceptionForMinusWorkingTimeAccount, WorkContract, PaidTime, MaxPaidTime,
            // WagePayment and LowerOvertimeLimit. PaidTime and MaxPaidTime both come from
            // DefaultPaidTime, but at most one of them gets it. PaidTime gets it only when
            // DefaultWagePayment is Wages. MaxPaidTime gets it only for
            // GuaranteedPaidTimeAndOvertimeBonus, WorktimePlusOvertimeBonus or
            // WorktimeAndOvertimeBonusWithGuaranteedOvertimeBonus. For example, with
            // DefaultPaidTime 160 and Wages, PaidTime is 160 and MaxPaidTime is null. With
            // WorktimePlusOvertimeBonus, PaidTime is null and MaxPaidTime is 160. With any other
            // mode, both are null. The (double?) cast lets each conditional produce either the
            // number or null.
            Mapper.CreateMap<IUser, ISummary>()
                .ForMember(dest => dest.Breaktime, opt => opt.Ignore())
                .ForMember(dest => dest.CalculatedOvertime, opt => opt.Ignore())
                .ForMember(dest => dest.CountryId, opt => opt.MapFrom(src => src.DefaultCountryId))
                .ForMember(dest => dest.DistrictId, opt => opt.MapFrom(src => src.DefaultDistrictId))
                .ForMember(dest => dest.Date, opt => opt.Ignore())
                .ForMember(dest => dest.Year, opt => opt.Ignore())
                .ForMember(dest => dest.Month, opt => opt.Ignore())
                .ForMember(dest => dest.Drivetime, opt => opt.Ignore())
                .ForMember(dest => dest.EstimatedWorktime, opt => opt.Ignore())
                .ForMember(dest => dest.Id, opt => opt.Ignore())
                .ForMember(dest => dest.IsNew, opt => opt.Ignore())
                .ForMember(dest => dest.IsPaidOvertimeCalculated, opt => opt.MapFrom(src => src.DefaultIsPaidOvertimeCalculated))
                .ForMember(dest => dest.Leave, opt => opt.Ignore())
                .ForMember(dest => dest.LeaveAsDays, opt => opt.Ignore())
                .ForMember(dest => dest.Locked, opt => opt.Ignore())
                .ForMember(dest => dest.MaximumOvertime, opt => opt.MapFrom(src => src.DefaultMaximumOvertime))
                .ForMember(dest => dest.MissingHourCompensation, opt => opt.Ignore())
                .ForMember(dest => dest.DecreasePaidTime, opt => opt.Ignore())
                .ForMember(dest => dest.Overtime, opt => opt.Ignore())
                .ForMember(dest => dest.OvertimeCutMode, opt => opt.MapFrom(src => src.DefaultOvertimeCutMode))
                .ForMember(dest => dest.IsOvertimeCut, opt => opt.MapFrom(src => src.DefaultIsOvertimeCut))
                .ForMember(dest => dest.OvertimeStartsAt, opt => opt.MapFrom(src => src.DefaultOvertimeStartsAt))
                .ForMember(dest => dest.ExceptionForMinusWorkingTimeAccount, opt => opt.MapFrom(src => src.DefaultExceptionForMinusWorkingTimeAccount))
                .ForMember(dest => dest.PaidOvertime, opt => opt.Ignore())
                .ForMember(dest => dest.WithinCalcPaidOvertime, opt => opt.Ignore())
                .ForMember(dest => dest.EndCalcPaidOvertime, opt => opt.Ignore())
                .ForMember(dest => dest.HasInMonthOvertimeLimit, opt => opt.Ignore())
                .ForMember(dest => dest.SickComplete, opt => opt.Ignore())
                .ForMember(dest => dest.SickCompleteAsDays, opt => opt.Ignore())
                .ForMember(dest => dest.Sick, opt => opt.Ignore())
                .ForMember(dest => dest.PaidSick, opt => opt.Ignore())
                .ForMember(dest => dest.SickAsDays, opt => opt.Ignore())
                .ForMember(dest => dest.SickNotPaid, opt => opt.Ignore())
                .ForMember(dest => dest.SickNotPaidAsDays, opt => opt.Ignore())
                .ForMember(dest => dest.Sparetime, opt => opt.Ignore())
                .ForMember(dest => dest.TakenOvertime, opt => opt.Ignore())
                .ForMember(dest => dest.TotalOvertime, opt => opt.Ignore())
                .ForMember(dest => dest.UserId, opt => opt.Ignore())
                .ForMember(dest => dest.Worktime, opt => opt.Ignore())
                .ForMember(dest => dest.OrgLocked, opt => opt.Ignore())
                .ForMember(dest => dest.LockingChanged, opt => opt.Ignore())
                .ForMember(dest => dest.BankHoliday, opt => opt.Ignore())
                .ForMember(dest => dest.PaidBankHoliday, opt => opt.Ignore())
                .ForMember(dest => dest.BankHolidayAsDays, opt => opt.Ignore())
                .ForMember(dest => dest.PreviousMonthOvertime, opt => opt.Ignore())
                .ForMember(dest => dest.ShortTimeWork, opt => opt.Ignore())
                .ForMember(dest => dest.EstimatedWorkdays, opt => opt.Ignore())
                .ForMember(dest => dest.WorkContract, opt => opt.MapFrom(src => src.WorkContract))
                .ForMember(dest => dest.PaidTime, opt => opt.MapFrom(src => src.DefaultWagePayment == WagePayment.Wages ? (double?)src.DefaultPaidTime : null))
                .ForMember(dest => dest.MaxPaidTime, opt => opt.MapFrom(src => src.DefaultWagePayment == WagePayment.GuaranteedPaidTimeAndOvertimeBonus || src.DefaultWagePayment == WagePayment.WorktimePlusOvertimeBonus || src.DefaultWagePayment == WagePayment.WorktimeAndOvertimeBonusWithGuaranteedOvertimeBonus ? (double?)src.DefaultPaidTime : null))
                .ForMember(dest => dest.LastCalculationTime, opt => opt.Ignore())
                .ForMember(dest => dest.SurchargedOvertime, opt => opt.Ignore())
                .ForMember(dest => dest.SurchargedCompleteOvertime, opt => opt.Ignore())
                .ForMember(dest => dest.UnpaidTime, opt => opt.Ignore())
                .ForMember(dest => dest.WagePayment, opt => opt.MapFrom(src => src.DefaultWagePayment))
                .ForMember(dest => dest.LowerOvertimeLimit, opt => opt.MapFrom(src => src.DefaultLowerOvertimeLimit))
                .ForMember(dest => dest.WorktimeOffset, opt => opt.Ignore())
                .ForMember(dest => dest.NightSurchargeCoreTime, opt => opt.Ignore())
                .ForMember(dest => dest.NightSurchargeTime, opt => opt.Ignore())
                .ForMember(dest => dest.NightSurchargeTimeComplete, opt => opt.Ignore())
                .ForMember(dest => dest.SpecialLeave, opt => opt.Ignore())
                .ForMember(dest => dest.SpecialLeaveAsDays, opt => opt.Ignore())
                .ForMember(dest => dest.PaidLeave, opt => opt.Ignore())
                .ForMember(dest => dest.SaturdayWorkTime, opt => opt.Ignore())
                .ForMember(dest => dest.SundayWorkTime, opt => opt.Ignore())
                .ForMember(dest => dest.PublicHolidayWorkTime, opt => opt.Ignore())
                .ForMember(dest => dest.SaturdayWorkTimeAm, opt => opt.Ignore())
                .ForMember(dest => dest.SaturdayWorkTimePm, opt => opt.Ignore())
                .ForMember(dest => dest.CutTime, opt => opt.Ignore())
                .ForMember(dest => dest.EstimatedPaidtime, opt => opt.Ignore())
                .ForMember(dest => dest.RemoteWork, opt => opt.Ignore())
                .ForMember(dest => dest.RemoteWorkAsDays, opt => opt.Ignore())
                .ForMember(dest => dest.EveningSurchargeTime, opt => opt.Ignore())
                .ForMember(dest => dest.MorningSurchargeTime, opt => opt.Ignore())
                .ForMember(dest => dest.PreviousRemainingLeave, opt => opt.Ignore())
                .ForMember(dest => dest.PreviousRemainingLeaveAsDays, opt => opt.Ignore())
                .ForMember(dest => dest.PreviousAggregatedSick, opt => opt.Ignore())
                .ForMember(dest => dest.PreviousAggregatedSickAsDays, opt => opt.Ignore())
                .ForMember(dest => dest.PreviousAggregatedSickNotPaid, opt => opt.Ignore())
                .ForMember(dest => dest.PreviousAggregatedSickNotPaidAsDays, opt => opt.Ignore())
                .ForMember(dest => dest.OvertimeLimit, opt => opt.Ignore())
                .ForMember(dest => dest.PaidOvertimeLimit, opt => opt.Ignore())
                .ForMember(dest => dest.ConvertedAnnualLeave, opt => opt.Ignore())
                .ForMember(dest => dest.ConvertedAnnualLeaveAsDays, opt => opt.Ignore())
                .AssertConfigurationIsValid(new UserStub(),
                    new SummaryStub());
        }

        /// <summary>
        ///     Updates the corresponding monthly summary with a user.
        /// </summary>
        /// <param name="summaryToUpdate">
        ///     The actual monthly summary.
        /// </param>
        /// <param name="user">
        ///     The user from which the information is taken from.
        /// </param>
        /// <returns>
        ///     The monthly summary, with the updated fields.
        /// </returns>
        public static ISummary UpdateMonthlySummary(this ISummary summaryToUpdate,
            IUser user)
        {
            // Passes the existing summary as the destination instead of creating a new one, and
            // uses the map that Init registers. Whatever Map returns is handed back to the caller,
            // so the result of the mapping call is the value of this extension method.
            return Mapper.Map(user, summaryToUpdate);
        }
    }
}
