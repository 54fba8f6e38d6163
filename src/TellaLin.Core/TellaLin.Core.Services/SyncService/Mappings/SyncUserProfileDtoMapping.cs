/*
 * Builds a mapping from IUser to SyncUserProfileDto and offers an extension method that applies
 * it. Init registers the map under this class's full name, so the extension relies on Init having
 * run first.
 */
using PrilaVia.Utils.Mapping;

using TellaLin.Dao.Users;
using TellaLin.Core.Services.SyncService.Dto;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services.SyncService.Mappings
{
    /// <summary>
    /// Mappings for <see cref="IUser"/> to <see cref="SyncUserProfileDto"/>.
    /// </summary>
    public static class SyncUserProfileDtoMapping
    {
        /// <summary>
        /// Initializes mapping for <see cref="IUser"/>.
        /// </summary>
        public static void Init()
        {
            // If TryRegister returns false for this class's full name, the map is treated as
            // already set up and Init returns without creating it again.
            if (!Mapper.TryRegister(typeof(SyncUserProfileDtoMapping).FullName))
                return;

            Mapper.CreateMap<IUser, SyncUserProfileDto>()
                .ForMember(dto => dto.Id, opt =>
                {
                    // Id is read through IEntity, and LogonName and UserName through ICoreUser, so
                    // the source object must also implement those interfaces or the cast throws
                    // when mapping.
                    return opt.MapFrom(src => ((IEntity)src).Id);
                })
                .ForMember(dto => dto.SaveAsName, opt =>
                {
                    return opt.MapFrom(src => ((IUser)src).SaveAsName);
                })
                .ForMember(dto => dto.LogonName, opt =>
                {
                    return opt.MapFrom(src => ((ICoreUser)src).LogonName);
                })
                .ForMember(dto => dto.LastSyncTime, opt =>
                {
                    return opt.MapFrom(src => ((IUser)src).LastSyncTime);
                })
                .ForMember(dto => dto.UserName, opt =>
                {
                    return opt.MapFrom(src => ((ICoreUser)src).UserName);
                })
                .ForMember(dto => dto.Email, opt =>
                {
                    return opt.MapFrom(src => ((IUser)src).Email);
                })
                .ForMember(dto => dto.SyncedConnectionIds, opt =>
                {
                    // The map leaves SyncedConnectionIds unset, so it keeps the DTO's own default
                    // value.
                    return opt.Ignore();
                })
                .AssertConfigurationIsValid();
        }

        /// <summary>
        /// Maps the user to sync user profile dto.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <returns>The <see cref="SyncUserProfileDto"/>.</returns>
        public static SyncUserProfileDto ToSyncUserProfileDto(this IUser user)
        {
            // Uses the map that Init created.
            return Mapper.Map<IUser, SyncUserProfileDto>(user);
        }
    }
}
