/*
 * Builds two-way mappings between IUser and UserProfileDefaultsDto on the shared Mapper and
 * provides extension methods that use them. Init must run before either extension method. Reading
 * copies the user's identity fields and its Default* leave values into the DTO's shorter-named
 * members, then sets IsLocked from a separate lock list. Writing copies only the overtime,
 * sick-day and leave fields back onto an existing user.
 */
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Dao.Users;
using PrilaVia.Utils.Mapping;
using System.Collections.Generic;
using System.Linq;
using System;

namespace TellaLin.Core.Services.ProfileService.Mappings
{
    public static class UserProfileDefaultsMapping
    {
        public static void Init()
        {
            // The class's full name is the registration key, so Init registers nothing when
            // TryRegister returns false for it.
            if (!Mapper.TryRegister(typeof(UserProfileDefaultsMapping).FullName))
            {
                return;
            }

            // IsLocked is ignored here because it has no source on IUser; ToUserProfileDefaultsDto
            // sets it afterwards from the lock list.
            Mapper.CreateMap<IUser, UserProfileDefaultsDto>()
                .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dto => dto.SaveAsName, opt => opt.MapFrom(src => src.SaveAsName))
                .ForMember(dto => dto.LogonName, opt => opt.MapFrom(src => src.LogonName))
                .ForMember(dto => dto.UserName, opt => opt.MapFrom(src => src.UserName))
                .ForMember(dto => dto.Email, opt => opt.MapFrom(src => src.Email))
                .ForMember(dto => dto.PreviousOvertime, opt => opt.MapFrom(src => src.PreviousOvertime))
                .ForMember(dto => dto.PreviousSickdays, opt => opt.MapFrom(src => src.PreviousSickdays))
                .ForMember(dto => dto.LeaveSettting, opt => opt.MapFrom(src => src.LeaveSettting))
                .ForMember(dto => dto.LeaveCalculation, opt => opt.MapFrom(src => src.DefaultPreviousLeaveCalculation))
                .ForMember(dto => dto.LeavePerDay, opt => opt.MapFrom(src => src.DefaultPreviousLeavePerDay))
                .ForMember(dto => dto.RemainingLeaveAsDays, opt => opt.MapFrom(src => src.DefaultRemainingLeaveAsDays))
                .ForMember(dto => dto.AdditionalLeaveAsDays, opt => opt.MapFrom(src => src.DefaultAdditionalLeaveAsDays))
                .ForMember(dto => dto.RemainingLeave, opt => opt.MapFrom(src => src.DefaultRemainingLeave))
                .ForMember(dto => dto.AdditionalLeave, opt => opt.MapFrom(src => src.DefaultAdditionalLeave))
                .ForMember(dto => dto.IsLocked, opt => opt.Ignore())
                .AssertConfigurationIsValid();


            // Id, SaveAsName, LogonName, UserName and Email are not mapped back, so saving
            // defaults cannot change a user's identity fields.
            Mapper.CreateMap<UserProfileDefaultsDto, IUser>()
                .ForMember(dto => dto.PreviousOvertime, opt => opt.MapFrom(src => src.PreviousOvertime))
                .ForMember(dto => dto.PreviousSickdays, opt => opt.MapFrom(src => src.PreviousSickdays))
                .ForMember(dto => dto.LeaveSettting, opt => opt.MapFrom(src => src.LeaveSettting))
                .ForMember(dto => dto.DefaultPreviousLeaveCalculation, opt => opt.MapFrom(src => src.LeaveCalculation))
                .ForMember(dto => dto.DefaultPreviousLeavePerDay, opt => opt.MapFrom(src => src.LeavePerDay))
                .ForMember(dto => dto.DefaultRemainingLeaveAsDays, opt => opt.MapFrom(src => src.RemainingLeaveAsDays))
                .ForMember(dto => dto.DefaultAdditionalLeaveAsDays, opt => opt.MapFrom(src => src.AdditionalLeaveAsDays))
                .ForMember(dto => dto.DefaultRemainingLeave, opt => opt.MapFrom(src => src.RemainingLeave))
                .ForMember(dto => dto.DefaultAdditionalLeave, opt => opt.MapFrom(src => src.AdditionalLeave))
                .IgnoreUnmappedProperties();
        }

        public static UserProfileDefaultsDto ToUserProfileDefaultsDto(this IUser user, List<Tuple<Guid, DateTime?>> locks)
        {
            var userProfileDefaultsDto = Mapper.Map<IUser, UserProfileDefaultsDto>(user);
            // A null lock list gives a null userLock and so IsLocked false. Only the first tuple
            // whose Item1 matches the user's Id counts.
            var userLock = locks?.FirstOrDefault(l => l.Item1 == user.Id);
            // A matching entry alone is not enough. (user.Id, null) yields false, while (user.Id,
            // some DateTime) yields true.
            userProfileDefaultsDto.IsLocked = userLock != null && userLock.Item2.HasValue;
            return userProfileDefaultsDto;
        }

        public static IUser UpdateWithUserProfileDefaults(this IUser user, UserProfileDefaultsDto defaults)
        {
            // Maps into the passed user instance rather than a new object, and returns what
            // Mapper.Map gives back.
            return Mapper.Map(defaults, user);
        }
    }
}
