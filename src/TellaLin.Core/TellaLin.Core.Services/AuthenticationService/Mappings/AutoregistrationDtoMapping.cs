/*
 * Registers two-way maps between the IAutoregistration settings object and AutoregistrationDto,
 * and offers extension methods that convert in each direction. Init must run before either
 * conversion, because both go through the shared Mapper. Only the default user rights, the
 * autoregistration flag and the automatic licensing flag are carried over; the DTO's logon method,
 * proxy settings and local AD flag are ignored.
 */
using PrilaVia.Utils.Mapping;
using JetBrains.Annotations;

using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Dao.Settings;

namespace TellaLin.Core.Services.AuthenticationService.Mappings
{
	/// <summary>
	/// <see cref="AutoregistrationDtoMapping" />
	/// </summary>
	[PublicAPI]
	public static class AutoregistrationDtoMapping
	{
		/// <summary>
		/// Initializes mappings for entity <see cref="AutoregistrationDto" />.
		/// </summary>
		public static void Init()
		{
			// Init returns without creating any maps when TryRegister rejects this class's full
			// name as its key, so calling Init a second time adds nothing.
			if (!Mapper.TryRegister(typeof(AutoregistrationDtoMapping).FullName))
				return;

			//Mapping von Dao zu DTO
			Mapper.CreateMap<IAutoregistration, AutoregistrationDto>()
				.ForMember(dto => dto.DefaultUserRights, opt => opt.MapFrom(src => src.DefaultUserRights))
				.ForMember(dto => dto.IsAutoregistrationAllowed, opt => opt.MapFrom(src => src.IsAutoregistrationAllowed))
				.ForMember(dto => dto.IsAutomaticLicensing, opt => opt.MapFrom(src => src.IsAutomaticLicensing))
				.ForMember(dto => dto.ServerLogonMethod, opt => opt.Ignore())
				.ForMember(dto => dto.ProxySettings, opt => opt.Ignore())
				.ForMember(dto => dto.TryToAuthenticationWithLocalAD, opt => opt.Ignore())
				.AssertConfigurationIsValid();
			//Mapping von DTO zu Dao
			Mapper.CreateMap<AutoregistrationDto, IAutoregistration>()
				.ForMember(dto => dto.DefaultUserRights, opt => opt.MapFrom(src => src.DefaultUserRights))
				.ForMember(dto => dto.IsAutoregistrationAllowed, opt => opt.MapFrom(src => src.IsAutoregistrationAllowed))
				.ForMember(dto => dto.IsAutomaticLicensing, opt => opt.MapFrom(src => src.IsAutomaticLicensing))
				.AssertConfigurationIsValid(new AutoregistrationStub());
		}

		/// <summary>
		/// Mapping einer IAutoregistration-Instanz in einen AutoregistrationDto
		/// </summary>
		public static AutoregistrationDto ToAutoregistrationDto(this IAutoregistration registration)
		{
			// This relies on the map from Init; the three ignored DTO members keep their default
			// values.
			return Mapper.Map<IAutoregistration, AutoregistrationDto>(registration);
		}

		/// <summary>
		/// Mapping eines AutoregistrationDto in einen IAutoregistration
		/// </summary>
		public static IAutoregistration ToAutoregistration(this AutoregistrationDto registration)
		{
			// A fresh AutoregistrationStub is the mapping target, so the result holds just the
			// three mapped values from the DTO.
			return Mapper.Map<AutoregistrationDto, IAutoregistration>(registration, new AutoregistrationStub());
		}
	}
}
