/*
 * Application license: app key, licensee, license code, total, used and free key counts, expiry
 * date and valid version.
 */
using System;

namespace TellaLin.Module.Infrastructure.LicensingService
{
    public interface IApplicationLicense
    {
        Guid Id { get; set; }
        bool IsNew { get; set; }

        string AppKey { get; set; }

        string LicensedFor { get; set; }

        string LicenseCode { get; set; }

        int CountKeys { get; set; }

        int UsedKeys { get; set; }

        /// <summary>
        /// Has no setter, and the interface does not state how FreeKeys relates to the other
        /// counts.
        /// </summary>
        int FreeKeys { get; }

        DateTime ValidUntil { get; set; }

        string ValidForVersion { get; set; }

    }
}
