/*
 * Registers a mapping from IUser to UserProfileImageDto and offers an extension that maps a user
 * and then attaches image bytes and their format. Init has to run before ToUserProfileImageDto,
 * because Mapper.Map depends on the map created there. The map copies the identity fields and
 * skips the two image fields, which the extension fills in after mapping.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Dao.Users;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.ProfileService.Mappings
{
    public static class UserProfileImageMapping
    {
        public static void Init()
        {
            // A false result from TryRegister skips map creation, so the map is only built when
            // registration under this class's full name succeeds.
            if (!Mapper.TryRegister(typeof(UserProfileImageMapping).FullName))
            {
                return;
            }

            Mapper.CreateMap<IUser, UserProfileImageDto>()
                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dto => dto.SaveAsName, opt => opt.MapFrom(src => src.SaveAsName))
                .ForMember(dto => dto.LogonName, opt => opt.MapFrom(src => src.LogonName))
                .ForMember(dto => dto.UserName, opt => opt.MapFrom(src => src.UserName))
                .ForMember(dto => dto.Email, opt => opt.MapFrom(src => src.Email))
                .ForMember(dto => dto.ImageData, opt => opt.Ignore()) // must be set by outside
                .ForMember(dto => dto.ImageFormat, opt => opt.Ignore()) // must be set by outside
                .AssertConfigurationIsValid();
        }

        public static UserProfileImageDto ToUserProfileImageDto(this IUser user, ImageFormat imageFormat, byte[] picture)
        {
            // ImageData and ImageFormat are ignored by the map, so they remain unset here until
            // the next two lines assign them; the picture array reference is stored as passed.
            var result = Mapper.Map<IUser, UserProfileImageDto>(user);
            result.ImageData = picture;
			result.ImageFormat = imageFormat;

            return result;
        }
    }
}
