using System;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// Represents AppSetting Data Access Object.
    /// </summary>
    public interface IAppSettingDao
    {
        /// <summary>
        /// Loads the value for KarenzzeitBeiAnmeldung from AppSettings.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <returns>KarenzzeitBeiAnmeldung as int.</returns>
        int GetKarenzzeitBeiAnmeldung(ITellaLinConnection connection);

        /// <summary>
        /// Loads the value for KarenzzeitBeiAbmeldung from AppSettings.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <returns>KarenzzeitBeiAbmeldung as int.</returns>
        int GetKarenzzeitBeiAbmeldung(ITellaLinConnection connection);

        /// <summary>
        /// Saves the KarenzzeitBeiAbmeldung to AppSettings.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="karenzzeit">The grace period.</param>
        void SaveKarenzzeitBeiAbmeldung(ITellaLinConnection connection, int karenzzeit);

        /// <summary>
        /// Saves the KarenzzeitBeiAnmeldung to AppSettings.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="karenzzeit">The grace period.</param>
        void SaveKarenzzeitBeiAnmeldung(ITellaLinConnection connection, int karenzzeit);

        /// <summary>
        /// Gets the task and project id for sick logins with temperature.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <returns>Tuple(projectId, taskId).</returns>
        Tuple<Guid, Guid?> GetSickTemperatureTask(ITellaLinConnection connection);

        /// <summary>
        /// Saves task, project ids for sick login with temperature.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="projectId"></param>
        /// <param name="taskId"></param>
        void SaveSickTemperatureTask(ITellaLinConnection connection, Guid projectId, Guid? taskId);

        /// <summary>
        /// Reads <see cref="InfoMailSending"/> and specific mail to send info mail to if <see cref="InfoMailSending.Specific"/>.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection"/>.</param>
        /// <param name="specificMail">This is the email to set to specific email.</param>
        /// <returns>Infomailsending as enum.</returns>
        InfoMailSending GetInfoMailSending(ITellaLinConnection connection, out string specificMail);

        /// <summary>
        /// Saves email settings for sending infomails to.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection"/>.</param>
        /// <param name="infoMailSending"><see cref="InfoMailSending"/>.</param>
        /// <param name="specificMail">Email address to send info mail to if <see cref="InfoMailSending.Specific"/> is chosen.</param>
        void SaveInfoMailSending(ITellaLinConnection connection, InfoMailSending infoMailSending, string specificMail);

        /// <summary>
        /// Persists the <see cref="IAppSetting" />.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="appSetting"><see cref="IAppSetting" />.</param>
        void Save(ITellaLinConnection connection, IAppSetting appSetting);
    }
}
