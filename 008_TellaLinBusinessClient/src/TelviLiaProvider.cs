/*
 * Reads and writes client-side settings (time sheet columns, form positions and the default
 * database connection), building a new Reg* object on every call and using its constructor, Save,
 * WriteEntries or ReadEntries to reach the stored values. Every public method except
 * SetDefaultConnection first records its invocation with TechLogService. On the connection read
 * path, the connection string is logged only after MaskPassword has replaced any password or pwd
 * value, so that value does not reach the log.
 */
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TellaLin.Interfaces;
using TellaLin.Registry;
using PrilaVia.Data.Util;
using TellaLin.Dao;
using TellaLin.Facade.Factory;
using TellaLin.Interfaces.Core;
using TellaLin.UIDataModel;
using System.Security.Permissions;

namespace TellaLin.Business.Client
{
    public class TelviLiaProvider : ClientServiceBase, ITelviLiaProvider, ITellaLinService
    {
        /// <summary>
        /// Gets the time sheet columns.
        /// </summary>
        /// <returns></returns>
        public TimeSheetColumns GetTimeSheetColumns()
        {
            TechLogService.LogMethodInvocation(GetType(), "GetTimeSheetColumns");
            // No instance is kept between calls, so each read goes through a new
            // RegTimeSheetSettings.
            return new RegTimeSheetSettings().Columns;
        }

        /// <summary>
        /// Sets the time sheet columns.
        /// </summary>
        /// <param name="columns">The columns.</param>
        public void SetTimeSheetColumns(TimeSheetColumns columns)
        {
            TechLogService.LogMethodInvocation(GetType(), "SetTimeSheetColumns");
            var regTimeSheetSettings = new RegTimeSheetSettings(columns);
            regTimeSheetSettings.Save();
        }

        /// <summary>
        /// Saves the form object memory.
        /// </summary>
        /// <param name="form">The form.</param>
        public void SaveFormPositioning(Form form)
        {
            // Reading form.Name for the log means a null form throws here, before any positioning
            // entries are touched.
            TechLogService.LogMethodInvocation(GetType(), "SaveFormPositioning", form.Name);
            var regObj = new RegFormPositioning(form);
            regObj.WriteEntries();
        }

        /// <summary>
        /// Restores the form object memory.
        /// </summary>
        /// <param name="form">The form.</param>
        public void RestoreFormPositioning(Form form)
        {
            TechLogService.LogMethodInvocation(GetType(), "RestoreFormPositioning", form.Name);
            var regObj = new RegFormPositioning(form);
            regObj.ReadEntries();
        }

        /// <summary>
        /// Sets the default connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        [PrincipalPermission(SecurityAction.Demand, Role = "View")]
        public void SetDefaultConnection(TellaLinConnection connection)
        {
            // The PrincipalPermission demand is checked before this body runs, so a caller whose
            // current principal lacks the View role gets a SecurityException and nothing is saved.
            var regObj = new RegDatabaseEntries(connection);
            regObj.Save();
        }

        /// <summary>
        /// Gets the default connection.
        /// </summary>
        /// <returns></returns>
        public TellaLinConnection GetDefaultConnection()
        {
            TechLogService.LogMethodInvocation(GetType(), "GetDefaultConnection", null);

            var regObj = new RegDatabaseEntries();
            var c = regObj.Connection;
            // The returned object's version is always overwritten with this fixed value, whatever
            // the registry entries held.
            c.DatabaseVersion = 1.91;
            // Only the masked text goes to the log; the returned connection keeps its real
            // connection string.
            TechLogService.LogFieldContent(GetType(), "ConnectionString", MaskPassword(c.ConnectionString));
            return c;
        }

        /// <summary>
        /// Hides password values within a connection string.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <returns></returns>
        private static string MaskPassword(string connectionString)
        {
            // Null and empty strings come back unchanged, which also keeps Regex.Replace from
            // being handed null.
            if (string.IsNullOrEmpty(connectionString))
                return connectionString;
            // Matches a password or pwd key case-insensitively, any spaces around the equals sign,
            // and everything up to the next semicolon; for example "Server=a; PWD = x1;" becomes
            // "Server=a; PWD=*****;", keeping the key's original casing.
            return Regex.Replace(connectionString, @"(?i)(password|pwd)\s*=\s*[^;]*", "$1=*****");
        }
    }
}
