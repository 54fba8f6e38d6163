/*
 * Defines how a user logon view is turned into a user-delete object, and offers an extension
 * method that performs the conversion. Init has to register the map before ToUserDelete can use
 * it.
 */
using System;

using TellaLin.Dao.Users;

namespace TellaLin.Dao.Users.Mappings
{
    public static class UserDeleteMapping
    {
        public static void Init()
        {
            // Setup runs only when TryRegister accepts this class's full name as the key.
            if (!PrilaVia.Utils.Mapping.Mapper.TryRegister(typeof(UserDeleteMapping).FullName))
                return;

            // Each target member is mapped from the source member of the same name. DeleteUntil is
            // ignored here because the conversion sets it afterwards. The map is then checked with
            // a UserDeleteStub.
            PrilaVia.Utils.Mapping.Mapper.CreateMap<IUserLogonView, IUserDelete>()
                .ForMember(u => u.DeleteUntil, opt => opt.Ignore())
                .ForMember(u => u.FirstEntry, opt => opt.MapFrom(src => src.FirstEntry))
                .ForMember(u => u.Email, opt => opt.MapFrom(src => src.Email))
                .ForMember(u => u.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(u => u.IsNew, opt => opt.MapFrom(src => src.IsNew))
                .ForMember(u => u.LastEntry, opt => opt.MapFrom(src => src.LastEntry))
                .ForMember(u => u.LogonName, opt => opt.MapFrom(src => src.LogonName))
                .ForMember(u => u.Rights, opt => opt.MapFrom(src => src.Rights))
                .ForMember(u => u.SaveAsName, opt => opt.MapFrom(src => src.SaveAsName))
                .ForMember(u => u.UserName, opt => opt.MapFrom(src => src.UserName))
                .ForMember(u => u.OAuth2Provider, opt => opt.MapFrom(src => src.OAuth2Provider))
                .AssertConfigurationIsValid(new UserDeleteStub());
        }

        /// <summary>
        /// Maps into a new UserDeleteStub, then sets DeleteUntil from the argument. A null argument
        /// leaves DeleteUntil null.
        /// </summary>
        public static IUserDelete ToUserDelete(this IUserLogonView user, DateTime? deleteUntil)
        {
            var obj = PrilaVia.Utils.Mapping.Mapper.Map<IUserLogonView, IUserDelete>(user, new UserDeleteStub());
            obj.DeleteUntil = deleteUntil;

            return obj;
        }
    }
}
