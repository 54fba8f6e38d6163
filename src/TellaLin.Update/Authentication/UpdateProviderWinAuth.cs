namespace TellaLin.Update.Authentication
{
    using Microsoft.Owin;

    /// <summary>
    /// The Windows sign-in of the update provider's own authentication host.
    /// </summary>
    public class UpdateProviderWinAuth : WinAuth
    {
        public UpdateProviderWinAuth(OwinMiddleware next) : base(next)
        {
        }
    }
}
