/*
 * Converts attendance settings between the IAttendanceSettings interface and AttendanceSettingsDto
 * in both directions. Init sets up one map per direction and binds FinishWorkByManuallyBooking and
 * ShowStaffOnlyInCoverage explicitly. The two extension methods then run those maps, so Init has
 * to be called before either conversion.
 */
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Dao.Settings;
using PrilaVia.Utils.Mapping;

namespace TellaLin.Core.Services.ConfigurationService.Mappings
{
	public static class AttendanceSettingsDtoMapping
	{
		public static void Init()
		{
			// The maps are only created when TryRegister returns true for this class's full name,
			// which keeps them keyed to a single registration name.
			if (Mapper.TryRegister(typeof(AttendanceSettingsDtoMapping).FullName))
			{
				Mapper.CreateMap<IAttendanceSettings, AttendanceSettingsDto>().ForMember((AttendanceSettingsDto dto) => dto.FinishWorkByManuallyBooking, (MemberInjection<IAttendanceSettings, AttendanceSettingsDto>.MappingFactory<bool> opt) => opt.MapFrom((IAttendanceSettings src) => src.FinishWorkByManuallyBooking)).ForMember((AttendanceSettingsDto dto) => dto.ShowStaffOnlyInCoverage, (MemberInjection<IAttendanceSettings, AttendanceSettingsDto>.MappingFactory<bool> opt) => opt.MapFrom((IAttendanceSettings src) => src.ShowStaffOnlyInCoverage)).AssertConfigurationIsValid(new AttendanceSettingsDto());
				// An interface cannot be instantiated, so the reverse map is validated against an
				// AttendanceSettingsStub instance.
				Mapper.CreateMap<AttendanceSettingsDto, IAttendanceSettings>().ForMember((IAttendanceSettings dto) => dto.FinishWorkByManuallyBooking, (MemberInjection<AttendanceSettingsDto, IAttendanceSettings>.MappingFactory<bool> opt) => opt.MapFrom((AttendanceSettingsDto src) => src.FinishWorkByManuallyBooking)).ForMember((IAttendanceSettings dto) => dto.ShowStaffOnlyInCoverage, (MemberInjection<AttendanceSettingsDto, IAttendanceSettings>.MappingFactory<bool> opt) => opt.MapFrom((AttendanceSettingsDto src) => src.ShowStaffOnlyInCoverage)).AssertConfigurationIsValid(new AttendanceSettingsStub());
			}
		}

		public static AttendanceSettingsDto ToAttendanceSettingsDto(this IAttendanceSettings attendanceSettings)
		{
			return Mapper.Map<IAttendanceSettings, AttendanceSettingsDto>(attendanceSettings);
		}

		public static IAttendanceSettings ToAttendanceSettings(this AttendanceSettingsDto attendanceSettings)
		{
			// The DTO values are written into a new AttendanceSettingsStub, which is returned as
			// the IAttendanceSettings.
			return Mapper.Map<AttendanceSettingsDto, IAttendanceSettings>(attendanceSettings, new AttendanceSettingsStub());
		}
	}
}
