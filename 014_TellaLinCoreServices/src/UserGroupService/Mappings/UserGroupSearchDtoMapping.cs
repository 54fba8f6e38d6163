/*
 * Registers a mapping from the search DTO to IUserGroupSearch, guarded by a static flag, that
 * converts page number and page size into a row range, and exposes an extension method that
 * applies it to a new UserGroupSearchStub.
 */
using System;
using System.Linq.Expressions;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Dao.Groups;

namespace TellaLin.Core.Services.UserGroupService.Mappings {

   public static class UserGroupSearchDtoMapping {

      #region Fields

      private static bool isInitialized;

      #endregion

      #region Methods

      /// <summary>
      /// Later calls return early once the flag is set, so the map is registered at most once.
      /// </summary>
      public static void Init() {
         if (isInitialized) {
            { return; }
         }

         Mapper.CreateMap<UserGroupSearchDto, IUserGroupSearch>()
               .ForMember(dest => dest.EnrichWithMembers,
                          opt => opt.MapFrom(src => src.EnrichWithMembers))
               .ForMember(dest => dest.GroupName,
                          opt => opt.MapFrom(src => src.GroupName))
               .ForMember(dest => dest.GroupType,
                          opt => opt.MapFrom(src => src.GroupType))
               .ForMember(dest => dest.FirstRow,
                          opt => opt.MapFrom(src => src.UsePaging ? src.Page * src.PageSize : 0))
               .ForMember(dest => dest.LastRow,
                          opt => opt.MapFrom(src => src.UsePaging ? (src.Page + 1) * src.PageSize : Int32.MaxValue))
               .IgnoreUnmappedProperties()
               .AssertConfigurationIsValid(new UserGroupSearchStub());

         isInitialized = true;
      }

      public static IUserGroupSearch ToUserGroupSearch(this UserGroupSearchDto userGroupSearch) {
         // Maps into a new stub on each call, using the map that Init registered.
         return Mapper.Map<UserGroupSearchDto, IUserGroupSearch>(userGroupSearch, new UserGroupSearchStub());
      }

      #endregion

   }

}
