namespace TellaLin.Datafox.DataAccessLayer.Database
{
    using System;
    using System.Linq;
    using PrilaVia.Data;
    using PrilaVia.Utils;
    using PrilaVia.Utils.IoC;
    using PrilaVia.Utils.Mapping;

    using TellaLin.Common.DataAccess;
    using TellaLin.Datafox.Enums;
    using TellaLin.Module.Infrastructure.DatabaseProvider;

    /// <summary>
    /// Implements the <see cref="IAppSettingDao"/> interface.
    /// </summary>
    /// <seealso cref="IAppSettingDao" />
    /// <seealso cref="DatafoxDataAccessBase" />
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class AppSettingDao : DatafoxDataAccessBase, IAppSettingDao
    {
        /// <summary>
        /// Fallback project and task ids for GetSickTemperatureTask, used when no
        /// TemperatureProjectId or TemperatureTaskId record is stored.
        /// </summary>
        private const string DEFAULT_OTHERS_PROJECT = "DF9AD89B-50C0-4D0E-896A-719D1CE5EEAD";
        private const string DEFAULT_SICK_TASK = "65350882-E9A5-4EAE-AFC7-78D14D04E2FB";

        /// <summary>
        /// Initialize Bindings for this class.
        /// </summary>
        public static void InitBindings()
        {
            // Binding happens only when TryRegister returns true; otherwise the method returns
            // without touching the kernel.
            if (!Mapper.TryRegister(typeof(AppSettingDao).FullName))
            {
                return;
            }

            // In singleton scope every resolution of IAppSettingDao shares one AppSettingDao
            // instance.
            IoC.Kernel.Bind<IAppSettingDao>().To<AppSettingDao>().InSingletonScope();
        }

        /// <summary>
        /// Gets the Karenzzeit for the morning in minutes.
        /// Default is 0 minutes.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <returns>The Karenzzeit in minutes.</returns>
        public int GetKarenzzeitBeiAnmeldung(ITellaLinConnection connection)
        {
            this.TechLogService.LogMethodInvocation(this.GetType(), nameof(this.GetKarenzzeitBeiAnmeldung));

            using (LinqProvider mapper = new LinqProvider(connection))
            {
                var settings = mapper.AppSettingDbos.FirstOrDefault(s => s.Key == "KarenzzeitBeiAnmeldung");

                // A missing record yields a grace period of 0 minutes.
                if (settings.IsNull())
                {
                    return 0;
                }

                // The value is stored as text, so a non-numeric value makes Convert.ToInt32 throw
                // FormatException.
                return Convert.ToInt32(settings.Value);
            }
        }

        /// <summary>
        /// Gets the Karenzzeit for the evening in minutes.
        /// Default is 0 minutes.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <returns>The Karenzzeit in minutes.</returns>
        public int GetKarenzzeitBeiAbmeldung(ITellaLinConnection connection)
        {
            this.TechLogService.LogMethodInvocation(this.GetType(), nameof(this.GetKarenzzeitBeiAbmeldung));

            using (LinqProvider mapper = new LinqProvider(connection))
            {
                var settings = mapper.AppSettingDbos.FirstOrDefault(s => s.Key == "KarenzzeitBeiAbmeldung");

                // A missing record yields a grace period of 0 minutes, the same rule as for
                // clock-in.
                if (settings.IsNull())
                {
                    return 0;
                }

                return Convert.ToInt32(settings.Value);
            }
        }

        /// <summary>
        /// Gets the information about InfoMailSending.
        /// Default is "SendToManagers".
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="specificMail">The mail adresses, to which the informing should be send.</param>
        /// <returns>The InfoMailSending settings.</returns>
        public InfoMailSending GetInfoMailSending(ITellaLinConnection connection, out string specificMail)
        {
            this.TechLogService.LogMethodInvocation(this.GetType(), nameof(this.GetInfoMailSending));

            using (LinqProvider mapper = new LinqProvider(connection))
            {
                var settings = mapper.AppSettingDbos.FirstOrDefault(s => s.Key == "InfoMailSending");
                // A missing SpecificInfoMail record gives an empty string, never null.
                specificMail = mapper.AppSettingDbos.FirstOrDefault(s => s.Key == "SpecificInfoMail")?.Value ?? string.Empty;

                // SendToManagers is returned only when no InfoMailSending record exists.
                InfoMailSending value = InfoMailSending.SendToManagers;
                if (settings != null)
                {
                    // When parsing fails, TryParse sets value to default(InfoMailSending) rather
                    // than keeping SendToManagers.
                    Enum.TryParse(settings.Value, out value);
                }

                return value;
            }
        }

        /// <summary>
        /// Saves the information about InfoMailSending.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="infoMailSending">The InfoMailSending settings.</param>
        /// <param name="specificMail">The mail adresses, to which the informing should be send.</param>
        public void SaveInfoMailSending(ITellaLinConnection connection, InfoMailSending infoMailSending, string specificMail)
        {
            this.TechLogService.LogMethodInvocation(this.GetType(), nameof(this.SaveInfoMailSending));

            AppSettingDbo[] settings = new[] {
                new AppSettingDbo()
                {
                    Key = "InfoMailSending",
                    Value = infoMailSending.ToString(),
                },
                new AppSettingDbo()
                {
                    Key = "SpecificInfoMail",
                    Value = specificMail,
                },
            };

            // Each setting goes through its own Save call, so each one gets its own lookup and
            // transaction.
            foreach (AppSettingDbo setting in settings)
            {
                this.Save(connection, setting);
            }
        }

        /// <summary>
        /// Gets the information about the sick temperature task.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        public Tuple<Guid, Guid?> GetSickTemperatureTask(ITellaLinConnection connection)
        {
            this.TechLogService.LogMethodInvocation(this.GetType(), nameof(this.GetSickTemperatureTask));

            using (LinqProvider mapper = new LinqProvider(connection))
            {
                // A missing record falls back to the default project or task constant.
                string temperatureProjectId = mapper.AppSettingDbos.FirstOrDefault(s => s.Key == "TemperatureProjectId")?.Value ?? DEFAULT_OTHERS_PROJECT;
                string temperatureTaskId = mapper.AppSettingDbos.FirstOrDefault(s => s.Key == "TemperatureTaskId")?.Value ?? DEFAULT_SICK_TASK;

                // A stored Guid.Empty text marks "no task" and becomes a null task id. The
                // comparison is on strings, so it matches only Guid.ToString() output as written
                // by SaveSickTemperatureTask. Malformed text makes new Guid throw FormatException.
                return temperatureTaskId != Guid.Empty.ToString() ? new Tuple<Guid, Guid?>(new Guid(temperatureProjectId), new Guid(temperatureTaskId)) : new Tuple<Guid, Guid?>(new Guid(temperatureProjectId), null);
            }
        }

        /// <summary>
        /// Saves the information about the sick temperature task.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="projectId">The task project identifier.</param>
        /// <param name="taskId">The task identifier (optional)</param>
        public void SaveSickTemperatureTask(ITellaLinConnection connection, Guid projectId, Guid? taskId)
        {
            this.TechLogService.LogMethodInvocation(this.GetType(), nameof(this.SaveSickTemperatureTask), projectId, taskId);
            AppSettingDbo temperatureProject = new AppSettingDbo()
            {
                Key = "TemperatureProjectId",
                Value = projectId.ToString(),
            };

            AppSettingDbo temperatureTask = new AppSettingDbo()
            {
                Key = "TemperatureTaskId",
                Value = taskId?.ToString() ?? Guid.Empty.ToString(),
            };

            this.Save(connection, temperatureProject);
            this.Save(connection, temperatureTask);
        }

        /// <summary>
        /// Saves the Karenzzeit for the evening.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="karenzzeit">The Karenzzeit in minutes.</param>
        public void SaveKarenzzeitBeiAbmeldung(ITellaLinConnection connection, int karenzzeit)
        {
            this.TechLogService.LogMethodInvocation(this.GetType(), nameof(this.SaveKarenzzeitBeiAbmeldung), karenzzeit);
            AppSettingDbo setting = new AppSettingDbo()
            {
                Key = "KarenzzeitBeiAbmeldung",
                Value = karenzzeit.ToString()
            };

            this.Save(connection, setting);
        }

        /// <summary>
        /// Saves the Karenzzeit for the morning.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="karenzzeit">The Karenzzeit in minutes.</param>
        public void SaveKarenzzeitBeiAnmeldung(ITellaLinConnection connection, int karenzzeit)
        {
            this.TechLogService.LogMethodInvocation(this.GetType(), nameof(this.SaveKarenzzeitBeiAnmeldung), karenzzeit);
            AppSettingDbo setting = new AppSettingDbo()
            {
                Key = "KarenzzeitBeiAnmeldung",
                Value = karenzzeit.ToString()
            };

            this.Save(connection, setting);
        }

        /// <summary>
        /// Saves the specified app setting into the database.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="appSetting">The app setting to save.</param>
        public void Save(ITellaLinConnection connection, IAppSetting appSetting)
        {
            this.TechLogService.LogMethodInvocation(this.GetType(), nameof(this.Save), appSetting);
            // The invocation is logged before this check, so a null setting is still logged.
            if (appSetting.IsNull())
            {
                throw new ArgumentNullException(nameof(appSetting));
            }

            IAppSetting setting;
            using (LinqProvider mapper = new LinqProvider(connection))
            {
                // An existing record for the key is reused and its value replaced. Otherwise a new
                // record carrying the caller's key is created. If duplicates exist, only the first
                // is read.
                setting = mapper.AppSettingDbos.FirstOrDefault(s => s.Key == appSetting.Key) ?? new AppSettingDbo()
                {
                    Key = appSetting.Key,
                };

                setting.Value = appSetting.Value;
            }

            using (Transaction transaction = new Transaction(this, connection))
            {
                // The found or new setting is typed as IAppSetting, so it is cloned into an
                // AppSettingDbo before FlatSave.
                var setting_p = ObjectHelper.Clone<AppSettingDbo, IAppSetting>(setting);
                transaction.Mapper.FlatSave(setting_p);

                transaction.Commit();
            }
        }
    }
}
