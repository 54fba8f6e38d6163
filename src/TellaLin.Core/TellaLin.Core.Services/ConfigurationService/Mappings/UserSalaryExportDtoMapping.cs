/*
 * Converts salary-export settings between the IUserSalaryExport interface and UserSalaryExportDto,
 * in both directions. Init registers two mapper configurations: the UserId and every *TypeNo
 * property are copied by name, and the eight time properties are set to Ignore. The two extension
 * methods call Mapper.Map with those configurations and then copy the eight time values by hand,
 * so a converted object is complete only when it goes through these methods. Init has to run
 * before either method, because the maps they use exist only after Init has created them.
 */
using System.Linq.Expressions;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Dao.Settings;

namespace TellaLin.Core.Services.ConfigurationService.Mappings
{
    /// <summary>
    /// Keeps both mapping directions and their hand-copied time fields in one place, so each
    /// direction can be checked against the other.
    /// </summary>
    public static class UserSalaryExportDtoMapping
    {
        /// <summary>
        /// Builds both maps, interface to DTO first and then DTO to interface. The results are
        /// stored in the shared Mapper, not returned.
        /// </summary>
        public static void Init()
        {
            // The registration key is this class's full name. When TryRegister returns false, Init
            // stops before any CreateMap call and leaves the maps from an earlier call as they
            // are.
            if (!Mapper.TryRegister(typeof(UserSalaryExportDtoMapping).FullName))
            {
                return;
            }

            // Every destination member is either mapped from the source member of the same name or
            // marked Ignore. A property added to the DTO needs an entry here, and an ignored
            // property also needs a line in ToUserSalaryExportDto. The chain ends in
            // AssertConfigurationIsValid, so the map is checked during Init rather than on first
            // use.
            Mapper.CreateMap<IUserSalaryExport, UserSalaryExportDto>()
                .ForMember(dto => dto.UserId,
                    opt => opt.MapFrom(src => src.UserId))
                .ForMember(dto => dto.FixedSalaryTypeNo,
                    opt => opt.MapFrom(src => src.FixedSalaryTypeNo))
                .ForMember(dto => dto.TemporaryHourlyWageTypeNo,
                    opt => opt.MapFrom(src => src.TemporaryHourlyWageTypeNo))
                .ForMember(dto => dto.HourlyWageTypeNo,
                    opt => opt.MapFrom(src => src.HourlyWageTypeNo))
                .ForMember(dto => dto.SicknessTypeNo,
                    opt => opt.MapFrom(src => src.SicknessTypeNo))
                .ForMember(dto => dto.LeaveTypeNo,
                    opt => opt.MapFrom(src => src.LeaveTypeNo))
                .ForMember(dto => dto.SicknessNotPaidTypeNo,
                    opt => opt.MapFrom(src => src.SicknessNotPaidTypeNo))
                .ForMember(dto => dto.SpecialLeaveTypeNo,
                    opt => opt.MapFrom(src => src.SpecialLeaveTypeNo))
                .ForMember(dto => dto.PaidOvertimeTypeNo,
                    opt => opt.MapFrom(src => src.PaidOvertimeTypeNo))
                .ForMember(dto => dto.PaidOfficialBankHolidayTypeNo,
                    opt => opt.MapFrom(src => src.PaidOfficialBankHolidayTypeNo))
                .ForMember(dto => dto.OnCallServiceTypeNo,
                    opt => opt.MapFrom(src => src.OnCallServiceTypeNo))
                .ForMember(dto => dto.ShortTimeWorkTypeNo,
                    opt => opt.MapFrom(src => src.ShortTimeWorkTypeNo))
                .ForMember(dto => dto.NightShiftTypeNo,
                    opt => opt.MapFrom(src => src.NightShiftTypeNo))
                .ForMember(dto => dto.NightShiftCoreTypeNo,
                    opt => opt.MapFrom(src => src.NightShiftCoreTypeNo))
                .ForMember(dto => dto.SaturdayWorkAmTypeNo,
                    opt => opt.MapFrom(src => src.SaturdayWorkAmTypeNo))
                .ForMember(dto => dto.SaturdayWorkPmTypeNo,
                    opt => opt.MapFrom(src => src.SaturdayWorkPmTypeNo))
                .ForMember(dto => dto.SundayWorkTypeNo,
                    opt => opt.MapFrom(src => src.SundayWorkTypeNo))
                .ForMember(dto => dto.OfficialBankHolidayTypeNo,
                    opt => opt.MapFrom(src => src.OfficialBankHolidayTypeNo))
                .ForMember(dto => dto.OvertimeTypeNo,
                    opt => opt.MapFrom(src => src.OvertimeTypeNo))
                .ForMember(dto => dto.NightShiftStartTime,
                    opt => opt.Ignore())
                .ForMember(dto => dto.NightShiftEndTime1,
                    opt => opt.Ignore())
                .ForMember(dto => dto.NightShiftEndTime2,
                    opt => opt.Ignore())
                .ForMember(dto => dto.SaturdaySplitTime,
                    opt => opt.Ignore())
                .ForMember(dto => dto.EveningShiftStartTime,
                    opt => opt.Ignore())
                .ForMember(dto => dto.EveningShiftEndTime,
                    opt => opt.Ignore())
                .ForMember(dto => dto.EveningShiftTypeNo,
                    opt => opt.MapFrom(src => src.EveningShiftTypeNo))
                .ForMember(dto => dto.MorningShiftStartTime,
                    opt => opt.Ignore())
                .ForMember(dto => dto.MorningShiftEndTime,
                    opt => opt.Ignore())
                .ForMember(dto => dto.MorningShiftTypeNo,
                    opt => opt.MapFrom(src => src.MorningShiftTypeNo))
                .AssertConfigurationIsValid();

            // Mirror of the map above, with the interface as destination; the lambda parameter
            // named dto is an IUserSalaryExport here. The destination is an interface, so
            // validation gets a UserSalaryExportStub instance to check against, cast to
            // IUserSalaryExport.
            Mapper.CreateMap<UserSalaryExportDto, IUserSalaryExport>()
                .ForMember(dto => dto.UserId,
                    opt => opt.MapFrom(src => src.UserId))
                .ForMember(dto => dto.FixedSalaryTypeNo,
                    opt => opt.MapFrom(src => src.FixedSalaryTypeNo))
                .ForMember(dto => dto.TemporaryHourlyWageTypeNo,
                    opt => opt.MapFrom(src => src.TemporaryHourlyWageTypeNo))
                .ForMember(dto => dto.HourlyWageTypeNo,
                    opt => opt.MapFrom(src => src.HourlyWageTypeNo))
                .ForMember(dto => dto.SicknessTypeNo,
                    opt => opt.MapFrom(src => src.SicknessTypeNo))
                .ForMember(dto => dto.LeaveTypeNo,
                    opt => opt.MapFrom(src => src.LeaveTypeNo))
                .ForMember(dto => dto.SicknessNotPaidTypeNo,
                    opt => opt.MapFrom(src => src.SicknessNotPaidTypeNo))
                .ForMember(dto => dto.SpecialLeaveTypeNo,
                    opt => opt.MapFrom(src => src.SpecialLeaveTypeNo))
                .ForMember(dto => dto.PaidOvertimeTypeNo,
                    opt => opt.MapFrom(src => src.PaidOvertimeTypeNo))
                .ForMember(dto => dto.PaidOfficialBankHolidayTypeNo,
                    opt => opt.MapFrom(src => src.PaidOfficialBankHolidayTypeNo))
                .ForMember(dto => dto.OnCallServiceTypeNo,
                    opt => opt.MapFrom(src => src.OnCallServiceTypeNo))
                .ForMember(dto => dto.ShortTimeWorkTypeNo,
                    opt => opt.MapFrom(src => src.ShortTimeWorkTypeNo))
                .ForMember(dto => dto.NightShiftTypeNo,
                    opt => opt.MapFrom(src => src.NightShiftTypeNo))
                .ForMember(dto => dto.NightShiftCoreTypeNo,
                    opt => opt.MapFrom(src => src.NightShiftCoreTypeNo))
                .ForMember(dto => dto.SaturdayWorkAmTypeNo,
                    opt => opt.MapFrom(src => src.SaturdayWorkAmTypeNo))
                .ForMember(dto => dto.SaturdayWorkPmTypeNo,
                    opt => opt.MapFrom(src => src.SaturdayWorkPmTypeNo))
                .ForMember(dto => dto.SundayWorkTypeNo,
                    opt => opt.MapFrom(src => src.SundayWorkTypeNo))
                .ForMember(dto => dto.OfficialBankHolidayTypeNo,
                    opt => opt.MapFrom(src => src.OfficialBankHolidayTypeNo))
                .ForMember(dto => dto.OvertimeTypeNo,
                    opt => opt.MapFrom(src => src.OvertimeTypeNo))
                .ForMember(dto => dto.NightShiftStartTime,
                    opt => opt.Ignore())
                .ForMember(dto => dto.NightShiftEndTime1,
                    opt => opt.Ignore())
                .ForMember(dto => dto.NightShiftEndTime2,
                    opt => opt.Ignore())
                .ForMember(dto => dto.SaturdaySplitTime,
                    opt => opt.Ignore())
                .ForMember(dto => dto.EveningShiftStartTime,
                    opt => opt.Ignore())
                .ForMember(dto => dto.EveningShiftEndTime,
                    opt => opt.Ignore())
                .ForMember(dto => dto.EveningShiftTypeNo,
                    opt => opt.MapFrom(src => src.EveningShiftTypeNo))
                .ForMember(dto => dto.MorningShiftStartTime,
                    opt => opt.Ignore())
                .ForMember(dto => dto.MorningShiftEndTime,
                    opt => opt.Ignore())
                .ForMember(dto => dto.MorningShiftTypeNo,
                    opt => opt.MapFrom(src => src.MorningShiftTypeNo))
                .AssertConfigurationIsValid((IUserSalaryExport)new UserSalaryExportStub());
        }

        /// <summary>
        /// Mapper.Map fills the UserId and *TypeNo values. The eight lines after it copy the time
        /// values that the map ignores. The result carries all mapped fields only if Init has run
        /// and both steps complete.
        /// </summary>
        public static UserSalaryExportDto ToUserSalaryExportDto(this IUserSalaryExport registration)
        {
            // Uses the interface-to-DTO map from Init. Without the assignments that follow, the
            // eight time properties would keep whatever the DTO holds after mapping.
            var result = Mapper.Map<IUserSalaryExport, UserSalaryExportDto>(registration);
            // The night-shift start, its two end times and the Saturday split time are copied
            // straight across, without conversion. A null registration fails here at the latest,
            // since the property read needs an instance.
            result.NightShiftStartTime = registration.NightShiftStartTime;
            result.NightShiftEndTime1 = registration.NightShiftEndTime1;
            result.NightShiftEndTime2 = registration.NightShiftEndTime2;
            result.SaturdaySplitTime = registration.SaturdaySplitTime;
            // Evening-shift bounds are copied here. EveningShiftTypeNo has already been set by the
            // map, because only the times are ignored.
            result.EveningShiftStartTime = registration.EveningShiftStartTime;
            result.EveningShiftEndTime = registration.EveningShiftEndTime;

            // Morning-shift bounds are copied the same way. MorningShiftTypeNo comes from the map.
            result.MorningShiftStartTime = registration.MorningShiftStartTime;
            result.MorningShiftEndTime = registration.MorningShiftEndTime;
            return result;
        }

        /// <summary>
        /// Reverse of ToUserSalaryExportDto. Each call builds a new UserSalaryExportStub, fills it
        /// through the DTO-to-interface map, then copies the eight time values.
        /// </summary>
        public static IUserSalaryExport ToUserSalaryExport(this UserSalaryExportDto registration)
        {
            // The destination object is given explicitly, a fresh UserSalaryExportStub, because
            // the target type is an interface. The time assignments below are made on the object
            // Map returns.
            var result = Mapper.Map<UserSalaryExportDto, IUserSalaryExport>(registration, new UserSalaryExportStub());
            // These eight assignments match the eight Ignore entries in the second map. If one is
            // removed, that time value is not carried across.
            result.NightShiftStartTime = registration.NightShiftStartTime;
            result.NightShiftEndTime1 = registration.NightShiftEndTime1;
            result.NightShiftEndTime2 = registration.NightShiftEndTime2;
            result.SaturdaySplitTime = registration.SaturdaySplitTime;
            // Evening and morning bounds are copied last. The order does not matter, since each
            // assignment sets a separate property.
            result.EveningShiftStartTime = registration.EveningShiftStartTime;
            result.EveningShiftEndTime = registration.EveningShiftEndTime;
            result.MorningShiftStartTime = registration.MorningShiftStartTime;
            result.MorningShiftEndTime = registration.MorningShiftEndTime;
            return result;
        }
    }
}
