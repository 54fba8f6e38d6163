/*
 * Persister for SQLite that lets AuditTrailHelper stamp the current user into the fields before
 * each insert or update and then stores through SqlitePersister. PrepareSql hands native
 * statements to NativeSql.ForSqlite, and the latest version comes from AuditTrailHelper.
 */
using System;
using System.Collections.Generic;
using PrilaVia.Data;
using PrilaVia.Data.Internal;
using TellaLin.Common.DataAccess;
using TellaLin.Interfaces.Core;

namespace TellaLin.Business.DatabaseHelper
{
    /// <summary>
    /// A TellaLin database on SQLite: stamps the audit columns like TpSqlDatabase.
    /// </summary>
    public class TpSqliteDatabase : SqlitePersister, ITpDatabase
    {
        /// <summary>
        /// Starts as the background user, so writes made before a user is set are stamped with it.
        /// </summary>
        private Guid currentUserId = UserService.BackgroundUserId;

        public Guid CurrentUserId
        {
            get { return currentUserId; }
            // Setting Guid.Empty sets the background user instead, so no row gets an empty user.
            set { currentUserId = (value != Guid.Empty) ? value : UserService.BackgroundUserId; }
        }

        public ConnectionFailed OnConnectionFailed { get; set; }

        public string GetLatestVersion(string connectionString, string moduleKey)
        {
            // Returns the Version text of the helper's result.
            return AuditTrailHelper.GetLatestVersion(this, connectionString, moduleKey).Version;
        }

        public string PrepareSql(string sqlToPrepare)
        {
            return NativeSql.ForSqlite(sqlToPrepare);
        }

        public override void Update(string tableName, PersistentProperties fields, Dictionary<string, FieldDescription> fieldTemplates)
        {
            // The stamp must come before the base call, or the row would be written without it.
            AuditTrailHelper.Update(currentUserId, fields.FieldProperties);
            base.Update(tableName, fields, fieldTemplates);
        }

        public override object Insert(string tableName, PersistentProperties fields, Dictionary<string, FieldDescription> fieldTemplates)
        {
            // Stamped the same way as Update; the base result is passed back as it is.
            AuditTrailHelper.Insert(currentUserId, fields.FieldProperties);
            return base.Insert(tableName, fields, fieldTemplates);
        }
    }
}
