/*
 * Adds an application license for the calling principal and re-registers that principal when its
 * current user license has become invalid or when it has none. The caller's logon right is checked
 * first. A license fault from that check is ignored, so a caller whose license is missing or
 * expired can still add one, while any other fault makes the method return null. The license work
 * runs inside ExecuteSafeCall, which supplies the final fault, and the mapped DTO is returned only
 * if the delegate runs to its end.
 */
using System.Linq;
using TellaLin.Business;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.LicensingService;
using TellaLin.Core.Services.LicensingService.Dto;
using TellaLin.Core.Services.LicensingService.Mappins;
using TellaLin.Enums;

namespace TellaLin.Core.Services.LicensingService
{
    public class LicensingService : TpAuthenticationService, ILicensingService
    {
        public ApplicationLicenseDto AddLicense(out TpFault fault, TpAuthentication authentication, string[] applicationKeys, string licensedFor, string licenseCode)
        {
            var conn = Evaluate(authentication, out fault, "core@logon");

            // Without clearing a license fault here, the callers who most need to add a license
            // would get null back.
            if (fault is TpLicenseFault)
                fault = null;

            if (fault != null)
                return null;

            ApplicationLicenseDto res = null;

            fault = ExecuteSafeCall(delegate
                {
                    var licensingSvc = Factory.GetTpClientLicensingService(applicationKeys);
                    var newLicense = licensingSvc.AddApplicationLicense(conn, licensedFor, licenseCode);

                    //alle Prinzipale neu registrieren wenn potentiell neuer Lizenzinhaber
                    var userL = licensingSvc.SearchUserLicenses(conn, new Dao.Users.UserSearchStub { UserId = PrincipalId }).FirstOrDefault();

                    if (userL != null)
                    {
                        // A valid existing license is left alone and no re-registration happens.
                        // The concurrent-user count from IsLicenseValid is not used for that
                        // decision.
                        var appL = licensingSvc.GetApplicationLicense(conn, userL.ApplicationLicenseId);
                        int concurrenUsersExceeded;
                        var valid = licensingSvc.IsLicenseValid(conn, appL.ValidUntil, appL.ValidForVersion, out concurrenUsersExceeded);
                        if (!valid)
                        {
                            licensingSvc.RemoveApplicationLicense(conn, appL.Id);
                            licensingSvc.RegisterUsers(conn, new[] { PrincipalId }.ToList());
                        }
                    }
                    else
                    {
                        licensingSvc.RegisterUsers(conn, new[] { PrincipalId }.ToList());
                    }

                    res = ApplicationLicenseDtoMapping.ToApplicationLicenseDto(newLicense);
                });

            return res;
        }
    }
}
