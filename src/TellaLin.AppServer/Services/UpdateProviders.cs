using System.Collections.Generic;
using PrilaVia.Utils.IoC;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Web.Infrastructure;

namespace TellaLin.AppServer.Services
{
    /// <summary>The web modules installed on this server.</summary>
    public interface IModuleUpdateProvider
    {
        List<IModuleInformation> GetInstalledModules();
    }

    /// <summary>The tenants of this server that an upgrade can be requested for.</summary>
    public interface IServerUpdateProvider
    {
        IEnumerable<IMandantenConfiguration> GetUpgradeableMandanten();
    }

    /// <summary>Every configured tenant; whether its licences can be upgraded the licensing service answers per request.</summary>
    public class ServerUpdateProvider : IServerUpdateProvider
    {
        public IEnumerable<IMandantenConfiguration> GetUpgradeableMandanten() => IoC.Kernel.Get<IMandantenConfigHandler>().GetAllMandantenConfigs();
    }
}
