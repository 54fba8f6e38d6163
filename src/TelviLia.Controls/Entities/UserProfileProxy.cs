/*
 * Gives users, user groups and separator lines one shape for a single list. Each constructor fixes
 * Type, Id and SaveAsName, and Profiles holds the profiles the entry stands for.
 */
using System;
using System.Collections.Generic;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.TelviLia.Controls.Entities
{
    public class UserProfileProxy
    {
        #region Properties
        /// <summary>
        /// Returns the live internal list rather than a copy, so callers that add or remove items
        /// change this entry.
        /// </summary>
        public List<UserProfileDto> Profiles { get => this.profiles; }
        public Guid Id { get; }
        public ProxyType Type { get; }
        public string SaveAsName { get;}
        private readonly List<UserProfileDto> profiles = new List<UserProfileDto>();
        #endregion

        /// <summary>
        /// A separator has no profiles, Guid.Empty as Id and a dash line as its display name.
        /// </summary>
        public UserProfileProxy()
        {
            this.Type = ProxyType.Separator;
            this.SaveAsName = "------------------";
        }

        /// <summary>
        /// A null user is added to the list, but reading user.Id then throws.
        /// </summary>
        public UserProfileProxy(UserProfileDto user)
        {
            this.profiles.Add(user);
            this.Id = user.Id;
            this.Type = ProxyType.User;
            this.SaveAsName = user.SaveAsName;
        }

        public UserProfileProxy(UserGroupDto userGroup)
        {
            this.profiles.AddRange(userGroup.GroupMembers);
            this.Id = userGroup.Id;
            this.Type = ProxyType.Group;
            // The member count is appended to the name, so a group "Sales" with 3 members shows as
            // "Sales (3)".
            this.SaveAsName = userGroup.GroupName + $" ({this.profiles.Count})";
        }
        public enum ProxyType
        {
            Separator, User, Group
        }
    }
}
