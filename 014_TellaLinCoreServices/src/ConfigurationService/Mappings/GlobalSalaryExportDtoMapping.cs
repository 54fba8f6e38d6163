/*
 * Registers a two-way member mapping between the settings interface IGlobalSalaryExport and
 * GlobalSalaryExportDto, then offers extension methods that convert in either direction through
 * the shared static Mapper. Init must run before either conversion, since both methods only call
 * Mapper.Map and rely on the maps Init registers. A static flag lets the registrations run once
 * per process, and later calls return at once. Both maps name the same twenty-two members in the
 * same order, each copied to the member of the same name, so keep the two lists in step when a
 * member is added.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Dao.Settings;

namespace TellaLin.Core.Services.ConfigurationService.Mappings
{
    public static class GlobalSalaryExportDtoMapping
    {
        /// <summary>
        /// Set only as the last step of Init, after both maps have been created and checked, so if
        /// a registration or a validity check throws, the flag stays false and the next call to
        /// Init starts again from the top.
        /// </summary>
        private static bool isInitialized;

        public static void Init()
        {
            // Turns repeated calls into no-ops, so the maps are not registered with Mapper a
            // second time.
            if (isInitialized)
            {
                return;
            }

            // Read direction: each ForMember copies the source member of the same name, so a
            // stored SicknessTypeNo goes unchanged into the DTO's SicknessTypeNo. The chain ends
            // in AssertConfigurationIsValid, so the map is checked while Init runs rather than at
            // the first conversion.
            Mapper.CreateMap<IGlobalSalaryExport, GlobalSalaryExportDto>()
                .ForMember(dto => dto.ExportTarget, opt => opt.MapFrom(src => src.ExportTarget))
                .ForMember(dto => dto.ExportType, opt => opt.MapFrom(src => src.ExportType))
                .ForMember(dto => dto.AccountendNo, opt => opt.MapFrom(src => src.AccountendNo))
                .ForMember(dto => dto.ClientNo, opt => opt.MapFrom(src => src.ClientNo))
                .ForMember(dto => dto.FixedSalaryTypeNo, opt => opt.MapFrom(src => src.FixedSalaryTypeNo))
                .ForMember(dto => dto.TemporaryHourlyWageTypeNo, opt => opt.MapFrom(src => src.TemporaryHourlyWageTypeNo))
                .ForMember(dto => dto.HourlyWageTypeNo, opt => opt.MapFrom(src => src.HourlyWageTypeNo))
                .ForMember(dto => dto.SicknessTypeNo, opt => opt.MapFrom(src => src.SicknessTypeNo))
                .ForMember(dto => dto.LeaveTypeNo, opt => opt.MapFrom(src => src.LeaveTypeNo))
                .ForMember(dto => dto.FixedSalaryLeaveTypeNo, opt => opt.MapFrom(src => src.FixedSalaryLeaveTypeNo))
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
                .AssertConfigurationIsValid();

            // Write direction, the mirror of the map above with the DTO as the source. The
            // destination is an interface, which C# cannot construct, so the validity check is
            // given a GlobalSalaryExportStub instance to work against.
            Mapper.CreateMap<GlobalSalaryExportDto, IGlobalSalaryExport>()
                .ForMember(dto => dto.ExportTarget, opt => opt.MapFrom(src => src.ExportTarget))
                .ForMember(dto => dto.ExportType, opt => opt.MapFrom(src => src.ExportType))
                .ForMember(dto => dto.AccountendNo, opt => opt.MapFrom(src => src.AccountendNo))
                .ForMember(dto => dto.ClientNo, opt => opt.MapFrom(src => src.ClientNo))
                .ForMember(dto => dto.FixedSalaryTypeNo, opt => opt.MapFrom(src => src.FixedSalaryTypeNo))
                .ForMember(dto => dto.TemporaryHourlyWageTypeNo, opt => opt.MapFrom(src => src.TemporaryHourlyWageTypeNo))
                .ForMember(dto => dto.HourlyWageTypeNo, opt => opt.MapFrom(src => src.HourlyWageTypeNo))
                .ForMember(dto => dto.SicknessTypeNo, opt => opt.MapFrom(src => src.SicknessTypeNo))
                .ForMember(dto => dto.LeaveTypeNo, opt => opt.MapFrom(src => src.LeaveTypeNo))
                .ForMember(dto => dto.FixedSalaryLeaveTypeNo, opt => opt.MapFrom(src => src.FixedSalaryLeaveTypeNo))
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
                .AssertConfigurationIsValid(new GlobalSalaryExportStub());

            isInitialized = true;
        }

        /// <summary>
        /// Converts stored export settings into a DTO through the read map registered in Init.
        /// </summary>
        public static GlobalSalaryExportDto ToDatevExportDto(this IGlobalSalaryExport registration)
        {
            return Mapper.Map<IGlobalSalaryExport, GlobalSalaryExportDto>(registration);
        }

        /// <summary>
        /// Converts a DTO back into the settings interface through the write map registered in
        /// Init.
        /// </summary>
        public static IGlobalSalaryExport ToDatevExport(this GlobalSalaryExportDto registration)
        {
            // Each call passes a newly built GlobalSalaryExportStub as the destination for Mapper
            // to fill from the DTO, since the interface type alone cannot be instantiated.
            return Mapper.Map<GlobalSalaryExportDto, IGlobalSalaryExport>(registration, new GlobalSalaryExportStub());
        }
    }
}
