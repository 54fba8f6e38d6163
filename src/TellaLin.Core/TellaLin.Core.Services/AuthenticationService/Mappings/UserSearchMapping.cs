/*
 * Turns a UserSearchDto into an IUserSearch query object. Init registers a map onto UserSearchStub
 * that converts page numbers into a row range. ToUserSearch applies that map, then adds filtering
 * based on the caller's identity. It depends on Init having run, and when coverage is requested it
 * needs the thread principal to be a TellaLinPrincipal.
 */
using System;
using System.Threading;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Dao.Security;
using TellaLin.Dao.Users;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.AuthenticationService.Mappings
{
    public static class UserSearchMapping
    {
        public static void Init()
        {
            // already registered?
            if (!Mapper.TryRegister(typeof(UserSearchMapping).FullName))
            {
                return;
            }

            // With paging on, Page 2 and PageSize 25 give FirstRow 50 and LastRow 75. With paging
            // off, the range runs from 0 to Int32.MaxValue. UserIds is copied to FilteredUserIds.
            Mapper.CreateMap<UserSearchDto, UserSearchStub>()

                .ForMember(dto => dto.FirstRow, opt => opt.MapFrom(src => src.UsePaging ? src.Page * src.PageSize : 0))
                .ForMember(dto => dto.LastRow, opt => opt.MapFrom(src => src.UsePaging ? (src.Page + 1) * src.PageSize : Int32.MaxValue))
                .ForMember(dto => dto.UserFiltering, opt => opt.MapFrom(src => src.UserFiltering))
                .ForMember(dto => dto.FilteredUserIds, opt => opt.MapFrom(src => src.UserIds))
                .ForMember(dto => dto.GenericSearch, opt => opt.MapFrom(src => src.GenericSearch))
                .ForMember(dto => dto.IsUserDeleted, opt => opt.MapFrom(src => src.IsUserDeleted))
                .ForMember(dto => dto.IsNotInGroupIds, opt => opt.MapFrom(src => src.IsNotInGroupIds))
                .ForMember(dto => dto.IsInGroupIds, opt => opt.MapFrom(src => src.IsInGroupIds))
                .ForMember(dto => dto.LogonName, opt => opt.MapFrom(src => src.LogonName))
                .ForMember(dto => dto.UserCode, opt => opt.MapFrom(src => src.UserCode))

                .IgnoreUnmappedProperties().AssertConfigurationIsValid(new UserSearchStub());
        }

        public static IUserSearch ToUserSearch(this UserSearchDto dto, Guid? currentIdentityId)
        {
            // The registered map fills a new stub. UserId and coverage are then set by hand,
            // because they depend on the caller's identity rather than on the DTO.
            var mapped = dto.Map(new UserSearchStub());

            // If the user is limited to its own users, use the current user/identity 
            mapped.UserId = currentIdentityId.HasValue && mapped.UserFiltering == UserFiltering.OwnUsers ? currentIdentityId.Value : Guid.Empty;

            // If user coverage is requested, only show users that the logged on person may see as well
            if (currentIdentityId.HasValue && dto.ApplyUserCoverage)
            {
                // This cast assumes the thread principal is a TellaLinPrincipal. Any other
                // principal makes it throw.
                var currentPrincipal = (TellaLinPrincipal)Thread.CurrentPrincipal;
                // The coverage id is the thread principal's LogonUserId, which is not necessarily
                // the same as currentIdentityId. A null identity skips this step even when
                // ApplyUserCoverage is set.
                mapped.SetCoverageUserId(currentPrincipal.LogonUserId);
            }

            // UserId is Guid.Empty unless an identity was given and filtering is OwnUsers.
            return mapped;
        }
    }
}
