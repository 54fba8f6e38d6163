/*
 * Wraps a user profile record in a data-contract type by copying its id, names and email field by
 * field. It also adds a case-insensitive prefix filter on the saved name.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.Studio.Entities
{
    [DataContract]
    public class UserProfileItem : UserProfileDto
    {
        public UserProfileItem(UserProfileDto userProfileDto)
        {
            Id = userProfileDto.Id;
            SaveAsName = userProfileDto.SaveAsName;
            LogonName = userProfileDto.LogonName;
            UserName = userProfileDto.UserName;
            Email = userProfileDto.Email;
        }

        public bool IsValueAccepted(string filter)
        {
            // A null, empty or whitespace filter accepts every profile.
            if (string.IsNullOrWhiteSpace(filter))
                return true;

            // The match is culture-aware: filter "ma" accepts a saved name "Main Office" but
            // rejects "Home".
            return SaveAsName.StartsWith(filter, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
