/*
 * Turns UserSearchDto search requests into UserSearchStub objects returned as IUserSearch. Init
 * registers the member mapping with Mapper, and ToUserSearch maps through that registration and
 * then sets the user filter from the caller's identity.
 */
using System;

using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Dao.Users;

using PrilaVia.Utils.Mapping;


namespace TellaLin.Core.Services.AuthenticationService.Mappings
{
    public static class UserSearchMapping
    {
        /// <summary>
        /// Set only after CreateMap and the configuration assertion both complete, so later Init
        /// calls return without registering the map again.
        /// </summary>
        private static bool isInitialized;

        public static void Init()
        {
            if (isInitialized)
            {
                return;
            }

            // With paging on, Page 2 and PageSize 25 give FirstRow 50 and LastRow 75. With paging
            // off, the row window runs from 0 to int.MaxValue.
            Mapper.CreateMap<UserSearchDto, UserSearchStub>()
                .ForMember(dto => dto.FirstRow, opt => opt.MapFrom(src => src.UsePaging ? src.Page * src.PageSize : 0))
                .ForMember(dto => dto.LastRow, opt => opt.MapFrom(src => src.UsePaging ? (src.Page + 1) * src.PageSize : int.MaxValue))
                .ForMember(dto => dto.UserFiltering, opt => opt.MapFrom(src => src.UserFiltering))
                .ForMember(dto => dto.FilteredUserIds, opt => opt.MapFrom(src => src.UserIds))
                .ForMember(dto => dto.GenericSearch, opt => opt.MapFrom(src => src.GenericSearch))
                .ForMember(dto => dto.IsUserDeleted, opt => opt.MapFrom(src => src.IsUserDeleted))
                .ForMember(dto => dto.IsNotInGroupIds, opt => opt.MapFrom(src => src.IsNotInGroupIds))
                .ForMember(dto => dto.IsInGroupIds, opt => opt.MapFrom(src => src.IsInGroupIds))
                .ForMember(dto => dto.LogonName, opt => opt.MapFrom(src => src.LogonName))
                .ForMember(dto => dto.UserCode, opt => opt.MapFrom(src => src.UserCode))
                .IgnoreUnmappedProperties()
                .AssertConfigurationIsValid(new UserSearchStub());

            isInitialized = true;
        }

        public static IUserSearch ToUserSearch(this UserSearchDto dto, Guid? currentIdentityId)
        {
            var stub = Mapper.Map(dto, new UserSearchStub());
            // The current identity becomes UserId only when one is given and UserFiltering is
            // None. For any other filtering mode, or with no identity, UserId is Guid.Empty.
            stub.UserId = currentIdentityId.HasValue && stub.UserFiltering == Enums.Users.UserFiltering.None ? currentIdentityId.Value : Guid.Empty;
            return stub;
        }
    }
}
