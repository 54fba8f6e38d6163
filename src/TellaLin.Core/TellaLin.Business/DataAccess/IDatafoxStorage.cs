/*
 * Storage contract that reports whether devices are in sync.
 */
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{
    public interface IDatafoxStorage
    {
        bool DevicesAreInSync(ITellaLinConnection connection);
    }
}
