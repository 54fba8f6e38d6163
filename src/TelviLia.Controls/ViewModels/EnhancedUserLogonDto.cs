/*
 * Wraps a user logon record for display: the constructor copies the logon fields from an existing
 * record and adds team, department and branch, while read-only properties derive coverage text and
 * a strikethrough decoration from that data.
 */
using System.Windows;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Wpf.Common.UI.Resources;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public class EnhancedUserLogonDto : UserLogonDto
    {
        public EnhancedUserLogonDto()
        {
        }

        /// <summary>
        /// Null team, department or branch becomes an empty string, so these three properties are
        /// non-null when built this way.
        /// </summary>
        public EnhancedUserLogonDto(UserLogonDto dto, string? team, string? department, string? branch)
        {
            Id = dto.Id;
            SaveAsName = dto.SaveAsName;
            LogonName = dto.LogonName;
            UserName = dto.UserName;
            Email = dto.Email;
            Rights = dto.Rights;
            FirstEntry = dto.FirstEntry;
            LastEntry = dto.LastEntry;
            LockedUpTo = dto.LockedUpTo;
            IsInCoverage = dto.IsInCoverage;
            IsUserProfileInactive = dto.IsUserProfileInactive;

            Team = team ?? string.Empty;
            Department = department ?? string.Empty;
            Branch = branch ?? string.Empty;
        }
        /// <summary>
        /// Not in coverage gives empty text rather than a negative word.
        /// </summary>
        public string IsInCoverageText => IsInCoverage ? CoreStrings.Yes : string.Empty;

        /// <summary>
        /// Casts Rights to int and matches -5; TextDecoration strikes through only such users and
        /// returns null otherwise.
        /// </summary>
        public bool IsUserFired => (int)Rights == -5;

        public TextDecorationCollection? TextDecoration => IsUserFired ? TextDecorations.Strikethrough : null;

        public string Team { get; }

        public string Department { get; }
        public string Branch { get; }
    }
}
