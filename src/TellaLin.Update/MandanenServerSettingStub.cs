/*
 * Implements IMandantenServerSettings without real storage: both logon-method members throw
 * NotImplementedException, and experimental features are reported as disabled for every customer
 * token.
 */
namespace TellaLin.Update
{
    using System;
    using Module.Infrastructure.Configuration;

    public class MandanenServerSettingStub : IMandantenServerSettings
    {
        public Enums.Configuration.LogonMethod GetEmployeeLogonMethod(string customerToken)
        {
            throw new NotImplementedException();
        }

        public void SetEmployeeLogonMethod(string customerToken, Enums.Configuration.LogonMethod logonMethod)
        {
            throw new NotImplementedException();
        }

        public bool GetExperimentalFeatures(string customerToken) => false;
    }
}
