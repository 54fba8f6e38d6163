/*
 * Gets and sets the default connection string. Runs a database update that reports progress
 * through ModuleUpdateInformDelegate and returns a TpFault.
 */
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Module.Infrastructure.UpdateService;

namespace TellaLin.Module.Infrastructure.DatabaseProvider
{
    public interface IConnectionProvider
    {
        string GetDefaultConnection();

        void SetDefaultConnection(string connectionString);

        TpFault UpdateDatabase(string connectionString, string logonName, string password,
            ModuleUpdateInformDelegate updateInfo);
    }
}
