/*
 * Converts monthly summaries in both directions. One map turns a stored ISummary into a
 * MonthlySummaryDto for display. The other copies only the editable settings of a
 * MonthlySummarySaveDto back onto an ISummary. Init registers both maps with the shared Mapper and
 * has to run before either extension method uses them. ToMonthlySummaryDto fills the members that
 * map skips (country, region, user and previous overtime) from its arguments. UpdateMonthlySummary
 * applies a save request and then forces the wage-payment fields into a combination that fits the
 * chosen work contract.
 */
using PrilaVia.Model.PublicHolidays;
using PrilaVia.Utils.Mapping;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Core.Services.HolidayService.Mappings;
using TellaLin.Core.Services.SummaryService.Dto;
using TellaLin.Dao.Users;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.SummaryService.Mappings
{
    /// <summary>
    /// Holds no state of its own: every map it defines lives in the shared Mapper, keyed by this
    /// class's full name.
    /// </summary>
    public static class MonthlySummaryMapping
    {
        /// <summary>
        /// Builds both maps once. When TryRegister returns false for this class's full name, the
        /// method returns without configuring anything, so later calls add nothing. Renaming or
        /// moving the class changes that key.
        /// </summary>
        public static void Init()
        {
            // Registration is keyed on the type's full name, so repeated calls share one
            // registration.
            if (!Mapper.TryRegister(typeof(MonthlySummaryMapping).FullName))
                return;

            // The display map copies most members one to one. IsPaidOvertimeCalculated feeds
            // IsOvertimeAboveLimitPaid, and PreviousMonthOvertime feeds PreviousOvertime.
            // CalculatedOvertime, PreviousMonthOvertime, Overtime, TakenOvertime and TotalOvertime
            // are cast to double? to fit the DTO. Country, Region and User are ignored because
            // ToMonthlySummaryDto sets them from its own arguments. NightSurchargeTimeComplete and
            // SaturdayWorkTime are ignored too and are not filled anywhere in this class.
            Mapper.CreateMap<ISummary, MonthlySummaryDto>()
                .ForMember(dto => dto.Breaktime, opt => opt.MapFrom(src => src.Breaktime))
                .ForMember(dto => dto.CalculatedOvertime, opt => opt.MapFrom(src => (double?)src.CalculatedOvertime))
                .ForMember(dto => dto.Country, opt => opt.Ignore())
                .ForMember(dto => dto.Region, opt => opt.Ignore())
                .ForMember(dto => dto.Date, opt => opt.MapFrom(src => src.Date))
                .ForMember(dto => dto.Drivetime, opt => opt.MapFrom(src => src.Drivetime))
                .ForMember(dto => dto.EstimatedWorktime, opt => opt.MapFrom(src => src.EstimatedWorktime))
                .ForMember(dto => dto.EstimatedPaidtime, opt => opt.MapFrom(src => src.EstimatedPaidtime))
                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dto => dto.IsOvertimeAboveLimitPaid, opt => opt.MapFrom(src => src.IsPaidOvertimeCalculated))
                .ForMember(dto => dto.Leave, opt => opt.MapFrom(src => src.Leave))
                .ForMember(dto => dto.LeaveAsDays, opt => opt.MapFrom(src => src.LeaveAsDays))
                .ForMember(dto => dto.Locked, opt => opt.MapFrom(src => src.Locked))
                .ForMember(dto => dto.MaximumOvertime, opt => opt.MapFrom(src => src.MaximumOvertime))
                .ForMember(dto => dto.DecreasePaidTime, opt => opt.MapFrom(src => src.DecreasePaidTime))
                .ForMember(dto => dto.MissingHourCompensation, opt => opt.MapFrom(src => src.MissingHourCompensation))
                .ForMember(dto => dto.PreviousOvertime, opt => opt.MapFrom(src => (double?)src.PreviousMonthOvertime))
                .ForMember(dto => dto.Overtime, opt => opt.MapFrom(src => (double?)src.Overtime))
                .ForMember(dto => dto.OvertimeCutMode, opt => opt.MapFrom(src => src.OvertimeCutMode))
                .ForMember(dto => dto.OvertimeStartsAt, opt => opt.MapFrom(src => src.OvertimeStartsAt))
                .ForMember(dto => dto.ExceptionForMinusWorkingTimeAccount, opt => opt.MapFrom(src => src.ExceptionForMinusWorkingTimeAccount))
                .ForMember(dto => dto.PaidOvertime, opt => opt.MapFrom(src => src.PaidOvertime))
                .ForMember(dto => dto.SickComplete, opt => opt.MapFrom(src => src.SickComplete))
                .ForMember(dto => dto.SickCompleteAsDays, opt => opt.MapFrom(src => src.SickCompleteAsDays))
                .ForMember(dto => dto.Sick, opt => opt.MapFrom(src => src.Sick))
                .ForMember(dto => dto.SickAsDays, opt => opt.MapFrom(src => src.SickAsDays))
                .ForMember(dto => dto.SickNotPaid, opt => opt.MapFrom(src => src.SickNotPaid))
                .ForMember(dto => dto.SickNotPaidAsDays, opt => opt.MapFrom(src => src.SickNotPaidAsDays))
                .ForMember(dto => dto.Sparetime, opt => opt.MapFrom(src => src.Sparetime))
                .ForMember(dto => dto.TakenOvertime, opt => opt.MapFrom(src => (double?)src.TakenOvertime))
                .ForMember(dto => dto.TotalOvertime, opt => opt.MapFrom(src => (double?)src.TotalOvertime))
                .ForMember(dto => dto.User, opt => opt.Ignore())
                .ForMember(dto => dto.WorkContract, opt => opt.MapFrom(src => src.WorkContract))
                .ForMember(dto => dto.PaidTime, opt => opt.MapFrom(src => src.PaidTime))
                .ForMember(dto => dto.MaxPaidTime, opt => opt.MapFrom(src => src.MaxPaidTime))
                .ForMember(dto => dto.UnpaidTime, opt => opt.MapFrom(src => src.UnpaidTime))
                .ForMember(dto => dto.WagePayment, opt => opt.MapFrom(src => src.WagePayment))
                .ForMember(dto => dto.LowerOvertimeLimit, opt => opt.MapFrom(src => src.LowerOvertimeLimit))
                .ForMember(dto => dto.Worktime, opt => opt.MapFrom(src => src.Worktime))
                .ForMember(dto => dto.BankHoliday, opt => opt.MapFrom(src => src.BankHoliday))
                .ForMember(dto => dto.BankHolidayAsDays, opt => opt.MapFrom(src => src.BankHolidayAsDays))
                .ForMember(dto => dto.SpecialLeave, opt => opt.MapFrom(src => src.SpecialLeave))
                .ForMember(dto => dto.SpecialLeaveAsDays, opt => opt.MapFrom(src => src.SpecialLeaveAsDays))
                .ForMember(dto => dto.PaidLeave, opt => opt.MapFrom(src => src.PaidLeave))
                .ForMember(dto => dto.PaidSick, opt => opt.MapFrom(src => src.PaidSick))
                .ForMember(dto => dto.PaidBankHoliday, opt => opt.MapFrom(src => src.PaidBankHoliday))
                .ForMember(dto => dto.ShortTimeWork, opt => opt.MapFrom(src => src.ShortTimeWork))
                .ForMember(dto => dto.LastCalculationTime, opt => opt.MapFrom(src => src.LastCalculationTime))
                .ForMember(dto => dto.SurchargedOvertime, opt => opt.MapFrom(src => src.SurchargedOvertime))
                .ForMember(dto => dto.SurchargedCompleteOvertime, opt => opt.MapFrom(src => src.SurchargedCompleteOvertime))
                .ForMember(dto => dto.WorktimeOffset, opt => opt.MapFrom(src => src.WorktimeOffset))
                .ForMember(dto => dto.NightSurchargeCoreTime, opt => opt.MapFrom(src => src.NightSurchargeCoreTime))
                .ForMember(dto => dto.NightSurchargeTime, opt => opt.MapFrom(src => src.NightSurchargeTime))
                .ForMember(dto => dto.NightSurchargeTimeComplete, opt => opt.Ignore())
                .ForMember(dto => dto.SaturdayWorkTimeAm, opt => opt.MapFrom(src => src.SaturdayWorkTimeAm))
                .ForMember(dto => dto.SaturdayWorkTimePm, opt => opt.MapFrom(src => src.SaturdayWorkTimePm))
                .ForMember(dto => dto.SaturdayWorkTime, opt => opt.Ignore())
                .ForMember(dto => dto.SundayWorkTime, opt => opt.MapFrom(src => src.SundayWorkTime))
                .ForMember(dto => dto.PublicHolidayWorkTime, opt => opt.MapFrom(src => src.PublicHolidayWorkTime))
                .ForMember(dto => dto.CutTime, opt => opt.MapFrom(src => src.CutTime))
                .ForMember(dto => dto.RemoteWork, opt => opt.MapFrom(src => src.RemoteWork))
                .ForMember(dto => dto.RemoteWorkAsDays, opt => opt.MapFrom(src => src.RemoteWorkAsDays))
                .ForMember(dto => dto.EveningSurchargeTime, opt => opt.MapFrom(src => src.EveningSurchargeTime))
                .ForMember(dto => dto.MorningSurchargeTime, opt => opt.MapFrom(src => src.MorningSurchargeTime))
                .ForMember(dto => dto.WithinCalcPaidOvertime, opt => opt.MapFrom(src => src.WithinCalcPaidOvertime))
                .ForMember(dto => dto.EndCalcPaidOvertime, opt => opt.MapFrom(src => src.EndCalcPaidOvertime))
                .ForMember(dto => dto.HasInMonthOvertimeLimit, opt => opt.MapFrom(src => src.HasInMonthOvertimeLimit))
                .ForMember(dest => dest.ConvertedAnnualLeave, opt => opt.MapFrom(src => src.ConvertedAnnualLeave))
                .ForMember(dest => dest.ConvertedAnnualLeaveAsDays, opt => opt.MapFrom(src => src.ConvertedAnnualLeaveAsDays))
                .AssertConfigurationIsValid();

            // The save map writes only settings. CountryId and DistrictId fall back to Guid.Empty
            // when Country or Region is null, and Year and Month are split out of Date while Date
            // itself is ignored. IsOvertimeAboveLimitPaid goes to IsPaidOvertimeCalculated, the
            // reverse of the display map. It also copies the overtime options, paid-time limits,
            // WorkContract and WagePayment. Every computed total, id, lock flag and Previous
            // aggregate is ignored. The closing check is given a sample MonthlySummaryDto and a
            // SummaryStub.
            Mapper.CreateMap<MonthlySummarySaveDto, ISummary>()
                .ForMember(dest => dest.Breaktime, opt => opt.Ignore())
                .ForMember(dest => dest.CalculatedOvertime, opt => opt.Ignore())
                .ForMember(dest => dest.CountryId, opt => opt.MapFrom(src => src.Country?.Id ?? System.Guid.Empty))
                .ForMember(dest => dest.DistrictId, opt => opt.MapFrom(src => src.Region?.Id ?? System.Guid.Empty))
                .ForMember(dest => dest.Date, opt => opt.Ignore())
                .ForMember(dest => dest.Year, opt => opt.MapFrom(src => src.Date.Year))
                .ForMember(dest => dest.Month, opt => opt.MapFrom(src => src.Date.Month))
                .ForMember(dest => dest.Drivetime, opt => opt.Ignore())
                .ForMember(dest => dest.EstimatedWorktime, opt => opt.Ignore())
                .ForMember(dest => dest.Id, opt => opt.Ignore())
                .ForMember(dest => dest.IsNew, opt => opt.Ignore())
                .ForMember(dest => dest.IsPaidOvertimeCalculated, opt => opt.MapFrom(src => src.IsOvertimeAboveLimitPaid))
                .ForMember(dest => dest.Leave, opt => opt.Ignore())
                .ForMember(dest => dest.LeaveAsDays, opt => opt.Ignore())
                .ForMember(dest => dest.Locked, opt => opt.Ignore())
                .ForMember(dest => dest.MaximumOvertime, opt => opt.MapFrom(src => src.MaximumOvertime))
                .ForMember(dest => dest.MissingHourCompensation, opt => opt.MapFrom(src => src.MissingHourCompensation))
                .ForMember(dest => dest.DecreasePaidTime, opt => opt.MapFrom(src => src.DecreasePaidTime))
                .ForMember(dest => dest.Overtime, opt => opt.Ignore())
                .ForMember(dest => dest.OvertimeCutMode, opt => opt.MapFrom(src => src.OvertimeCutMode))
                .ForMember(dest => dest.OvertimeStartsAt, opt => opt.MapFrom(src => src.OvertimeStartsAt))
                .ForMember(dest => dest.ExceptionForMinusWorkingTimeAccount, opt => opt.MapFrom(src => src.ExceptionForMinusWorkingTimeAccount))
                .ForMember(dest => dest.PaidOvertime, opt => opt.MapFrom(src => src.PaidOvertime))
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
                .ForMember(dest => dest.ShortTimeWork, opt => opt.Ignore())
                .ForMember(dest => dest.PaidBankHoliday, opt => opt.Ignore())
                .ForMember(dest => dest.BankHolidayAsDays, opt => opt.Ignore())
                .ForMember(dest => dest.PreviousMonthOvertime, opt => opt.Ignore())
                .ForMember(dest => dest.EstimatedWorkdays, opt => opt.Ignore())
                .ForMember(dest => dest.WorkContract, opt => opt.MapFrom(src => src.WorkContract))
                .ForMember(dest => dest.PaidTime, opt => opt.MapFrom(src => src.PaidTime))
                .ForMember(dest => dest.MaxPaidTime, opt => opt.MapFrom(src => src.MaxPaidTime))
                .ForMember(dest => dest.WagePayment, opt => opt.MapFrom(src => src.WagePayment))
                .ForMember(dest => dest.LowerOvertimeLimit, opt => opt.MapFrom(src => src.LowerOvertimeLimit))
                .ForMember(dest => dest.UnpaidTime, opt => opt.Ignore())
                .ForMember(dest => dest.SpecialLeave, opt => opt.Ignore())
                .ForMember(dest => dest.SpecialLeaveAsDays, opt => opt.Ignore())
                .ForMember(dest => dest.PaidLeave, opt => opt.Ignore())
                .ForMember(dest => dest.EstimatedPaidtime, opt => opt.Ignore())
                .ForMember(dest => dest.LastCalculationTime, opt => opt.Ignore())
                .ForMember(dest => dest.SurchargedOvertime, opt => opt.Ignore())
                .ForMember(dest => dest.SurchargedCompleteOvertime, opt => opt.Ignore())
                .ForMember(dest => dest.WorktimeOffset, opt => opt.Ignore())
                .ForMember(dest => dest.NightSurchargeCoreTime, opt => opt.Ignore())
                .ForMember(dest => dest.NightSurchargeTime, opt => opt.Ignore())
                .ForMember(dest => dest.NightSurchargeTimeComplete, opt => opt.Ignore())
                .ForMember(dest => dest.SaturdayWorkTimeAm, opt => opt.Ignore())
                .ForMember(dest => dest.SaturdayWorkTimePm, opt => opt.Ignore())
                .ForMember(dest => dest.SaturdayWorkTime, opt => opt.Ignore())
                .ForMember(dest => dest.SundayWorkTime, opt => opt.Ignore())
                .ForMember(dest => dest.PublicHolidayWorkTime, opt => opt.Ignore())
                .ForMember(dest => dest.CutTime, opt => opt.Ignore())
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
                .ForMember(dest => dest.WithinCalcPaidOvertime, opt => opt.Ignore())
                .ForMember(dest => dest.EndCalcPaidOvertime, opt => opt.Ignore())
                .ForMember(dest => dest.HasInMonthOvertimeLimit, opt => opt.Ignore())
                .ForMember(dest => dest.OvertimeLimit, opt => opt.Ignore())
                .ForMember(dest => dest.PaidOvertimeLimit, opt => opt.Ignore())
                .ForMember(dest => dest.ConvertedAnnualLeave, opt => opt.Ignore())
                .ForMember(dest => dest.ConvertedAnnualLeaveAsDays, opt => opt.Ignore())
                // Not carried by MonthlySummarySaveDto (or computed by the query): left at the default.
                .ForMember(d => d.IsOvertimeCut, opt => opt.Ignore())
                .AssertConfigurationIsValid(new MonthlySummaryDto { Date = new System.DateTime(2014, 1, 1) }, new SummaryStub());
        }

        /// <summary>
        /// Builds the display DTO for one summary. The list of countries must not be null, since
        /// FirstOrDefault is called on it. Only the passed user and previousOvertime decide User
        /// and PreviousOvertime.
        /// </summary>
        public static MonthlySummaryDto ToMonthlySummaryDto(this ISummary summary, List<ICountry> countries,
                                                       IUser user, double previousOvertime)
        {
            // Maps first, because the assignments below overwrite or add to members that the map
            // either ignored or already filled.
            var summaryDto = Mapper.Map<ISummary, MonthlySummaryDto>(summary);

            // Matches on id; if the list holds duplicate ids, the first match wins.
            ICountry country =
                countries.FirstOrDefault(c => c.Id == summary.CountryId);
            // A summary whose CountryId matches no listed country, for example Guid.Empty after a
            // save without a country, takes the else branch.
            if (country != null)
            {
                summaryDto.Country = country.ToCountryDto();

                // Looks for the region only among the matched country's Districts, so a DistrictId
                // from another country, or Guid.Empty, gives a null Region.
                IDistrict region =
                    country.Districts.FirstOrDefault(r => r.Id == summary.DistrictId);
                summaryDto.Region = region != null ? region.ToRegionDto() : null;
            }
            else
            {
                // Region is not assigned on this path; the map ignored it, so it keeps whatever
                // value the DTO starts with.
                summaryDto.Country = null;
            }

            // The profile comes from the user argument, not from the summary's UserId.
            summaryDto.User = user.ToUserProfileDto();
            // Replaces the value the map copied from PreviousMonthOvertime with the caller's
            // figure, except for trust-based worktime. Example: a Flextime contract with
            // previousOvertime 12.5 gives 12.5, while TrustBasedWorktime gives null whatever is
            // passed.
            summaryDto.PreviousOvertime = summary.WorkContract != WorkContract.TrustBasedWorktime ? previousOvertime : (double?)null;

            return summaryDto;
        }

        /// <summary>
        /// Maps a save request onto an existing summary, then applies three wage-payment rules.
        /// Their order matters, because the first rule can change the value the next two test.
        /// </summary>
        public static ISummary UpdateMonthlySummary(this ISummary summaryToUpdate, MonthlySummarySaveDto summaryDto)
        {
            // Mapping into the given destination means ignored members such as totals, ids and
            // lock flags are not taken from the DTO. The object returned here is the one the rules
            // below edit.
            ISummary summary =
                Mapper.Map(summaryDto, summaryToUpdate);

            // Flextime always ends with no wage payment. This check runs first so that the None
            // branch below also clears PaidTime and LowerOvertimeLimit for flextime contracts.
            if(summary.WorkContract== WorkContract.Flextime)
            {
                summary.WagePayment = WagePayment.None;
            }
            // Without wage payment, neither paid time nor a lower overtime limit applies. Example:
            // Flextime sent with FixedSalary, PaidTime 160 and LowerOvertimeLimit 10 ends as None,
            // null and 0.
            if(summary.WagePayment== WagePayment.None)
            {
                summary.PaidTime = null;
                // Zero rather than null, so LowerOvertimeLimit takes a plain number here, unlike
                // PaidTime.
                summary.LowerOvertimeLimit = 0;
            }
            // A fixed salary drops PaidTime but keeps LowerOvertimeLimit. This branch cannot
            // overlap the previous one, since WagePayment holds a single value.
            if(summary.WagePayment== WagePayment.FixedSalary)
            {
                summary.PaidTime = null;
            }

            // Returns the updated summary; this method does not store it.
            return summary;
        }
    }
}
