/*
 * Module setup operations, each returning a SetupResult.
 */
using System;

namespace TellaLin.Web.Infrastructure
{
    /// <summary>
    /// Values are powers of two, so Activate | Uninstall gives 5.
    /// </summary>
    [Flags]
	public enum ModuleSetupFlags
    {
        None = 0,

        Activate = 1,

        Deactivate = 2,

        Uninstall = 4,
    }

    public interface IModuleSetup
    {
        ModuleSetupFlags SetupFlags { get; }
        SetupResult InstallModule();
        SetupResult ActivateModule();
        SetupResult DeactivateModule();
        SetupResult UninstallModule();
    }
}
