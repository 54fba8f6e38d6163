/*
 * Registers two-way property maps between the ICalculationInternals settings interface and
 * CalculationInternalsDto, then exposes extension methods that run those maps. Init must run
 * before either extension method, because both call the shared Mapper and rely on the maps it has
 * created. Each direction copies the same seventeen properties one-to-one by name, so adding a
 * setting means adding a ForMember in both chains to keep them symmetric.
 */
using System.Diagnostics.CodeAnalysis;

using PrilaVia.Utils.Mapping;

using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Dao.Settings;

namespace TellaLin.Core.Services.ConfigurationService.Mappings
{
    /// <summary>
    /// The attribute tells code coverage tools to leave this class out of coverage results, so
    /// these mapping lines do not count towards coverage figures.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class CalculationInternalsDtoMapping
    {
        /// <summary>
        /// Builds both maps in one pass; the forward and reverse chains are independent, so a
        /// failing assertion in the reverse chain happens after the forward map has already been
        /// created.
        /// </summary>
        public static void Init()
        {
            // Registration is keyed by this class's full type name; when TryRegister returns
            // false, Init stops here and neither map is created again by this call.
            if (!Mapper.TryRegister(typeof(CalculationInternalsDtoMapping).FullName!))
            {
                return;
            }

            // Forward map, from settings to DTO; every ForMember reads the same-named property
            // from the source. The closing AssertConfigurationIsValid receives a new
            // CalculationInternalsDto, a concrete instance of the destination type, to check the
            // map against.
            Mapper
                .CreateMap<ICalculationInternals, CalculationInternalsDto>()
                .ForMember(
                    dto => dto.LeavePayoutCalculation,
                    opt => opt.MapFrom(src => src.LeavePayoutCalculation))
                .ForMember(
                    dto => dto.SickPayoutCalculation,
                    opt => opt.MapFrom(src => src.SickPayoutCalculation))
                .ForMember(
                    dto => dto.BankHolidayPayoutCalculation,
                    opt => opt.MapFrom(src => src.BankHolidayPayoutCalculation))
                .ForMember(
                    dto => dto.ProhibitPaymentBelowRegularTime,
                    opt => opt.MapFrom(src => src.ProhibitPaymentBelowRegularTime))
                .ForMember(
                    dto => dto.IsDataPreview,
                    opt => opt.MapFrom(src => src.IsDataPreview))
                .ForMember(
                    dto => dto.OverbookingIsAllowedSince,
                    opt => opt.MapFrom(src => src.OverbookingIsAllowedSince))
                .ForMember(
                    dto => dto.DailyOvertimeSurcharge,
                    opt => opt.MapFrom(src => src.DailyOvertimeSurcharge))
                .ForMember(
                    dto => dto.DailyOvertimeSurchargeStart,
                    opt => opt.MapFrom(src => src.DailyOvertimeSurchargeStart))
                .ForMember(
                    dto => dto.MonthlyOvertimeSurcharge,
                    opt => opt.MapFrom(src => src.MonthlyOvertimeSurcharge))
                .ForMember(
                    dto => dto.MonthlyOvertimeSurchargeStart,
                    opt => opt.MapFrom(src => src.MonthlyOvertimeSurchargeStart))
                .ForMember(
                    dto => dto.OvernightEntries,
                    opt => opt.MapFrom(src => src.OvernightEntries))
                .ForMember(
                    dto => dto.SurchargePayment,
                    opt => opt.MapFrom(src => src.SurchargePayment))
                .ForMember(
                    dto => dto.IsDayPartRounded,
                    opt => opt.MapFrom(src => src.IsDayPartRounded))
                .ForMember(
                    dto => dto.UserCanOnlyBookInBetweenJoiningAndLeaving,
                    opt => opt.MapFrom(src => src.UserCanOnlyBookInBetweenJoiningAndLeaving))
                .ForMember(
                    dto => dto.UserCanNotBookOnPlannedAbsence,
                    opt => opt.MapFrom(src => src.UserCanNotBookOnPlannedAbsence))
                .ForMember(
                    dto => dto.UserCanOnlyBookOnRegularWorkdays,
                    opt => opt.MapFrom(src => src.UserCanOnlyBookOnRegularWorkdays))
                .ForMember(
                    dto => dto.PeriodForSeparatingDays,
                    opt => opt.MapFrom(src => src.PeriodForSeparatingDays))
                .AssertConfigurationIsValid(new CalculationInternalsDto());

            // Reverse map, from DTO to settings; here the lambda parameter named dto is the
            // ICalculationInternals destination, not a DTO. Because an interface cannot be
            // instantiated, the validity check is given a new CalculationInternalsStub as the
            // concrete destination.
            Mapper
                .CreateMap<CalculationInternalsDto, ICalculationInternals>()
                .ForMember(
                    dto => dto.LeavePayoutCalculation,
                    opt => opt.MapFrom(src => src.LeavePayoutCalculation))
                .ForMember(
                    dto => dto.SickPayoutCalculation,
                    opt => opt.MapFrom(src => src.SickPayoutCalculation))
                .ForMember(
                    dto => dto.BankHolidayPayoutCalculation,
                    opt => opt.MapFrom(src => src.BankHolidayPayoutCalculation))
                .ForMember(
                    dto => dto.ProhibitPaymentBelowRegularTime,
                    opt => opt.MapFrom(src => src.ProhibitPaymentBelowRegularTime))
                .ForMember(
                    dto => dto.IsDataPreview,
                    opt => opt.MapFrom(src => src.IsDataPreview))
                .ForMember(
                    dto => dto.OverbookingIsAllowedSince,
                    opt => opt.MapFrom(src => src.OverbookingIsAllowedSince))
                .ForMember(
                    dto => dto.DailyOvertimeSurcharge,
                    opt => opt.MapFrom(src => src.DailyOvertimeSurcharge))
                .ForMember(
                    dto => dto.DailyOvertimeSurchargeStart,
                    opt => opt.MapFrom(src => src.DailyOvertimeSurchargeStart))
                .ForMember(
                    dto => dto.MonthlyOvertimeSurcharge,
                    opt => opt.MapFrom(src => src.MonthlyOvertimeSurcharge))
                .ForMember(
                    dto => dto.MonthlyOvertimeSurchargeStart,
                    opt => opt.MapFrom(src => src.MonthlyOvertimeSurchargeStart))
                .ForMember(
                    dto => dto.OvernightEntries,
                    opt => opt.MapFrom(src => src.OvernightEntries))
                .ForMember(
                    dto => dto.SurchargePayment,
                    opt => opt.MapFrom(src => src.SurchargePayment))
                .ForMember(
                    dto => dto.IsDayPartRounded,
                    opt => opt.MapFrom(src => src.IsDayPartRounded))
                .ForMember(
                    dto => dto.UserCanOnlyBookInBetweenJoiningAndLeaving,
                    opt => opt.MapFrom(src => src.UserCanOnlyBookInBetweenJoiningAndLeaving))
                .ForMember(
                    dto => dto.UserCanNotBookOnPlannedAbsence,
                    opt => opt.MapFrom(src => src.UserCanNotBookOnPlannedAbsence))
                .ForMember(
                    dto => dto.UserCanOnlyBookOnRegularWorkdays,
                    opt => opt.MapFrom(src => src.UserCanOnlyBookOnRegularWorkdays))
                .ForMember(
                    dto => dto.PeriodForSeparatingDays,
                    opt => opt.MapFrom(src => src.PeriodForSeparatingDays))
                .AssertConfigurationIsValid(new CalculationInternalsStub());
        }

        /// <summary>
        /// Converts settings to a DTO through the forward map registered in Init; the DTO mapping
        /// takes only the source, unlike the reverse call below, which is passed its destination
        /// object.
        /// </summary>
        public static CalculationInternalsDto ToCalculationInternalsDto(this ICalculationInternals internals) =>
            Mapper.Map<ICalculationInternals, CalculationInternalsDto>(internals);
        
        /// <summary>
        /// Maps the DTO onto a new CalculationInternalsStub and returns it typed as
        /// ICalculationInternals, so callers always receive a fresh stub and never an existing
        /// settings object. The stub has to be supplied here because the destination type is an
        /// interface.
        /// </summary>
        public static ICalculationInternals ToCalculationInternals(
            this CalculationInternalsDto internals) =>
            Mapper.Map<CalculationInternalsDto, ICalculationInternals>(internals, new CalculationInternalsStub());
    }
}
