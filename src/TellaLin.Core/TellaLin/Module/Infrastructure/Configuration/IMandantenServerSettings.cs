/*
 * Server settings per customer token: get and set the employee logon method, and read the
 * experimental-features flag.
 */
using TellaLin.Enums.Configuration;

namespace TellaLin.Module.Infrastructure.Configuration
{
    public interface IMandantenServerSettings
    {
        LogonMethod GetEmployeeLogonMethod(string customerToken);

        void SetEmployeeLogonMethod(string customerToken, LogonMethod logonMethod);

        bool GetExperimentalFeatures(string customerToken);
    }
}
