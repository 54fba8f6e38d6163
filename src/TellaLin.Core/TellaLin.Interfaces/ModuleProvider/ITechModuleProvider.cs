/*
 * Lists installed technical modules and rebuilds the module catalogue from given folders,
 * optionally skipping named assemblies.
 */
using System;
using System.Collections.Generic;

using TellaLin.Module.Infrastructure.Configuration;

namespace TellaLin.Interfaces.ModuleProvider
{
    public interface ITechModuleProvider
    {
        List<ITechModuleInformation> GetInstalledModules();
        void UpdateModuleCatalogue(string[] moduleFolders, string[] excludedAssemblies = null);
    }
}
