// Stand-in for the licence verifier TpRegister.dll (not rebuilt here): it knows no licence key, so it
// refuses every key; trial licences are checked by TellaLin.Business itself.
using System;

namespace TpRegister
{
    public static class Registration
    {
        public static bool VerifyApplicationLicense(string licensedFor, string licenseKey, out string applicationKey, out int licenseCount, out DateTime validUntil, out string validForVersion)
        {
            applicationKey = string.Empty;
            licenseCount = 0;
            validUntil = DateTime.MinValue;
            validForVersion = string.Empty;
            return false;
        }
    }
}
