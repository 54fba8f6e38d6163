/*
 * Contract for listing installed web modules and rebuilding that list by scanning assembly
 * folders, with optional file names to skip.
 */
using System.Collections.Generic;
using TellaLin.Web.Infrastructure;

namespace TellaLin.AppServer.Modules 
{
    public interface IWebModuleProvider
    {
        List<IModuleInformation> GetInstalledModules();

        void UpdateModuleCatalogue(string[] moduleFolders, string[] excludedAssemblies = null);
    }
}
