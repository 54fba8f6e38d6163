/*
 * Implements the OWIN data protection provider with ASP.NET's MachineKey. Data protected under a
 * list of purposes can be unprotected only with exactly the same purposes and the same machine key
 * configuration.
 */
using System.Web.Security;
using Microsoft.Owin.Security.DataProtection;

namespace TellaLin.Web.Infrastructure.Authentication
{
    /// <summary>
    /// Protects authentication data (the OpenID state) with the machine key, per purpose.
    /// </summary>
    public class AuthDataProtectorProvider : IDataProtectionProvider
    {
        public IDataProtector Create(params string[] purposes) => new MachineKeyDataProtector(purposes);

        private sealed class MachineKeyDataProtector : IDataProtector
        {
            private readonly string[] purposes;

            public MachineKeyDataProtector(string[] purposes) { this.purposes = purposes; }

            public byte[] Protect(byte[] userData) => MachineKey.Protect(userData, purposes);

            /// <summary>
            /// MachineKey.Unprotect throws when the data was altered or protected under other
            /// purposes.
            /// </summary>
            public byte[] Unprotect(byte[] protectedData) => MachineKey.Unprotect(protectedData, purposes);
        }
    }
}
