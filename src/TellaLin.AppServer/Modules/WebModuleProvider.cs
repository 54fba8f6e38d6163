/*
 * Discovers web modules with MEF. UpdateModuleCatalogue scans the given folders for DLLs, builds a
 * catalog from each assembly that has part definitions, and composes this instance so that its
 * ImportMany field receives the IModuleInformation exports found. GetInstalledModules reads that
 * field, so it returns an empty list until a composition has filled it. Errors while loading files
 * or composing are logged through IoC.TechLogService rather than thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Linq;
using System.Reflection;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Web.Infrastructure;
using Directory = System.IO.Directory;

namespace TellaLin.AppServer.Modules
{
    public class WebModuleProvider : IWebModuleProvider, Services.IModuleUpdateProvider
    {
        /// <summary>
        /// Filled by container.Compose in UpdateModuleCatalogue; null before that.
        /// </summary>
        [ImportMany]
        IModuleInformation[] moduleInformations;

        /// <summary>
        /// Returns a new list on each call, so callers can change it without touching the imported
        /// array; a null array yields an empty list.
        /// </summary>
        public List<IModuleInformation> GetInstalledModules() 
        {
            var result = new List<IModuleInformation>();
            if (moduleInformations != null) 
            {
                result.AddRange(moduleInformations);
            }

            return result;
        }

        public void UpdateModuleCatalogue(string[] moduleFolders, string[] excludedAssemblies = null)
        {
            // Null exclusions are treated as none, so the Contains check below never sees null.
            excludedAssemblies = excludedAssemblies ?? new string[] {};

            using (new ProfileRegion("WebModuleProvider.UpdateModuleCatalogue"))
            {
                try
                {
                    var aggregateCatalog = new AggregateCatalog();
                    // Distinct compares the folder strings exactly, so "C:\Mods" and "c:\mods\"
                    // would both be scanned.
                    foreach (string folder in moduleFolders.Distinct())
                    {
                        IoC.TechLogService.LogInformation(GetType(), "Scan folder ", folder);
                        // A missing folder is logged and skipped, so the remaining folders are
                        // still scanned.
                        if (!Directory.Exists(folder))
                        {
                            IoC.TechLogService.LogError(GetType(), string.Format("The directory {0} does not exists", folder));
                            continue;
                        }

                        var info = new DirectoryInfo(folder);
                        if (!info.Exists)
                        {
                            throw new Exception("Folder not exists: " + info.FullName);
                        }

                        var files = info.GetFileSystemInfos("*.dll");
                        foreach (var file in files)
                        {
                            // Exclusions must match the file name with its extension, e.g.
                            // "Foo.dll", and the comparison is case-sensitive.
                            if (excludedAssemblies.Contains(file.Name))
                            {
                                continue;
                            }

                            try
                            {
                                // Assembly.LoadFile loads from the exact path. An assembly whose
                                // catalog has no part definitions is left out of the aggregate.
                                var assemblyCatalog = new AssemblyCatalog(System.Reflection.Assembly.LoadFile(file.FullName));
                                if (assemblyCatalog.Parts.ToArray<ComposablePartDefinition>().Any<ComposablePartDefinition>())
                                {
                                    aggregateCatalog.Catalogs.Add(assemblyCatalog);
                                }
                            }
                            catch (ReflectionTypeLoadException loadException)
                            {
                                // A failure on one file is logged and the loop moves on. Type-load
                                // errors are logged with each loader exception, bad image formats
                                // as warnings, and anything else as an exception.
                                IoC.TechLogService.LogException(GetType(), loadException);
                                foreach (Exception exception in loadException.LoaderExceptions)
                                {
                                    IoC.TechLogService.LogError(GetType(), exception.Message);
                                }
                            }
                            catch (BadImageFormatException formatException)
                            {
                                IoC.TechLogService.LogWarning(GetType(), formatException.Message);
                            }
                            catch (Exception exception)
                            {
                                IoC.TechLogService.LogException(GetType(), exception);
                            }
                        }
                    }

                    // The container has no extra export providers, so only parts from the scanned
                    // assemblies can satisfy the import. Composing a batch that holds this
                    // instance fills moduleInformations.
                    var container = new CompositionContainer(aggregateCatalog, new ExportProvider[0]);
                    var batch = new CompositionBatch();
                    batch.AddPart(this);
                    container.Compose(batch);

                }
                catch (CompositionException plugEx)
                {
                    // Logs the exception and its inner exception, then each error's description
                    // followed by its chain of element display names, walked through Origin.
                    IoC.TechLogService.LogException(GetType(), plugEx);
                    if (plugEx.InnerException != null)
                    {
                        IoC.TechLogService.LogException(GetType(), plugEx.InnerException);
                    }

                    foreach (CompositionError error in plugEx.Errors)
                    {
                        IoC.TechLogService.LogError(GetType(), "CompositionError-Desc: ", error.Description);
                        var element = error.Element;
                        while (element != null)
                        {
                            IoC.TechLogService.LogError(GetType(), "CompositionError-Element: ", element.DisplayName);
                            element = element.Origin;
                        }
                    }
                }
                catch (ReflectionTypeLoadException loadException)
                {
                    IoC.TechLogService.LogException(GetType(), loadException);
                    foreach (Exception exception in loadException.LoaderExceptions)
                    {
                        IoC.TechLogService.LogError(GetType(), exception.Message);
                    }
                }
                catch (Exception e)
                {
                    IoC.TechLogService.LogException(GetType(), e);
                }
            }
        }
    }

}
