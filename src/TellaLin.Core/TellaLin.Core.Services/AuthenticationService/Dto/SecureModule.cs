using System.Collections.Generic;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.Core.Services.AuthenticationService.Dto
{
    /// <summary>A module whose rights are named "module@right", e.g. timeEntryFilter@manage.</summary>
    public enum SecureModule
    {
        TimeEntryFilter
    }
}

namespace TellaLin
{
    public static class SecureModuleExtensions
    {
        /// <summary>True when the permissions hold the right on the module ("timeEntryFilter@manage").</summary>
        public static bool Contains(this ISet<string> permissions, SecureModule module, string right)
        {
            var name = module.ToString();
            return permissions.Contains(char.ToLowerInvariant(name[0]) + name.Substring(1) + "@" + right);
        }
    }
}
