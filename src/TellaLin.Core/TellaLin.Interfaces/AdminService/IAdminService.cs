/*
 * Admin operations, each on a caller-given connection: starting IT support from an IItSupport
 * returns a string, ending it takes a password and returns a bool, and ForceEndItSupport takes no
 * password.
 */
using System.Collections.Generic;

using TellaLin.Dao.Admin;
using TellaLin.Interfaces.Core;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Interfaces.AdminService
{
    public interface IAdminService: ITellaLinService
    {
        string StartItSupport(ITellaLinConnection connection, IItSupport support);
        bool EndItSupport(ITellaLinConnection connection, string password);
        void ForceEndItSupport(ITellaLinConnection connection);

        List<IItSupport> GetItSupports(ITellaLinConnection connection);
    }
}
