/*
 * Exposes the application's services as static properties that resolve named objects from a
 * Spring.NET XML object factory, loaded from factory.config in the directory of this assembly.
 * Every getter passes a fixed definition name to SpringInside.Get, which prefers a definition
 * named "Cached" plus that name when the configuration has one. Resolution failures are logged
 * through TechLogService and rethrown. Update services are picked by an UpdateTo value or returned
 * together as a list.
 */
using System;
using System.Collections;
using System.IO;
using Spring.Core.IO;
using Spring.Objects.Factory;
using Spring.Objects.Factory.Xml;
using TellaLin.Interfaces;
using TellaLin.Interfaces.DatabaseProvider;
using TellaLin.Interfaces.HolidayService;
using TellaLin.Interfaces.LicensingService;
using TellaLin.Interfaces.WebUpdateService;


namespace TellaLin.Facade
{
    /// <summary>
    /// Each member selects one update object definition in UpdateService, so a new member needs a
    /// matching case there and an Add in UpdateServices.
    /// </summary>
    public enum UpdateTo
    {
        v190,
        v191,
    }

    public class Factory
    {
        /// <summary>
        /// One shared resolver for all members, created by the static initializer before Factory is
        /// first used; if its constructor throws, every later use of Factory raises
        /// TypeInitializationException.
        /// </summary>
        private static readonly SpringInside factory = new SpringInside();

        /// <summary>
        /// Each getter resolves again on every access; whether callers share one instance is
        /// decided by the object definition in the configuration, not here.
        /// </summary>
        public static ITelviLiaProvider TelviLiaProvider
        {
            get
            {
                return (ITelviLiaProvider) factory.Get("TelviLiaProvider");
            }
        }
        
        public static TellaLin.Interfaces.LicensingService.ILicensingService TpClientLicensingService
        {
            get 
            {                               
                return (TellaLin.Interfaces.LicensingService.ILicensingService)factory.Get("TpClientLicensingService");
            }   
        }

        public static IProjectService ProjectService
        {
            get 
            {                               
                return (IProjectService)factory.Get("ProjectService");
            }   
        }

        public static ITimeEntryExportService TimeEntryExportService
        {
            get
            {                           
                return (ITimeEntryExportService)factory.Get("TimeEntryExportService");
            }
        }

        public static IUserExportService UserExportService
        {
            get
            {
                return (IUserExportService)factory.Get("UserExportService");
            }
        }

        public static ITimeEntryFilterService TimeEntryFilterService
        {
            get
            {                           
                return (ITimeEntryFilterService)factory.Get("TimeEntryFilterService");
            }
        }      
        
        public static IReportService ReportService
        {
            get
            {
                return (IReportService) factory.Get("ReportService");
            }
        }       
        
        public static IDatabaseProvider DatabaseProvider
        {
            get
            {
                return (IDatabaseProvider) factory.Get("DatabaseProvider");
            }
        }
        
        public static IHolidayService HolidayService
        {
            get
            {
                return (IHolidayService)factory.Get("HolidayService");
            }
        }

        public static IClientHolidayService ClientHolidayService
        {
            get
            {
                return (IClientHolidayService)factory.Get("ClientHolidayService");
            }
        }
        
        public static ILocalizationProvider LocalizationProvider
        {
            get
            {
                return (ILocalizationProvider) factory.Get("LocalizationProvider");
            }
        }        
        
        public static ITimeEntryService TimeEntryService
        {
            get
            {
                return (ITimeEntryService) factory.Get("TimeEntryService");
            }
        }

        public static ISummaryService SummaryService
        {
            get
            {
                return (ISummaryService)factory.Get("SummaryService");
            }
        }

        public static ITechLogService TechLogService
        {
            get
            {
                return (ITechLogService) factory.Get("TechLogService");
            }
        }

        public static IUserService UserService
        {
            get
            {
                return (IUserService) factory.Get("UserService");
            }
        }
        public static IWorkModelService WorkModelService
        {
            get
            {
                return (IWorkModelService)factory.Get("WorkModelService");
            }
        }

        /// <summary>
        /// Maps the enum to a definition name, e.g. UpdateTo.v191 resolves "UpdateTo191"; any other
        /// value, such as an integer cast to UpdateTo, reaches the default case and throws
        /// NotSupportedException.
        /// </summary>
        public static IUpdateService UpdateService(UpdateTo updateTo)
        {
            switch (updateTo)
            {
                case UpdateTo.v190:
                    return (IUpdateService) factory.Get("UpdateTo190");
                case UpdateTo.v191:
                    return (IUpdateService) factory.Get("UpdateTo191");
                default:
                    throw new NotSupportedException("An update to " + updateTo + " is not supported anymore.");
            }
        }
        
        /// <summary>
        /// Builds a new list on every access, holding the 1.90 update service and then the 1.91
        /// one.
        /// </summary>
        public static IList UpdateServices
        {
            get
            {
                IList updateServices = new ArrayList();
                updateServices.Add(UpdateService(UpdateTo.v190));
                updateServices.Add(UpdateService(UpdateTo.v191));
                return updateServices;
            }
        }        
        
        public static IConfigurationProvider ConfigurationProvider
        {
            get
            {
                return (IConfigurationProvider) factory.Get("ConfigurationProvider");
            }
        }        
        
        public static ITimeEntryLoggingService TimeEntryLoggingService
        {
            get
            {
                return (ITimeEntryLoggingService) factory.Get("TimeEntryLoggingService");
            }
        }   
              
        public static IWebUpdateService WebUpdateService
        {
            get
            {
                return (IWebUpdateService)factory.Get("WebUpdateService");
            }
        }        
        
        /// <summary>
        /// Wraps the Spring object factory so that callers pass plain names and get
        /// cached-definition lookup and exception logging.
        /// </summary>
        private class SpringInside
        {
            private readonly Spring.Objects.Factory.IObjectFactory factory;

            public SpringInside()
            {
                // Reads the configuration from StartUpPath rather than the working directory, so
                // the file must sit beside the assembly.
                IResource r = new FileSystemResource(StartUpPath + "\\factory.config");
                factory = (IObjectFactory) new XmlObjectFactory(r);
            }

            /// <summary>
            /// For Get("UserService") it first checks for a "CachedUserService" definition and
            /// returns that if present, otherwise it resolves "UserService"; the result is returned
            /// as object and cast by the caller.
            /// </summary>
            public object Get(string name)
            {
                try
                {
                    string cachedName = "Cached" + name;
                    if (factory.ContainsObject(cachedName))
                    {
                        return factory.GetObject(cachedName);
                    }
                    else
                    {
                        return factory.GetObject(name);
                    }

                }
                catch (Exception exc)
                {
                    // Logging goes back through Get to resolve TechLogService, so a failure while
                    // resolving TechLogService itself is not logged, which keeps the call from
                    // recursing.
                    if (name != "TechLogService")
                    {
                        TechLogService.LogException(GetType(), exc);
                    }
                    // A bare throw rethrows the original exception with its stack trace intact.
                    throw;
                }
            }

            /// <summary>
            /// Uses the assembly's CodeBase, a URI, then turns the directory part into a local path
            /// with Uri.LocalPath so it can be joined with the file name.
            /// </summary>
            string StartUpPath
            {
                get
                {
                    Uri location = new Uri(Path.GetDirectoryName(GetType().Assembly.CodeBase));
                    return location.LocalPath;
                }
            }
        }
    }
}
