/*
 * Fault codes; None is the first member, so it is 0 and also the default value of the enum.
 */
namespace TellaLin.Core.Services.AuthenticationService.Dto
{
    /// <summary>Values of <see cref="TpFault.ErrorCode"/>.</summary>
    public enum TpFaultCode
    {
        None,
        TpAuthenticationFaultCodePasswordViolation
    }
}
