/*
 * Registers two-way member maps between the data-layer IUserSalaryExport and UserSalaryExportDto,
 * and offers extension methods that convert in each direction through the shared static Mapper.
 * Init has to run before either conversion, because both conversions look up the maps it creates.
 * A static flag makes repeated Init calls return early. Each member is copied to the member of the
 * same name: the user id, the wage-type numbers, and the night-shift and Saturday split times.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Dao.Settings;

namespace TellaLin.Core.Services.ConfigurationService.Mappings
{
    public static class UserSalaryExportDtoMapping
    {
        /// <summary>
        /// Set to true only at the end of Init, after both maps have been registered.
        /// </summary>
        private  static bool isInitialized;

        public static void Init()
        {
            // Makes Init idempotent, so callers can invoke it on every start-up path without
            // registering the same maps twice.
            if (isInitialized)
            {
                return;
            }

            // Maps from the interface to the DTO. Every destination member is listed explicitly
            // with a same-named source, so a member added to both types also needs a line here and
            // in the reverse map below.
            Mapper.CreateMap<IUserSalaryExport, UserSalaryExportDto>()
                  .ForMember(dto => dto.UserId, opt => opt.MapFrom(src => src.UserId))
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
                  .ForMember(dto => dto.NightShiftStartTime, opt => opt.MapFrom(src => src.NightShiftStartTime))
                  .ForMember(dto => dto.NightShiftEndTime1, opt => opt.MapFrom(src => src.NightShiftEndTime1))
                  .ForMember(dto => dto.NightShiftEndTime2, opt => opt.MapFrom(src => src.NightShiftEndTime2))
                  .ForMember(dto => dto.SaturdaySplitTime, opt => opt.MapFrom(src => src.SaturdaySplitTime))
                  .AssertConfigurationIsValid();

            // This is the reverse map, from DTO to interface. The lambda parameter named dto here
            // is really the IUserSalaryExport destination. A UserSalaryExportStub instance is
            // handed to the assertion because an interface cannot be constructed on its own.
            Mapper.CreateMap<UserSalaryExportDto, IUserSalaryExport>()
                  .ForMember(dto => dto.UserId, opt => opt.MapFrom(src => src.UserId))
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
                  .ForMember(dto => dto.NightShiftStartTime, opt => opt.MapFrom(src => src.NightShiftStartTime))
                  .ForMember(dto => dto.NightShiftEndTime1, opt => opt.MapFrom(src => src.NightShiftEndTime1))
                  .ForMember(dto => dto.NightShiftEndTime2, opt => opt.MapFrom(src => src.NightShiftEndTime2))
                  .ForMember(dto => dto.SaturdaySplitTime, opt => opt.MapFrom(src => src.SaturdaySplitTime))
                  .AssertConfigurationIsValid(new UserSalaryExportStub());

            // Reached only if both CreateMap chains and their assertions return. If either throws,
            // the flag stays false and a later Init call will attempt the whole registration
            // again.
            isInitialized = true;
        }

        /// <summary>
        /// Extension method over the interface. It relies on the interface-to-DTO map that Init
        /// registered and does nothing beyond the single Mapper call.
        /// </summary>
        public static UserSalaryExportDto ToUserSalaryExportDto(this IUserSalaryExport registration)
        {
            return Mapper.Map<IUserSalaryExport, UserSalaryExportDto>(registration);
        }

        /// <summary>
        /// Extension method that turns a DTO back into the interface type. The caller gets whatever
        /// Mapper returns for the stub destination below.
        /// </summary>
        public static IUserSalaryExport ToUserSalaryExport(this UserSalaryExportDto registration)
        {
            // A new UserSalaryExportStub is created on every call as the object to map into.
            // Repeated conversions therefore never write into the same destination instance.
            return Mapper.Map<UserSalaryExportDto, IUserSalaryExport>(registration, new UserSalaryExportStub());
        }
    }
}
