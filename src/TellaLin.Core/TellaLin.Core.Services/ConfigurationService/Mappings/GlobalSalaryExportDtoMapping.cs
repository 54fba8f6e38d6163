/*
 * Converts payroll export settings between the IGlobalSalaryExport interface and
 * GlobalSalaryExportDto in both directions. Init registers one map per direction with Mapper and
 * names every copied member explicitly. The two extension methods at the end run those maps, so
 * Init has to run before either of them is called. Wage type numbers, statistic type numbers and
 * their checked flags, and the overtime booking option copy across unchanged both ways. The shift
 * time fields get a null default only in the DTO-to-interface direction. Interface targets are
 * built from a new GlobalSalaryExportStub, and that type also serves as the sample object for
 * validating the reverse map.
 */
using System;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Dao.Settings;

namespace TellaLin.Core.Services.ConfigurationService.Mappings;

/// <summary>
/// Holds no fields of its own: the maps it creates are kept by Mapper, and both extension methods
/// read them from there.
/// </summary>
public static class GlobalSalaryExportDtoMapping
{
    /// <summary>
    /// Builds both maps, listing each member with ForMember even where source and target names
    /// match. Renaming a property on either side therefore means editing the matching line in both
    /// chains.
    /// </summary>
    public static void Init()
    {
        // TryRegister is keyed by this class's full type name. When it returns false, Init leaves
        // before any CreateMap call, so this call sets up neither map.
        if (!Mapper.TryRegister(typeof(GlobalSalaryExportDtoMapping).FullName))
        {
            return;
        }

        // Interface to DTO copies every value as it is, the shift times included, so a time that
        // is null on the source stays null in the DTO. This chain ends with
        // AssertConfigurationIsValid called with no argument, unlike the reverse chain.
        Mapper.CreateMap<IGlobalSalaryExport, GlobalSalaryExportDto>()
            .ForMember(dto => dto.ExportTarget, opt => opt.MapFrom(src => src.ExportTarget))
            .ForMember(dto => dto.ExportType, opt => opt.MapFrom(src => src.ExportType))
            .ForMember(dto => dto.FixedSalaryTypeNo, opt => opt.MapFrom(src => src.FixedSalaryTypeNo))
            .ForMember(dto => dto.TemporaryHourlyWageTypeNo, opt => opt.MapFrom(src => src.TemporaryHourlyWageTypeNo))
            .ForMember(dto => dto.HourlyWageTypeNo, opt => opt.MapFrom(src => src.HourlyWageTypeNo))
            .ForMember(dto => dto.SicknessTypeNo, opt => opt.MapFrom(src => src.SicknessTypeNo))
            .ForMember(dto => dto.LeaveTypeNo, opt => opt.MapFrom(src => src.LeaveTypeNo))
            .ForMember(dto => dto.SicknessNotPaidTypeNo, opt => opt.MapFrom(src => src.SicknessNotPaidTypeNo))
            .ForMember(dto => dto.SpecialLeaveTypeNo, opt => opt.MapFrom(src => src.SpecialLeaveTypeNo))
            .ForMember(dto => dto.PaidOvertimeTypeNo, opt => opt.MapFrom(src => src.PaidOvertimeTypeNo))
            .ForMember(dto => dto.PaidOfficialBankHolidayTypeNo, opt => opt.MapFrom(src => src.PaidOfficialBankHolidayTypeNo))
            .ForMember(dto => dto.OnCallServiceTypeNo, opt => opt.MapFrom(src => src.OnCallServiceTypeNo))
            .ForMember(dto => dto.ShortTimeWorkTypeNo, opt => opt.MapFrom(src => src.ShortTimeWorkTypeNo))
            .ForMember(dto => dto.NightShiftTypeNo, opt => opt.MapFrom(src => src.NightShiftTypeNo))
            .ForMember(dto => dto.NightShiftCoreTypeNo, opt => opt.MapFrom(src => src.NightShiftCoreTypeNo))
            .ForMember(dto => dto.SaturdayWorkAmTypeNo, opt => opt.MapFrom(src => src.SaturdayWorkAmTypeNo))
            .ForMember(dto => dto.SaturdayWorkPmTypeNo, opt => opt.MapFrom(src => src.SaturdayWorkPmTypeNo))
            .ForMember(dto => dto.SundayWorkTypeNo, opt => opt.MapFrom(src => src.SundayWorkTypeNo))
            .ForMember(dto => dto.OfficialBankHolidayTypeNo, opt => opt.MapFrom(src => src.OfficialBankHolidayTypeNo))
            .ForMember(dto => dto.OvertimeTypeNo, opt => opt.MapFrom(src => src.OvertimeTypeNo))
            .ForMember(dto => dto.StatisticLeaveAsDaysTypeNo, opt => opt.MapFrom(src => src.StatisticLeaveAsDaysTypeNo))
            .ForMember(dto => dto.StatisticSickAsDaysTypeNo, opt => opt.MapFrom(src => src.StatisticSickAsDaysTypeNo))
            .ForMember(dto => dto.StatisticRemainingLeaveAsDaysTypeNo,
                opt => opt.MapFrom(src => src.StatisticRemainingLeaveAsDaysTypeNo))
            .ForMember(dto => dto.StatisticWorkAccountTypeNo,
                opt => opt.MapFrom(src => src.StatisticWorkAccountTypeNo))
            .ForMember(dto => dto.StatisticLeaveAsDaysTypeNoChecked,
                opt => opt.MapFrom(src => src.StatisticLeaveAsDaysTypeNoChecked))
            .ForMember(dto => dto.StatisticSickAsDaysTypeNoChecked,
                opt => opt.MapFrom(src => src.StatisticSickAsDaysTypeNoChecked))
            .ForMember(dto => dto.StatisticRemainingLeaveAsDaysTypeNoChecked,
                opt => opt.MapFrom(src => src.StatisticRemainingLeaveAsDaysTypeNoChecked))
            .ForMember(dto => dto.StatisticWorkAccountTypeNoChecked,
                opt => opt.MapFrom(src => src.StatisticWorkAccountTypeNoChecked))
            .ForMember(dto => dto.EveningShiftTypeNo, opt => opt.MapFrom(src => src.EveningShiftTypeNo))
            .ForMember(dto => dto.MorningShiftTypeNo, opt => opt.MapFrom(src => src.MorningShiftTypeNo))
            .ForMember(dto => dto.NightShiftStartTime, opt => opt.MapFrom(src => src.NightShiftStartTime))
            .ForMember(dto => dto.NightShiftEndTime1, opt => opt.MapFrom(src => src.NightShiftEndTime1))
            .ForMember(dto => dto.NightShiftEndTime2, opt => opt.MapFrom(src => src.NightShiftEndTime2))
            .ForMember(dto => dto.SaturdaySplitTime, opt => opt.MapFrom(src => src.SaturdaySplitTime))
            .ForMember(dto => dto.EveningShiftStartTime, opt => opt.MapFrom(src => src.EveningShiftStartTime))
            .ForMember(dto => dto.EveningShiftEndTime, opt => opt.MapFrom(src => src.EveningShiftEndTime))
            .ForMember(dto => dto.MorningShiftStartTime, opt => opt.MapFrom(src => src.MorningShiftStartTime))
            .ForMember(dto => dto.MorningShiftEndTime, opt => opt.MapFrom(src => src.MorningShiftEndTime))
            .ForMember(dto => dto.BookMissingButPaidWorkTimesToPaidOvertime,
                opt => opt.MapFrom(src => src.BookMissingButPaidWorkTimesToPaidOvertime))
            // Not carried by IGlobalSalaryExport (or computed by the query): left at the default.
            .ForMember(d => d.ClientNo, opt => opt.Ignore())
            .ForMember(d => d.AccountendNo, opt => opt.Ignore())
            .AssertConfigurationIsValid();

        // DTO to interface differs in the eight shift time fields, which use ?? TimeSpan.Zero. A
        // null time on the DTO is written as 00:00:00, while a set value such as 22:00 passes
        // through unchanged. For example, a DTO with NightShiftStartTime null is mapped here to
        // 00:00:00, and mapping that object back with ToDatevExportDto gives 00:00:00 rather than
        // null. The validation call at the end of this chain receives a new
        // GlobalSalaryExportStub, the same type that ToDatevExport uses as its destination.
        Mapper.CreateMap<GlobalSalaryExportDto, IGlobalSalaryExport>()
            .ForMember(dto => dto.ExportTarget, opt => opt.MapFrom(src => src.ExportTarget))
            .ForMember(dto => dto.ExportType, opt => opt.MapFrom(src => src.ExportType))
            .ForMember(dto => dto.FixedSalaryTypeNo, opt => opt.MapFrom(src => src.FixedSalaryTypeNo))
            .ForMember(dto => dto.TemporaryHourlyWageTypeNo, opt => opt.MapFrom(src => src.TemporaryHourlyWageTypeNo))
            .ForMember(dto => dto.HourlyWageTypeNo, opt => opt.MapFrom(src => src.HourlyWageTypeNo))
            .ForMember(dto => dto.SicknessTypeNo, opt => opt.MapFrom(src => src.SicknessTypeNo))
            .ForMember(dto => dto.LeaveTypeNo, opt => opt.MapFrom(src => src.LeaveTypeNo))
            .ForMember(dto => dto.SicknessNotPaidTypeNo, opt => opt.MapFrom(src => src.SicknessNotPaidTypeNo))
            .ForMember(dto => dto.SpecialLeaveTypeNo, opt => opt.MapFrom(src => src.SpecialLeaveTypeNo))
            .ForMember(dto => dto.PaidOvertimeTypeNo, opt => opt.MapFrom(src => src.PaidOvertimeTypeNo))
            .ForMember(dto => dto.PaidOfficialBankHolidayTypeNo, opt => opt.MapFrom(src => src.PaidOfficialBankHolidayTypeNo))
            .ForMember(dto => dto.OnCallServiceTypeNo, opt => opt.MapFrom(src => src.OnCallServiceTypeNo))
            .ForMember(dto => dto.ShortTimeWorkTypeNo, opt => opt.MapFrom(src => src.ShortTimeWorkTypeNo))
            .ForMember(dto => dto.NightShiftTypeNo, opt => opt.MapFrom(src => src.NightShiftTypeNo))
            .ForMember(dto => dto.NightShiftCoreTypeNo, opt => opt.MapFrom(src => src.NightShiftCoreTypeNo))
            .ForMember(dto => dto.SaturdayWorkAmTypeNo, opt => opt.MapFrom(src => src.SaturdayWorkAmTypeNo))
            .ForMember(dto => dto.SaturdayWorkPmTypeNo, opt => opt.MapFrom(src => src.SaturdayWorkPmTypeNo))
            .ForMember(dto => dto.SundayWorkTypeNo, opt => opt.MapFrom(src => src.SundayWorkTypeNo))
            .ForMember(dto => dto.OfficialBankHolidayTypeNo, opt => opt.MapFrom(src => src.OfficialBankHolidayTypeNo))
            .ForMember(dto => dto.OvertimeTypeNo, opt => opt.MapFrom(src => src.OvertimeTypeNo))
            .ForMember(dto => dto.StatisticLeaveAsDaysTypeNo, opt => opt.MapFrom(src => src.StatisticLeaveAsDaysTypeNo))
            .ForMember(dto => dto.StatisticSickAsDaysTypeNo, opt => opt.MapFrom(src => src.StatisticSickAsDaysTypeNo))
            .ForMember(dto => dto.StatisticRemainingLeaveAsDaysTypeNo,
                opt => opt.MapFrom(src => src.StatisticRemainingLeaveAsDaysTypeNo))
            .ForMember(dto => dto.StatisticWorkAccountTypeNo,
                opt => opt.MapFrom(src => src.StatisticWorkAccountTypeNo))
            .ForMember(dto => dto.StatisticLeaveAsDaysTypeNoChecked,
                opt => opt.MapFrom(src => src.StatisticLeaveAsDaysTypeNoChecked))
            .ForMember(dto => dto.StatisticSickAsDaysTypeNoChecked,
                opt => opt.MapFrom(src => src.StatisticSickAsDaysTypeNoChecked))
            .ForMember(dto => dto.StatisticRemainingLeaveAsDaysTypeNoChecked,
                opt => opt.MapFrom(src => src.StatisticRemainingLeaveAsDaysTypeNoChecked))
            .ForMember(dto => dto.StatisticWorkAccountTypeNoChecked,
                opt => opt.MapFrom(src => src.StatisticWorkAccountTypeNoChecked))
            .ForMember(dto => dto.EveningShiftTypeNo, opt => opt.MapFrom(src => src.EveningShiftTypeNo))
            .ForMember(dto => dto.MorningShiftTypeNo, opt => opt.MapFrom(src => src.MorningShiftTypeNo))
            .ForMember(dto => dto.NightShiftStartTime, opt => opt.MapFrom(src => src.NightShiftStartTime ?? TimeSpan.Zero))
            .ForMember(dto => dto.NightShiftEndTime1, opt => opt.MapFrom(src => src.NightShiftEndTime1 ?? TimeSpan.Zero))
            .ForMember(dto => dto.NightShiftEndTime2, opt => opt.MapFrom(src => src.NightShiftEndTime2 ?? TimeSpan.Zero))
            .ForMember(dto => dto.SaturdaySplitTime, opt => opt.MapFrom(src => src.SaturdaySplitTime ?? TimeSpan.Zero))
            .ForMember(dto => dto.EveningShiftStartTime, opt => opt.MapFrom(src => src.EveningShiftStartTime ?? TimeSpan.Zero))
            .ForMember(dto => dto.EveningShiftEndTime, opt => opt.MapFrom(src => src.EveningShiftEndTime ?? TimeSpan.Zero))
            .ForMember(dto => dto.MorningShiftStartTime, opt => opt.MapFrom(src => src.MorningShiftStartTime ?? TimeSpan.Zero))
            .ForMember(dto => dto.MorningShiftEndTime, opt => opt.MapFrom(src => src.MorningShiftEndTime ?? TimeSpan.Zero))
            .ForMember(dto => dto.BookMissingButPaidWorkTimesToPaidOvertime,
                opt => opt.MapFrom(src => src.BookMissingButPaidWorkTimesToPaidOvertime))
            .AssertConfigurationIsValid(new GlobalSalaryExportStub());
    }

    /// <summary>
    /// Reading direction: returns a new DTO filled from the settings object by the first map in
    /// Init. ClientNo and AccountendNo are not taken from the source here.
    /// </summary>
    public static GlobalSalaryExportDto ToDatevExportDto(this IGlobalSalaryExport registration)
    {
        // Both generic arguments are given explicitly, so the interface-to-DTO map is the one
        // looked up, whatever concrete class the registration object is.
        return Mapper.Map<IGlobalSalaryExport, GlobalSalaryExportDto>(registration);
    }

    /// <summary>
    /// Writing direction: turns a DTO back into an IGlobalSalaryExport using the second map in
    /// Init.
    /// </summary>
    public static IGlobalSalaryExport ToDatevExport(this GlobalSalaryExportDto registration)
    {
        // An interface type cannot be instantiated, so a new GlobalSalaryExportStub is passed as
        // the destination object for the mapper to fill. Any null shift times on the DTO arrive on
        // the result as TimeSpan.Zero.
        return Mapper.Map<GlobalSalaryExportDto, IGlobalSalaryExport>(registration, new GlobalSalaryExportStub());
    }
}
