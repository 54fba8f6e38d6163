/*
 * Declares license handling over a TellaLinConnection. Application licenses are added by licensee
 * and code, listed, or removed by id. Users are registered or unregistered in batches, and a
 * user's licensing state can be queried.
 */
using System;
using System.Collections.Generic;
using TellaLin.Interfaces.Core;
using TellaLin.Dao.Exceptions;
using TellaLin.Dao;
using TellaLin.Dao.SearchCriterias;
using TellaLin.Dao.Licensing;

namespace TellaLin.Interfaces.LicensingService
{
	/// <summary>
	/// Interface for application and user license handling
	/// </summary>
	public interface ILicensingService : ITellaLinService
	{
        #region LicensingState

        /// <summary>
        /// Besides the returned state, a day count comes back through the out parameter.
        /// </summary>
        LicensingState GetLicensingState(TellaLinConnection connection, Guid userId, out Int32 daysLeft);

        #endregion

        #region CrudHandling

        void AddApplicationLicense(TellaLinConnection connection, string licensedFor, string licenseCode);
        void RemoveApplicationLicense(TellaLinConnection connection, Guid applicationLicenseId);
        /// <summary>
        /// Both registration calls take a list of user ids, so several users are handled in one
        /// call.
        /// </summary>
        void RegisterUsers(TellaLinConnection connection, List<Guid> userIds);
        void UnregisterUsers(TellaLinConnection connection, List<Guid> userIds);

        #endregion

        #region SearchCriteria

        List<ApplicationLicense> GetApplicationLicenses(TellaLinConnection connection);
        /// <summary>
        /// User licenses are filtered by a UserSearch, while application licenses are fetched
        /// without criteria.
        /// </summary>
        List<UserLicense> SearchUserLicenses(TellaLinConnection connection, UserSearch search);
        
        #endregion
    }
}
