/*
 * Registers three object-to-object maps with the PrilaVia Mapper and exposes extension methods
 * that copy user groups and group members through those maps. Init builds the maps, and the
 * extension methods then call Mapper.Map with a source and a destination. Each map lists every
 * destination member and either copies it, ignores it or sets a fixed value, so these lists decide
 * which data crosses between objects. The conversion methods write into a freshly created concrete
 * object, while Update writes into the group it is given.
 */
using System;
using System.Collections.Generic;
using PrilaVia.Data;
using PrilaVia.Utils.Mapping;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Dao.Organizations;
using TellaLin.Enums.Groups;

namespace TellaLin.Dao.Groups.Mappings
{
    public static class UserGroupMapping
    {
        /// <summary>
        /// Registration is keyed by this class's full name, so repeated calls to Init create no
        /// maps once TryRegister has returned false. Each map chain ends by passing a new concrete
        /// instance to AssertConfigurationIsValid.
        /// </summary>
        public static void Init()
        {
            if (!Mapper.TryRegister(typeof(UserGroupMapping).FullName))
                return;

            // Copies one member object into another, for example into a new UserGroupMember. The
            // identity, group, user, type, deleted and primary-group values are copied. IsNew, the
            // four audit fields and the two audit user references are ignored, so the destination
            // keeps its own values for them.
            Mapper.CreateMap<IUserGroupMember, IUserGroupMember>()
                .ForMember<GroupType>(dest => dest.GroupType, opt => opt.MapFrom(src => src.GroupType))
                            .ForMember<Guid>(dest => dest.Id, opt => opt.MapFrom(src => src.Id))
                            .ForMember<bool>(dest => dest.IsNew, opt => opt.Ignore())
                .ForMember<GroupMemberType>(dest => dest.MemberType, opt => opt.MapFrom(src => src.MemberType))
                            .ForMember<Guid>(dest => dest.UserGroupId, opt => opt.MapFrom(src => src.UserGroupId))
                            .ForMember<Guid>(dest => dest.UserId, opt => opt.MapFrom(src => src.UserId))
                .ForMember<bool>(dest => dest.IsDeleted, opt => opt.MapFrom(src => src.IsDeleted))
                .ForMember<bool>(dest => dest.IsPrimaryGroup, opt => opt.MapFrom(src => src.IsPrimaryGroup))
                            .ForMember<DateTime>(dest => dest.Created, opt => opt.Ignore())
                            .ForMember<Guid>(dest => dest.CreatedBy, opt => opt.Ignore())
                            .ForMember<DateTime>(dest => dest.LastUpdate, opt => opt.Ignore())
                            .ForMember<Guid>(dest => dest.LastUpdateBy, opt => opt.Ignore())
                            .ForMember<ICoreUser>(dest => dest.CreatedByUser, opt => opt.Ignore())
                            .ForMember<ICoreUser>(dest => dest.LastUpdateByUser, opt => opt.Ignore())
                .AssertConfigurationIsValid(new UserGroupMember());

            // Builds a member from a projection. Unlike the member-to-member map, it copies the
            // audit timestamps, audit ids and audit user references from the source. It fixes
            // IsNew and IsDeleted to false whatever the projection holds, and it leaves UserName
            // unmapped. A member built from a projection is therefore always reported as neither
            // new nor deleted.
            Mapper.CreateMap<IUserGroupMemberProjection, IUserGroupMember>()
                .ForMember<GroupType>(dest => dest.GroupType, opt => opt.MapFrom(src => src.GroupType))
                            .ForMember<Guid>(dest => dest.Id, opt => opt.MapFrom(src => src.Id))
                            .ForMember<bool>(dest => dest.IsNew, opt => opt.UseValue(false))
                .ForMember<GroupMemberType>(dest => dest.MemberType, opt => opt.MapFrom(src => src.MemberType))
                            .ForMember<Guid>(dest => dest.UserGroupId, opt => opt.MapFrom(src => src.UserGroupId))
                            .ForMember<Guid>(dest => dest.UserId, opt => opt.MapFrom(src => src.UserId))
                .ForMember<bool>(dest => dest.IsDeleted, opt => opt.UseValue(false))
                .ForMember<bool>(dest => dest.IsPrimaryGroup, opt => opt.MapFrom(src => src.IsPrimaryGroup))
                .ForMember<string>(dest => dest.UserName, opt => opt.Ignore())
                            .ForMember<DateTime>(dest => dest.Created, opt => opt.MapFrom(src => src.Created))
                            .ForMember<Guid>(dest => dest.CreatedBy, opt => opt.MapFrom(src => src.CreatedBy))
                            .ForMember<DateTime>(dest => dest.LastUpdate, opt => opt.MapFrom(src => src.LastUpdate))
                            .ForMember<Guid>(dest => dest.LastUpdateBy, opt => opt.MapFrom(src => src.LastUpdateBy))
                            .ForMember<ICoreUser>(dest => dest.CreatedByUser, opt => opt.MapFrom(src => src.CreatedByUser))
                            .ForMember<ICoreUser>(dest => dest.LastUpdateByUser, opt => opt.MapFrom(src => src.LastUpdateByUser))
                .AssertConfigurationIsValid(new UserGroupMember());

            // Copies group data onto another group, including contact, address and tax fields and
            // the nullable ParentUserGroupId. GroupMembers, IsNew, Name and all audit fields are
            // ignored. A copy therefore carries no members, and an updated group keeps its
            // existing member list and audit history.
            Mapper.CreateMap<IUserGroup, IUserGroup>()
                .ForMember<Guid>(dest => dest.Id, opt => opt.MapFrom(src => src.Id))
                            .ForMember<bool>(dest => dest.IsNew, opt => opt.Ignore())
                .ForMember<Guid>(dest => dest.GroupLeaderId, opt => opt.MapFrom(src => src.GroupLeaderId))
                            .ForMember<List<IUserGroupMember>>(dest => dest.GroupMembers, opt => opt.Ignore())
                .ForMember<string>(dest => dest.GroupName, opt => opt.MapFrom(src => src.GroupName))
                .ForMember<GroupType>(dest => dest.GroupType, opt => opt.MapFrom(src => src.GroupType))
                .ForMember<string>(dest => dest.PhoneNumber, opt => opt.MapFrom(src => src.PhoneNumber))
                .ForMember<string>(dest => dest.FaxNumber, opt => opt.MapFrom(src => src.FaxNumber))
                .ForMember<string>(dest => dest.MobileNumber, opt => opt.MapFrom(src => src.MobileNumber))
                .ForMember<string>(dest => dest.Email, opt => opt.MapFrom(src => src.Email))
                .ForMember<string>(dest => dest.Postcode, opt => opt.MapFrom(src => src.Postcode))
                .ForMember<string>(dest => dest.City, opt => opt.MapFrom(src => src.City))
                .ForMember<string>(dest => dest.Country, opt => opt.MapFrom(src => src.Country))
                .ForMember<string>(dest => dest.Street, opt => opt.MapFrom(src => src.Street))
                .ForMember<string>(dest => dest.StreetNumber, opt => opt.MapFrom(src => src.StreetNumber))
                .ForMember<string>(dest => dest.CompanyNo, opt => opt.MapFrom(src => src.CompanyNo))
                .ForMember<string>(dest => dest.RoomNo, opt => opt.MapFrom(src => src.RoomNo))
                .ForMember<string>(dest => dest.AddressAddition, opt => opt.MapFrom(src => src.AddressAddition))
                .ForMember<string>(dest => dest.PostalAddress, opt => opt.MapFrom(src => src.PostalAddress))
                .ForMember<string>(dest => dest.TaxConsultantNo, opt => opt.MapFrom(src => src.TaxConsultantNo))
                .ForMember<string>(dest => dest.TaxClientNo, opt => opt.MapFrom(src => src.TaxClientNo))
                .ForMember<bool>(dest => dest.HasOwnTaxData, opt => opt.MapFrom(src => src.HasOwnTaxData))
                .ForMember<Guid?>(dest => dest.ParentUserGroupId, opt => opt.MapFrom(src => src.ParentUserGroupId))
                            .ForMember<DateTime>(dest => dest.Created, opt => opt.Ignore())
                            .ForMember<Guid>(dest => dest.CreatedBy, opt => opt.Ignore())
                            .ForMember<DateTime>(dest => dest.LastUpdate, opt => opt.Ignore())
                            .ForMember<Guid>(dest => dest.LastUpdateBy, opt => opt.Ignore())
                            .ForMember<string>(dest => dest.Name, opt => opt.Ignore())
                            .ForMember<ICoreUser>(dest => dest.CreatedByUser, opt => opt.Ignore())
                            .ForMember<ICoreUser>(dest => dest.LastUpdateByUser, opt => opt.Ignore())
                .AssertConfigurationIsValid(new UserGroup());
        }

        /// <summary>
        /// Copies into a new UserGroup through the group map. The `as` cast yields null if Map
        /// returns an object that is not a UserGroup.
        /// </summary>
        public static UserGroup ToUserGroup(this IUserGroup userGroup)
                 => Mapper.Map<IUserGroup, IUserGroup>(userGroup, new UserGroup()) as UserGroup;

        /// <summary>
        /// Copies a member into a new UserGroupMember. Because the audit fields are ignored, they
        /// stay at the new object's defaults rather than the source's values.
        /// </summary>
        public static UserGroupMember ToUserGroupMember(this IUserGroupMember member)
                 => Mapper.Map<IUserGroupMember, IUserGroupMember>(member, new UserGroupMember()) as UserGroupMember;

        /// <summary>
        /// Uses the projection map, so the result carries the projection's audit data with IsNew
        /// and IsDeleted set to false.
        /// </summary>
        public static UserGroupMember ToUserGroupMember(this IUserGroupMemberProjection member)
                 => Mapper.Map<IUserGroupMemberProjection, IUserGroupMember>(member, new UserGroupMember()) as UserGroupMember;

        /// <summary>
        /// Overwrites the mapped fields of userGroup in place with the values from updateWidth and
        /// returns Map's result. The ignored members, such as GroupMembers and the audit fields,
        /// keep the values userGroup already had.
        /// </summary>
        public static IUserGroup Update(this IUserGroup userGroup, IUserGroup updateWidth)
            => Mapper.Map<IUserGroup, IUserGroup>(updateWidth, userGroup);
    }
}
