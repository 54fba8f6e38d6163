/*
 * Converts a UserGroupSearchDto into an IUserGroupSearch backed by a UserGroupSearchStub. Init
 * sets up the member map that ToUserGroupSearch then uses, turning page numbers into a row range.
 * The extension fills GroupTypes when no single group type was mapped.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Dao.Groups;

namespace TellaLin.Core.Services.UserGroupService.Mappings
{
    public static class UserGroupSearchDtoMapping
    {
        public static void Init()
        {
            var registerResult = Mapper.TryRegister(typeof (UserGroupSearchDtoMapping).FullName);
            // When TryRegister returns false, Init stops here and creates no map.
            if (!registerResult)
            {
                return;
            }
            Mapper.CreateMap<UserGroupSearchDto, IUserGroupSearch>()
            .ForMember(dest => dest.EnrichWithMembers, opt => opt.MapFrom(src => src.EnrichWithMembers))
            .ForMember(dest => dest.GroupName, opt => opt.MapFrom(src => src.GroupName))
            .ForMember(dest => dest.GroupType, opt => opt.MapFrom(src => src.GroupType))
            .ForMember(dest => dest.FirstRow, opt => opt.MapFrom(src => src.UsePaging ? src.Page*src.PageSize : 0))
            .ForMember(dest => dest.LastRow,
                opt => opt.MapFrom(src => src.UsePaging ? (src.Page + 1)*src.PageSize : int.MaxValue))
            .ForMember(dest => dest.GroupIds, opt => opt.MapFrom(src => src.GroupIds))
            .IgnoreUnmappedProperties()
            .AssertConfigurationIsValid(new UserGroupSearchStub());
        }

        public static IUserGroupSearch ToUserGroupSearch(this UserGroupSearchDto userGroupSearch)
        {
            // Each call maps into a new stub.
            var res = Mapper.Map<UserGroupSearchDto, IUserGroupSearch>(userGroupSearch, new UserGroupSearchStub());
            // A zero GroupType widens the search to the three listed types.
            if (res.GroupType == 0)
            {
                res.GroupTypes = new System.Collections.Generic.List<Enums.Groups.GroupType>
                {
                    Enums.Groups.GroupType.SystemGroup,
                    Enums.Groups.GroupType.LocalGroup,
                    Enums.Groups.GroupType.GlobalGroup
                };
            }
            return res;
        }
    }
}
