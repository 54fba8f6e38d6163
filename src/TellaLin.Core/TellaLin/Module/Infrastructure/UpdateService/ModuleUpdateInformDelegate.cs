/*
 * Progress callback taking module, version, step number and update text.
 */
namespace TellaLin.Module.Infrastructure.UpdateService
{
    public delegate void ModuleUpdateInformDelegate(string module, string version, int step, string updateInfo);
}
