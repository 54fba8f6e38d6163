/*
 * Adds an application license for an authenticated caller and makes sure the logged-on user ends
 * up with a usable user license. It reuses Evaluate from TpAuthenticationService for the
 * connection and principal, then runs the licensing client calls inside ExecuteSafeCall, so any
 * failure there becomes the returned fault.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static TellaLin.Business.Factory;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.LicensingService.Dto;
using TellaLin.Core.Services.LicensingService.Mappins;
using TellaLin.Dao.Users;
using TellaLin.Interfaces.LicensingService;
using TellaLin.UIDataModel.Settings;

namespace TellaLin.Core.Services.LicensingService
{
    public class LicensingService:TpAuthenticationService,ILicensingService
    {
        #region Implementation of ILicensingService

        public ApplicationLicenseDto AddLicense(out TpFault fault, TpAuthentication authentication, string licensedFor, string licenseCode)
        {
            var connection = Evaluate(authentication, out fault);
            // A TpLicenseFault only means the caller is currently unlicensed and downgraded to
            // View, which is exactly the case this method must still serve; only other faults stop
            // it.
            if (fault is TpLicenseFault)
                fault = null;

            if (fault != null) 
                return null;

            ApplicationLicenseDto result = null;

            fault = ExecuteSafeCall(() =>
                {
                    // Uses the fixed TpProducts.ApplicationKey, not the ApplicationKey sent in the
                    // request.
                    var client = GetTpClientLicensingService(TpProducts.ApplicationKey);

                    var license = client.AddApplicationLicense(connection, licensedFor, licenseCode);

                    // PrincipalId is the logon user set by Evaluate, so the license goes to the
                    // real user even after an identity switch; only the first matching user
                    // license is checked.
                    var userLicense = client.SearchUserLicenses(connection, new UserSearchStub
                        {
                            UserId = PrincipalId
                        }).FirstOrDefault();

                    if (userLicense != null)
                    {
                        var appLicense = client.GetApplicationLicense(connection,
                                                                      userLicense.ApplicationLicenseId);

                        int dummy;
                        var applicationLicenceIsValid = client.IsLicenseValid(connection,
                                                                              appLicense.ValidUntil,
                                                                              appLicense.ValidForVersion, out dummy);

                        // When the user's current license points to an application license that is
                        // no longer valid, that license is removed and the user is registered
                        // again.
                        if (!applicationLicenceIsValid)
                        {
                            client.RemoveApplicationLicense(connection, appLicense.Id);
                            client.RegisterUsers(connection,
                                                 new List<Guid> { PrincipalId });
                        }
                    }
                    else
                    {
                        //Hier ist keine Lizenz auf den User angewendet. Also versuchen wir ihm eine zu verpassen.
                        client.RegisterUsers(connection, new List<Guid> { PrincipalId });
                    }

                    // Returns the newly added license, whichever license the user ends up assigned
                    // to.
                    result = ApplicationLicenseDtoMapping.ToApplicationLicenseDto(license);
                });

            return result;
        }

        #endregion Implementation of ILicensingService
    }
}
