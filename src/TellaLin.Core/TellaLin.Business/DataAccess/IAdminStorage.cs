/*
 * Storage contract for IT support records: start one from a given record, end one with only the
 * connection, and list them.
 */
using System.Collections.Generic;
using TellaLin.Dao.Admin;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{
    public interface IAdminStorage
    {
        void StartItSupport(ITellaLinConnection connection, IItSupport support);
        void EndItSupport(ITellaLinConnection connection);
        List<IItSupport> GetItSupports(ITellaLinConnection connection);
    }
}
