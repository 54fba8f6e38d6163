/*
 * Registers the two-way maps between IUserGroup and UserGroupDto once and exposes extension
 * methods that use them. Loading turns member records and the leader id into user profiles. Saving
 * turns profiles back into member stubs tied to the group's id and type.
 */
using System;
using System.Linq;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Dao.Groups;

namespace TellaLin.Core.Services.UserGroupService.Mappings
{
    /// <summary>
    /// Members travel as user profiles carrying the user's id and name.
    /// </summary>
    public static class UserGroupDtoMapping
    {
        /// <summary>
        /// Must run before either extension method is used. Calling it again is harmless.
        /// </summary>
        public static void Init()
        {
            // Registration is keyed by this type's full name, so a second call returns here
            // without creating duplicate maps.
            if (!Mapper.TryRegister(typeof(UserGroupDtoMapping).FullName))
                return;

            // A leader id of Guid.Empty maps to a null GroupLeader, and null members stay null
            // rather than becoming an empty list.
            Mapper.CreateMap<IUserGroup, UserGroupDto>()
                .ForMember(dto => dto.GroupMembers, opt => opt.MapFrom(src => src.GroupMembers == null ? null : src.GroupMembers
                    .Select(m => new UserProfileDto { Id = m.UserId, UserName = m.UserName, SaveAsName = m.UserName }).ToList()))
                .ForMember(dto => dto.GroupLeader, opt => opt.MapFrom(src => src.GroupLeaderId == Guid.Empty ? null : new UserProfileDto { Id = src.GroupLeaderId }));

            // A group sent without members is saved without touching its memberships.
            Mapper.CreateMap<UserGroupDto, IUserGroup>()
                .ForMember(dest => dest.GroupLeaderId, opt => opt.MapFrom(src => src.GroupLeader == null ? Guid.Empty : src.GroupLeader.Id))
                .ForMember(dest => dest.GroupMembers, opt => opt.MapFrom(src => src.GroupMembers == null ? null : src.GroupMembers
                    .Select(m => (IUserGroupMember)new UserGroupMember { UserGroupId = src.Id, GroupType = src.GroupType, UserId = m.Id, UserName = m.UserName }).ToList()));
        }

        public static UserGroupDto ToUserGroupDto(this IUserGroup userGroup)
        {
            return Mapper.Map<IUserGroup, UserGroupDto>(userGroup);
        }

        public static IUserGroup ToUserGroup(this UserGroupDto userGroup)
        {
            // Maps into a fresh UserGroup. Members take UserGroupId from the DTO's Id, so members
            // of a new group with an empty id carry Guid.Empty as their group.
            return Mapper.Map<UserGroupDto, IUserGroup>(userGroup, new UserGroup());
        }
    }
}
