/*
 * Returns a TpAuthentication from just a culture and a customer token, with no user name or
 * password, and reports failures as a TpAuthenticationFault with its AuthenticationFailure reason.
 */
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.Core.Services.AuthenticationService
{
    [ServiceContract]
    public interface ITpWinAuthenticationService
    {
        [OperationContract]
        TpAuthentication AuthenticateUser(out TpAuthenticationFault fault, string culture, string customerToken);
    }
}
