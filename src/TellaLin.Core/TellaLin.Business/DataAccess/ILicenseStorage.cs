/*
 * Storage contract for application versions, application licenses and per-user licenses, all keyed
 * by string application keys. Applications can be checked for licensing, and application or user
 * licenses can be read, saved, searched and deleted. Registered users can also be counted against
 * one license.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Licensing;
using TellaLin.Dao.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;
namespace TellaLin.Business.DataAccess
{
    public interface ILicenseStorage
    {
        IEnumerable<IAppVersion> GetApplicationVersions(ITellaLinConnection connection, IEnumerable<string> applicationKeys);
        IEnumerable<IUserLicense> GetUserLicenseForApplications(ITellaLinConnection connection, Guid userId, IEnumerable<string> applicationKeys);
        /// <summary>
        /// Overload that selects user licenses by an application license id instead of by user and
        /// application keys.
        /// </summary>
        IEnumerable<IUserLicense> GetUserLicenseForApplications(ITellaLinConnection connection, Guid applicationLicenseId);
        /// <summary>
        /// The ref parameter lets the implementation replace the caller's list of application keys
        /// as well as return the bool.
        /// </summary>
        bool IsApplicationLicensed(ITellaLinConnection connection, ref List<string> applicationKeys);

        IApplicationLicense GetApplicationLicense(ITellaLinConnection connection, string applicationKey, string licenseCode);
        IEnumerable<IApplicationLicense> GetApplicationLicenses(ITellaLinConnection connection, IEnumerable<string> applicationKeys);
        IApplicationLicense LoadApplicationLicense(ITellaLinConnection connection, Guid applicationLicenseId);
        IApplicationLicense SaveApplicationLicense(ITellaLinConnection connection, IApplicationLicense applicationLicense);

        void DeleteApplicationLicense(ITellaLinConnection connection, Guid applicationLicenseId);
        IUserLicense GetUserLicense(ITellaLinConnection connection, string applicationKey, Guid userId);

        IUserLicense SaveUserLicense(ITellaLinConnection connection, IUserLicense userLicense);
        /// <summary>
        /// The nullable applicationLicenseId lets the deletion be narrowed to one application
        /// license or left unrestricted by license.
        /// </summary>
        void DeleteUserLicenses(ITellaLinConnection connection, IEnumerable<string> applicationKeys, List<Guid> userIds, Guid? applicationLicenseId);
        IEnumerable<IUserLicense> SearchUserLicenses(ITellaLinConnection connection, IEnumerable<string> applicationKeys, IUserSearch userSearch);

        /// <summary>
        /// Counts users on the license identified by an application key plus license key string.
        /// </summary>
        int CountRegisteredUsersOnApplicationLicense(ITellaLinConnection connection, string applicationKey, string licenseKey);

        DateTime GetFirstEntryCreatedDate(ITellaLinConnection connection);
    }
}
