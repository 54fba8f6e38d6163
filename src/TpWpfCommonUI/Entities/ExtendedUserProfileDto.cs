/*
 * User profile that adds a text filter test and a conversion back to the plain profile type. Only
 * Id, SaveAsName, LogonName, UserName and Email are copied in either direction.
 */
using System;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.Wpf.Common.UI.Entities
{
    public class ExtendedUserProfileDto : UserProfileDto
    {
        public ExtendedUserProfileDto(UserProfileDto dto)
        {
            Id = dto.Id;
            SaveAsName = dto.SaveAsName;
            LogonName = dto.LogonName;
            UserName = dto.UserName;
            Email = dto.Email;
        }

        public bool IsValueAccepted(string filter)
        {
            // A blank filter, or a profile without a SaveAsName, passes. Otherwise the filter must
            // appear in SaveAsName, ignoring case.
            if (string.IsNullOrWhiteSpace(filter) || string.IsNullOrWhiteSpace(SaveAsName))
                return true;

            return SaveAsName.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        /// <summary>
        /// Returns null for null input. Otherwise it builds a new base UserProfileDto, so an
        /// extended instance passed in comes back as the plain type with only the five copied
        /// fields.
        /// </summary>
        public static UserProfileDto ToUserProfileDto(UserProfileDto currentGroupLeader)
        {
            if (currentGroupLeader == null)
                return null;

            return new UserProfileDto()
            {
                Email = currentGroupLeader.Email,
                Id = currentGroupLeader.Id,
                LogonName = currentGroupLeader.LogonName,
                UserName = currentGroupLeader.UserName,
                SaveAsName = currentGroupLeader.SaveAsName
            };
        }
    }
}
