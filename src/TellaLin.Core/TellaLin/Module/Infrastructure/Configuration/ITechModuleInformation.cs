/*
 * Describes a technical module by its key. It checks technical-user credentials, supplies update
 * services and a database provider, and lists the functions allowed for a user group.
 */
using System.Collections.Generic;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.UpdateService;

namespace TellaLin.Module.Infrastructure.Configuration
{
    public interface ITechModuleInformation
    {
        string ModuleKey { get; }

        bool IsTechnicalUserValid(string technicalUser, string password);

        IEnumerable<IUpdateService> GetUpdateServices();

        IDatabaseProvider GetDatabaseProvider();

        IEnumerable<string> EvaluateAllowedFunctions(string userGroup);
    }
}
