using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using TellaLin.Core.Services;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.LicensingService;
using TellaLin.Interfaces.SyncService;
using TellaLin.Interfaces.UserGroupService;

namespace TellaLin.Business
{
    public static partial class Factory
    {
        /// <summary>
        /// The application keys of every product; the same array as LicensingServiceImpl's.
        /// </summary>
        public static string[] AllApplicationKeys => LicensingServiceImpl.AllApplicationKeys;

        public static ITechLogService TechLogService => IoC.TechLogService;

        public static IConfigurationProvider ConfigurationProvider
        {
            get
            {
                return IoC.Kernel.Get<IConfigurationProvider>();
            }
        }

        public static IUserGroupService UserGroupService
        {
            get
            {
                return IoC.Kernel.Get<IUserGroupService>();
            }
        }

        /// <summary>
        /// The project part of the synchronisation, used by the time entry synchronisation.
        /// </summary>
        public static IProjectSyncService ProjectSyncService
        {
            get
            {
                return IoC.Kernel.Get<ProjectSyncService>();
            }
        }

        /// <summary>
        /// The licensing service of the given products; services of the same key set are shared.
        /// </summary>
        public static ILicensingService GetTpClientLicensingService(params string[] applicationKeys)
        {
            return LicensingServiceImpl.GetTpClientLicensingService(applicationKeys);
        }
    }
}
