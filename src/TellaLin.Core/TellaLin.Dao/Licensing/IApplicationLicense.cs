/*
 * Describes a stored application licence with its holder, code, key counts, expiry date and
 * covered version.
 */
using System;
using TellaLin.Common.DataAccess;
using PrilaVia.Data;

namespace TellaLin.Dao.Licensing
{
    /// <summary>
    /// Contract of ApplicationLicense.
    /// </summary>
    public interface IApplicationLicense : IEntity
    {
        string AppKey { get; set; }
        string LicensedFor { get; set; }
        string LicenseCode { get; set; }
        int CountKeys { get; set; }
        int UsedKeys { get; set; }
        /// <summary>
        /// FreeKeys has only a getter, so callers cannot assign it and implementations supply the
        /// value.
        /// </summary>
        int FreeKeys { get; }
        DateTime ValidUntil { get; set; }
        string ValidForVersion { get; set; }
    }
}
