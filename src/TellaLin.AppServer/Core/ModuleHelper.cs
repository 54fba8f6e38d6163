/*
 * Joins the technical module list and the web module list into one entry per module key. Both
 * providers are read from the IoC kernel on every call.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils.IoC;
using TellaLin.AppServer.Modules;
using TellaLin.Interfaces.ModuleProvider;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Web.Infrastructure;

namespace TellaLin.AppServer.Core
{
    /// <summary>
    /// The installed modules: the technical part (database, updates) and the web part (name, pages) joined by module key.
    /// </summary>
    public class ModuleHelper
    {
        public class ModuleInfo
        {
            public string ModuleKey { get; set; }

            public ITechModuleInformation TechModuleInformation { get; set; }

            public IModuleInformation UiModuleInformation { get; set; }
        }

        public IEnumerable<ModuleInfo> GetModules()
        {
            var tech = IoC.Kernel.Get<ITechModuleProvider>().GetInstalledModules();
            var ui = IoC.Kernel.Get<IWebModuleProvider>().GetInstalledModules();
            // Keys are taken from both lists, and Union yields each key once. A module present in
            // only one list gets an entry whose other side is null, and within a list
            // FirstOrDefault takes the first match. For example, tech {A, B} and ui {B, C} give A
            // with UiModuleInformation null, B with both, and C with TechModuleInformation null.
            return tech.Select(t => t.ModuleKey).Union(ui.Select(u => u.ModuleKey)).Distinct()
                       .Select(key => new ModuleInfo
                       {
                           ModuleKey = key,
                           TechModuleInformation = tech.FirstOrDefault(t => t.ModuleKey == key),
                           UiModuleInformation = ui.FirstOrDefault(u => u.ModuleKey == key)
                       })
                       .ToList();
        }
    }
}
