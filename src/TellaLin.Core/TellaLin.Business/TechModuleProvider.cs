/*
 * Builds a MEF catalog from the catalogs given to the constructor plus every non-excluded DLL
 * found in the given folders. It then composes this instance so that its ImportMany field receives
 * all exported module information parts. UpdateModuleCatalogue must run before GetInstalledModules
 * can return anything; until then the field is null and the list is empty. Errors while loading a
 * single assembly, and composition errors, are logged and not rethrown, so the method returns
 * normally even when modules fail.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Linq;
using System.Reflection;
using TellaLin.Interfaces.ModuleProvider;
using TellaLin.Module.Infrastructure.Configuration;

namespace TellaLin.Business
{
    public class TechModuleProvider : ITechModuleProvider
    {
        #region Members

        /// <summary>
        /// List of the found modules. 
        /// </summary>
        [ImportMany]
        TellaLin.Module.Infrastructure.Configuration.ITechModuleInformation[] moduleInformations = null;

        private ITechLogService TechLogService { get; set; }

        #endregion

        #region Properties

        public List<ComposablePartCatalog> LocalPartCatalogs { get; private set; }

        #endregion

        #region Constructors and Destructors

        public TechModuleProvider(ITechLogService techLogService, IEnumerable<ComposablePartCatalog> partCatalogs = null)
        {
            this.TechLogService = techLogService;
            // The sequence is copied into a new list, so later changes to the caller's collection
            // do not affect it; null gives an empty list.
            this.LocalPartCatalogs = partCatalogs != null ? new List<ComposablePartCatalog>(partCatalogs) : new List<ComposablePartCatalog>();
        }

        #endregion


        #region Public methods
       
        public List<ITechModuleInformation> GetInstalledModules()
        {
            // A new list is built on each call, so callers can change it without touching the
            // imported array.
            var result = new List<ITechModuleInformation>();

            if (this.moduleInformations != null)
            {
                result.AddRange(moduleInformations);
            }

            return result;
        }


      

        #endregion


        #region Private methods

      

        public void UpdateModuleCatalogue(string[] moduleFolders, string[] excludedAssemblies = null)
        {
            if (excludedAssemblies == null)
            {
                // By default only this class's own assembly file is skipped, so its parts are not
                // added a second time. For an assembly named X, that file is X.dll. Names are
                // matched as exact, case-sensitive strings.
                excludedAssemblies = new[] { this.GetType().Assembly.GetName().Name + ".dll" };
            }
            using (new ProfileRegion("TechModuleProvider.UpdateModuleCatalogue"))
            {
                try
                {
                    // The aggregate starts with the local catalogs, and assembly catalogs are
                    // appended to it folder by folder.
                    var partCatalog = new AggregateCatalog(this.LocalPartCatalogs);

                    // Distinct drops repeated folder paths only when the strings are identical.
                    foreach (var folderPath in moduleFolders.Distinct())
                    {
                        this.TechLogService.LogInformation(this.GetType(), "Scan folder ", folderPath);
                        if (Directory.Exists(folderPath) == false)
                        {
                            this.TechLogService.LogError(this.GetType(), string.Format("The directory {0} does not exists", folderPath));
                            // A missing folder is logged and skipped, and the remaining folders
                            // are still scanned.
                            continue;
                        }

                        {
                            var dllFolder = new DirectoryInfo(folderPath);
                            if (!dllFolder.Exists)
                            {
                                throw new Exception("Folder not exists: " + dllFolder.FullName);
                            }

                            // Only DLLs directly in the folder are found; subfolders are not
                            // searched.
                            foreach (var dll in dllFolder.GetFileSystemInfos("*.dll"))
                            {
                                if (excludedAssemblies.Contains(dll.Name)) // self Assembly should not be extended again
                                {
                                    continue;
                                }

                                try
                                {
                                    var asmCat = new AssemblyCatalog(Assembly.LoadFile(dll.FullName));
                                    // An assembly with no exported parts is still loaded but is
                                    // not added to the catalog.
                                    if (asmCat.Parts.ToArray().Any())
                                    {
                                        partCatalog.Catalogs.Add(asmCat);
                                    }
                                }
                                catch (ReflectionTypeLoadException ex)
                                {
                                    IoC.TechLogService.LogException(GetType(), ex);
                                    // Each loader exception is logged on its own so that every
                                    // individual type load failure appears in the log.
                                    foreach (var e in ex.LoaderExceptions)
                                    {
                                        IoC.TechLogService.LogError(GetType(), e.Message);
                                    }
                                }
                                catch (BadImageFormatException ex)
                                {
                                    // For example, a native DLL in the folder raises this and is
                                    // only logged as a warning.
                                    IoC.TechLogService.LogWarning(GetType(), ex.Message);
                                }
                                catch (Exception ex)
                                {
                                    IoC.TechLogService.LogException(GetType(), ex);
                                }
                            }
                        }
                    }

                    var batch = new CompositionBatch();
                    var compositionContainer = new CompositionContainer(partCatalog);
                    // Adding this instance to the batch makes the container fill its imports from
                    // the aggregate catalog; the container itself is local and is not kept.
                    AttributedModelServices.AddPart(batch, this);
                    compositionContainer.Compose(batch);
                }
                catch (CompositionException ex)
                {
                    IoC.TechLogService.LogException(GetType(), ex);
                    if (ex.InnerException != null)
                    {
                        IoC.TechLogService.LogException(GetType(), ex.InnerException);
                    }
                    foreach (var error in ex.Errors)
                    {
                        IoC.TechLogService.LogError(GetType(), "CompositionError-Desc: ", error.Description);
                        ICompositionElement element = error.Element;
                        // Following each Origin link logs the chain from the failing element back
                        // to where it came from.
                        while (element != null)
                        {
                            IoC.TechLogService.LogError(GetType(), "CompositionError-Element: ", element.DisplayName);
                            element = element.Origin;
                        }
                    }
                }
                catch (ReflectionTypeLoadException ex)
                {
                    IoC.TechLogService.LogException(GetType(), ex);
                    foreach (var e in ex.LoaderExceptions)
                    {
                        IoC.TechLogService.LogError(GetType(), e.Message);
                    }
                }
                catch (Exception ex)
                {
                    IoC.TechLogService.LogException(GetType(), ex);
                }
            }
        }

        #endregion
    }
}
