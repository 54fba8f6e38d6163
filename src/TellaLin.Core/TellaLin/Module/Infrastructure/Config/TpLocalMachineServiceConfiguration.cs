/*
 * Points every service URL at named-pipe endpoints on the local machine instead of a configured
 * server, and appends the tenant's CustomerToken to each path.
 */
using System;
using PrilaVia.Utils.IoC;
using TellaLin.Module.Infrastructure.Configuration;

namespace TellaLin.Module.Infrastructure.Config
{
	/// <summary>
	/// Local configuration, allowing to access the local machine services
	/// </summary>
	public class TpLocalMachineServiceConfiguration : TpIntranetServiceConfiguration
	{
		public override string BuildPath(IMandantenConfiguration config, string moduleServicePath)
		{
			// The base class calls GetServiceBaseUrl virtually, so this resolves through the
			// override below, and the registry and ApplicationBaseUrl are never consulted.
			var baseUrl = base.BuildPath(config, moduleServicePath);
			// Config must not be null here, since its CustomerToken is read.
			return baseUrl + "/" + config.CustomerToken;
		}

		public override string GetServiceBaseUrl(IMandantenConfiguration mandantConfiguration)
		{
			try
			{
				return new Uri("net.pipe://localhost/TellaLin/").ToString();
			}
			catch (Exception exception)
			{
				IoC.TechLogService.LogException(GetType(), exception);
				return string.Empty;
			}
		}
	}
}
