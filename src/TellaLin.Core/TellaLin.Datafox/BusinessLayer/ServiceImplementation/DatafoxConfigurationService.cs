/*
 * Gives Datafox settings and a few separate app settings a single entry point. Datafox settings go
 * to the configuration object, and everything else goes to the app-setting DAO, with no logic
 * added. Each call runs on the connection that the caller passes in.
 */
using System;
using TellaLin.Datafox.BusinessLayer.Interfaces;
using TellaLin.Datafox.DataAccessLayer.Database;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.BusinessLayer.ServiceImplementation
{
    public class DatafoxConfigurationService : IDatafoxConfigurationService
    {
        public DatafoxConfigurationService(IDatafoxConfiguration configuration, IAppSettingDao appSettingDao)
        {
            Configuration = configuration;
            AppSettingDao = appSettingDao;
        }

        protected IDatafoxConfiguration Configuration { get; private set; }

        protected IAppSettingDao AppSettingDao { get; private set; }

        public IDatafoxSettings LoadDatafoxSettings(ITellaLinConnection connection) => Configuration.LoadDatafoxSettings(connection);

        public void SaveDatafoxSettings(ITellaLinConnection connection, IDatafoxSettings settings) => Configuration.SaveDatafoxSettings(connection, settings);

        /// <summary>
        /// TimeTrackingService passes this value as the grace period to RoundLogonWithGracePeriod
        /// when a check-in is rounded; the check-out value is used the same way with
        /// RoundLogoffWithGracePeriod.
        /// </summary>
        public int GetKarenzzeitBeiAnmeldung(ITellaLinConnection connection) => AppSettingDao.GetKarenzzeitBeiAnmeldung(connection);

        public int GetKarenzzeitBeiAbmeldung(ITellaLinConnection connection) => AppSettingDao.GetKarenzzeitBeiAbmeldung(connection);

        public void SaveKarenzzeitBeiAbmeldung(ITellaLinConnection connection, int karenzzeit) => AppSettingDao.SaveKarenzzeitBeiAbmeldung(connection, karenzzeit);

        public void SaveKarenzzeitBeiAnmeldung(ITellaLinConnection connection, int karenzzeit) => AppSettingDao.SaveKarenzzeitBeiAnmeldung(connection, karenzzeit);

        /// <summary>
        /// Item1 is the project and Item2 the optional task that temperature bookings log into;
        /// TimeTrackingService turns a null task into Guid.Empty.
        /// </summary>
        public Tuple<Guid, Guid?> GetSickTemperatureTask(ITellaLinConnection connection) => AppSettingDao.GetSickTemperatureTask(connection);

        public void SaveSickTemperatureTask(ITellaLinConnection connection, Guid projectId, Guid? taskId) => AppSettingDao.SaveSickTemperatureTask(connection, projectId, taskId);

        /// <summary>
        /// The specific mail address comes back through the out parameter, alongside the sending
        /// mode.
        /// </summary>
        public InfoMailSending GetInfoMailSending(ITellaLinConnection connection, out string specificMail) => AppSettingDao.GetInfoMailSending(connection, out specificMail);

        public void SaveInfoMailSending(ITellaLinConnection connection, InfoMailSending infoMailSending, string specificMail) =>
            AppSettingDao.SaveInfoMailSending(connection, infoMailSending, specificMail);
    }
}
