/*
 * Registers a one-time mapping from ILeadingUser to LeadingUserDto and exposes an extension method
 * that converts through it, so Init has to run before ToLeadingUserDto. The map flattens the
 * leading user, the covered user and the group into one DTO. When any of the three is absent, it
 * substitutes default values for that part.
 */
using System;
using PrilaVia.Utils.Mapping;
using TellaLin.Enums.Groups;
using TellaLin.Enums.Users;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Dao.Organizations;
using TellaLin.Dao.Users;

namespace TellaLin.Core.Services.UserGroupService.Mappings;

public static class LeadingUserDtoMapping
{
  public static void Init()
  {
    // When TryRegister returns false for this class's full name, Init stops here, so repeat calls
    // do not build the map again.
    if (!Mapper.TryRegister(typeof(LeadingUserDtoMapping).FullName))
      return;

    // A missing leading user gives Guid.Empty, null strings and UserRights.NotValid, and a missing
    // covered user gives Guid.Empty and null strings, rather than failing.
    Mapper
      .CreateMap<ILeadingUser, LeadingUserDto>()
      .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.LeadingUser?.Id ?? Guid.Empty))
      .ForMember(dto => dto.SaveAsName, opt => opt.MapFrom(src => src.LeadingUser?.SaveAsName))
      .ForMember(dto => dto.LogonName, opt => opt.MapFrom(src => src.LeadingUser?.LogonName))
      .ForMember(dto => dto.UserName, opt => opt.MapFrom(src => src.LeadingUser?.UserName))
      .ForMember(dto => dto.Email, opt => opt.MapFrom(src => src.LeadingUser?.Email))
      .ForMember(dto => dto.Rights, opt => opt.MapFrom(src => src.LeadingUser?.Rights ?? UserRights.NotValid))
      .ForMember(dto => dto.LeaderType, opt => opt.MapFrom(src => src.LeaderType))
      .ForMember(dto => dto.CoveredUserId, opt => opt.MapFrom(src => src.CoveredUser?.Id ?? Guid.Empty))
      .ForMember(dto => dto.CoveredUserName, opt => opt.MapFrom(src => src.CoveredUser?.UserName))
      .ForMember(dto => dto.CoveredLogonName, opt => opt.MapFrom(src => src.CoveredUser?.LogonName))
      .ForMember(dto => dto.CoveredEmail, opt => opt.MapFrom(src => src.CoveredUser?.Email))
      .ForMember(dto => dto.GroupId, opt => opt.MapFrom(src => (Guid?)(src.Group?.Id ?? Guid.Empty)))
      .ForMember(dto => dto.GroupName, opt => opt.MapFrom(src => src.Group?.Name))
      .ForMember(dto => dto.GroupType, opt => opt.MapFrom(src => src.Group?.GroupType ?? GroupType.Undefined))
      .AssertConfigurationIsValid();
  }

  public static LeadingUserDto ToLeadingUserDto(this ILeadingUser leadingUser)
  {
    // A null input returns null without reaching the mapper.
    return leadingUser == null ? null : Mapper.Map<ILeadingUser, LeadingUserDto>(leadingUser);
  }
}
