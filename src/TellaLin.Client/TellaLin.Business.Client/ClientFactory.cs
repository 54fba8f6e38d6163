namespace TellaLin.Business.Client
{
    using TellaLin.Business.Client.Localization;
    using TellaLin.ClientInterfaces.ConfigurationProvider;
    using TellaLin.ClientInterfaces.ExportService;
    using TellaLin.ClientInterfaces.HolidayService;
    using TellaLin.ClientInterfaces.LocalizationProvider;
    using TellaLin.ClientInterfaces.SyncService;
    using TellaLin.ClientInterfaces.WebUpdateService;

    using PrilaVia.Utils.IoC;

    /// <summary>
    /// The client factory.
    /// </summary>
    public static class ClientFactory
    {
        /// <summary>
        /// The init bindings.
        /// </summary>
        public static void InitBindings()
        {
            // Each call binds one service in the shared IoC kernel. This must run before any
            // property of this class is read, because those properties resolve from the kernel on
            // every access and keep nothing cached here. Each InitBinding shown is guarded by
            // Mapper.TryRegister, so a service whose registration is refused is skipped rather
            // than bound again.
            TellaLin.Business.Client.CustomerExportImportService.InitBinding();
            UserGroupExportImportService.InitBinding();
            UserProfileExportImportService.InitBinding();
            TellaLin.Business.Client.UserExportService.InitBinding();
            TellaLin.Business.Client.TimeEntryExportService.InitBinding();
            TimeEntryDtoExportService.InitBinding();
            TaskExportImportService.InitBinding();
            ProjectUserRelationExportImportService.InitBinding();
            ProjectTaskExportImportService.InitBinding();
            ProjectExportImportService.InitBinding();
            TellaLin.Business.Client.LocalizationProvider.InitBinding();
            TellaLin.Business.Client.TpSyncSettingsProvider.InitBinding();
            TellaLin.Business.Client.TelviLiaProvider.InitBinding();
            INSoftwareService.InitBinding();
            DiamantSoftwareService.InitBinding();
            TellaLin.Business.Client.WebUpdateService.InitBinding();
            TellaLin.Business.Client.ClientHolidayService.InitBinding();
        }

        /// <summary>
        /// The client application keys.
        /// </summary>
        public static readonly string[] ClientApplicationKeys = { "Tp", "One", "Ten" };

        /// <summary>
        /// Gets the tp sync settings provider.
        /// </summary>
        public static ITpSyncSettingsProvider TpSyncSettingsProvider => IoC.Kernel.Get<ITpSyncSettingsProvider>();

        /// <summary>
        /// Gets the telvilia provider.
        /// </summary>
        public static ITelviLiaProvider TelviLiaProvider => IoC.Kernel.Get<ITelviLiaProvider>();

        /// <summary>
        /// Gets the time entry export service.
        /// </summary>
        public static ITimeEntryExportService TimeEntryExportService => IoC.Kernel.Get<ITimeEntryExportService>();

        /// <summary>
        /// Gets the time entry export dto service.
        /// </summary>
        public static ITimeEntryDtoExportService TimeEntryExportDtoService => IoC.Kernel.Get<ITimeEntryDtoExportService>();

        /// <summary>
        /// Gets the user export service.
        /// </summary>
        public static IUserExportService UserExportService => IoC.Kernel.Get<IUserExportService>();

        /// <summary>
        /// Gets the customer export import service.
        /// </summary>
        public static ICustomerExportImportService CustomerExportImportService => IoC.Kernel.Get<ICustomerExportImportService>();

        /// <summary>
        /// Gets the web update service.
        /// </summary>
        public static IWebUpdateService WebUpdateService => IoC.Kernel.Get<IWebUpdateService>();

        /// <summary>
        /// Gets the localization provider.
        /// </summary>
        public static ILocalizationProvider LocalizationProvider => IoC.Kernel.Get<ILocalizationProvider>();

        /// <summary>
        /// Gets the client holiday service.
        /// </summary>
        public static IClientHolidayService ClientHolidayService => IoC.Kernel.Get<IClientHolidayService>();
    }
}
