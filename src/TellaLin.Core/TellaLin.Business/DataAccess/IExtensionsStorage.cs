/*
 * Storage contract for searching and saving extension settings.
 */
using System.Collections.Generic;
using TellaLin.Dao.Settings;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{
    public interface IExtensionsStorage
    {
        List<ITpExtension> SearchExtensions(ITellaLinConnection connection, ISearchExtensions search);
        List<ITpExtension> SaveExtensions(ITellaLinConnection connection, IEnumerable<ITpExtension> settings);
    }
}
