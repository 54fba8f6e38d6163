/*
 * Wraps a SQL Server persister so that inserts and updates are stamped with the current user
 * before saving, parameters are built as typed SqlParameters, and commands get a default timeout.
 * Connects keep the last settings and share one AutoResetEvent per distinct settings key across
 * all instances. When a failure callback is registered, connects with the same key run one at a
 * time, and a failed command on a closed connection asks the callback whether to retry. If it
 * agrees, ReConnect opens the connection again and the command is rerun with it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading;
using PrilaVia.Data;
using PrilaVia.Data.Internal;
using PrilaVia.Data.SqlServer;
using PrilaVia.Utils.IoC;
using TellaLin.Common.DataAccess;
using TellaLin.Interfaces.Core;
using TellaLin.Module.Infrastructure.Configuration;

namespace TellaLin.Business.DatabaseHelper
{
    public class TpSqlDatabase : SqlPersister, ITpDatabase
    {
        private Guid currentUserId = UserService.BackgroundUserId;

        /// <summary>
        /// Static, so the events are shared between instances and threads, keyed by GetKey; entries
        /// are added under the lock and never removed.
        /// </summary>
        private static readonly Dictionary<string, AutoResetEvent> connectionStates = new Dictionary<string, AutoResetEvent>();

        /// <summary>
        /// The settings from the last Connect; ExecuteSecureDbCall and ReConnect use them to find
        /// the shared event and to connect again.
        /// </summary>
        private string tpDatabase;
        private string tpServer;
        private string tpUser;
        private string tpPassword;
        private string tpAdditional;

        private ConnectionFailed connectionFailed;

        private readonly int timeout;

        public TpSqlDatabase()
        {
            // Used only for commands whose CommandTimeout is still null when they run.
            timeout = IoC.Kernel.Get<ITpBusinessConfiguration>().DefaultSqlTimeout;
            PersistSecurityInfo = true;
        }

        public string GetLatestVersion(string connectionString, string moduleKey)
        {
            return AuditTrailHelper.GetLatestVersion(this, connectionString, moduleKey).Version;
        }

        /// <summary>
        /// Even if rolling back or disposing throws, the error is passed to ErrorMessage, not
        /// rethrown, and Transaction always ends up null.
        /// </summary>
        public override void Rollback()
        {
            try {
                if(SqlTracer != null) {
                    SqlTracer.Rollback();
                }
                Transaction.Rollback();
                Transaction.Dispose();
                Transaction = null;
            } catch(Exception e) {
                ErrorMessage(e);
                try {
                    if(Transaction != null) {
                        Transaction.Dispose();
                    }
                    Transaction = null;
                } catch(Exception ex) {
                    ErrorMessage(ex);
                }
            } finally {
                Transaction = null;
            }
        }

        /// <summary>
        /// A ReliableSqlConnection is unwrapped through Current so that the version of the inner
        /// connection is read; it is empty when there is no connection.
        /// </summary>
        public string ServerVersion => ((Connection as DbConnection) ?? (Connection as ReliableSqlConnection)?.Current)?.ServerVersion ?? string.Empty;

        public override string ToString()
        {
            return ((Connection as DbConnection) ?? (Connection as ReliableSqlConnection)?.Current)?.DataSource ?? "Sql Server";
        }

        public Guid CurrentUserId
        {
            get { return currentUserId; }
            // Guid.Empty is mapped to the background user, so the audit stamps never get an empty
            // user id.
            set { currentUserId = (value != Guid.Empty) ? value : UserService.BackgroundUserId; }
        }

        public string PrepareSql(string sqlToPrepare)
        {
            // DATEDIFF counts whole days from day 0 and DATEADD adds them back, so a call at 14:30
            // gives midnight of the same day; each "Date()" in the text is replaced.
            return sqlToPrepare.Replace("Date()", "DATEADD(day, DATEDIFF(day, 0, Getdate()), 0)");
        }

        public ConnectionFailed OnConnectionFailed
        {
            get { return connectionFailed; }
            set { connectionFailed = value; }
        }

        public ITypeMapper TypeMapper
        {
            get { return base.TypeMapper; }
        }

        public override void Update(string tableName, PersistentProperties fields, Dictionary<string, FieldDescription> fieldTemplates)
        {
            // The user stamp is applied to the field values before the base class builds the
            // statement, so it is saved in the same write.
            AuditTrailHelper.Update(currentUserId, fields.FieldProperties);
            base.Update(tableName, fields, fieldTemplates);
        }

        public override object Insert(string tableName, PersistentProperties fields, Dictionary<string, FieldDescription> fieldTemplates)
        {
            AuditTrailHelper.Insert(currentUserId, fields.FieldProperties);
            return base.Insert(tableName, fields, fieldTemplates);
        }

        public override IDbDataParameter AddParameter(IDataParameterCollection parameters, ref int numberOfParameter, object value, PropertyMetaInfo metaInfo)
        {
            // The SqlDbType comes from the runtime type of the value, not of the converted value,
            // together with the meta info.
            object convertedValue = TypeMapper.ConvertValueToDbType(value);
            SqlDbType type = (SqlDbType)TypeMapper.GetEnumForDatabase(value.GetType(), metaInfo);
            // The name uses the running counter with two digits: counter 7 gives "@p07" and
            // counter 100 gives "@p100". The counter is then increased for the caller.
            IDbDataParameter parameter = new System.Data.SqlClient.SqlParameter("@p" + numberOfParameter.ToString("00"), type) {
                Value = convertedValue ?? DBNull.Value
            };
            parameters.Add(parameter);
            numberOfParameter++;
            return parameter;
        }

        public override void Connect(string database, string server, string additionalConnectionParameters = null)
        {
            // The fields are reset on each pass so that the stored settings match the attempt;
            // user and password are stored empty so GetKey and ReConnect pick the overload without
            // a login.
            AutoResetEvent connectionState = WaitToConnect(database, server, string.Empty, string.Empty, additionalConnectionParameters);
            while (true) {
                try {
                    tpDatabase = database;
                    tpServer = server;
                    tpUser = tpPassword = string.Empty;
                    tpAdditional = additionalConnectionParameters;
                    base.Connect(database, server, additionalConnectionParameters);
                    connectionState?.Set();
                    return;
                } catch(Exception ex) {
                    // When the callback returns true the loop tries again. Otherwise the event is
                    // set before rethrowing, so the next waiter with the same key is not blocked
                    // forever.
                    if(connectionState == null || OnConnectionFailed == null || !OnConnectionFailed(server + " / " + database, ex, connectionState)) {
                        connectionState?.Set();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Works like the overload without a login, but stores and passes user and password, which
        /// are also part of the key.
        /// </summary>
        public override void Connect(string database, string server, string user, string password, string additionalConnectionParameters = null)
        {
            AutoResetEvent connectionState = WaitToConnect(database, server, user, password, additionalConnectionParameters);
            while (true) {
                try {
                    tpDatabase = database;
                    tpServer = server;
                    tpUser = user;
                    tpPassword = password;
                    tpAdditional = additionalConnectionParameters;
                    base.Connect(database, server, user, password, additionalConnectionParameters);
                    connectionState?.Set();
                    return;
                } catch(Exception ex) {
                    if(connectionState == null || OnConnectionFailed == null || !OnConnectionFailed(server + " / " + database, ex, connectionState)) {
                        connectionState?.Set();
                        throw;
                    }
                }
            }
        }

        private AutoResetEvent WaitToConnect(string database, string server, string user, string password, string additionalConnectionParameters)
        {
            if(OnConnectionFailed == null) {
                return null;
            }
            string key = GetKey(database, server, user, password, additionalConnectionParameters);
            AutoResetEvent connectionState;
            lock(connectionStates) {
                if(!connectionStates.TryGetValue(key, out connectionState)) {
                    // Created signalled, so the first WaitOne passes. WaitOne then clears an
                    // AutoResetEvent, which makes connects with the same key run one at a time
                    // until Set.
                    connectionState = new AutoResetEvent(true);
                    connectionStates.Add(key, connectionState);
                }
            }
            // Blocks while a connection with the same key is marked as failed, until a finished
            // connect attempt or ReConnect sets the event again. Returns null without waiting when no
            // failure callback is registered, so the whole wait-and-retry path is skipped.
            connectionState.WaitOne();
            return connectionState;
        }

        private string GetKey(string database, string server, string user, string password, string additionalConnectionParameters)
        {
            // The password is part of the key, so settings that differ only in their login get
            // separate events.
            return $"{database},{server},{user},{password},{additionalConnectionParameters}";
        }

        /// <summary>
        /// The key is built from the stored settings, not from the arguments. The event it finds
        /// exists only if a Connect with a registered callback created it.
        /// </summary>
        public void ReConnect(string database, string server, string user, string password, string additionalConnectionParameters)
        {
            string key = GetKey(tpDatabase, tpServer, tpUser, tpPassword, tpAdditional);
            AutoResetEvent connectinonState = connectionStates[key];
            while (true) {
                try {
                    // An empty user chooses the overload without a login, matching how the first
                    // Connect with no login stored it.
                    if(user != string.Empty) {
                        base.Connect(database, server, user, password, additionalConnectionParameters);
                    } else {
                        base.Connect(database, server, additionalConnectionParameters);
                    }
                    connectinonState.Set();
                    return;
                } catch(Exception ex) {
                    // Each failed attempt asks the callback again. The loop retries for as long as
                    // it returns true.
                    if(OnConnectionFailed == null || !OnConnectionFailed(server + " / " + database, ex, connectinonState)) {
                        connectinonState.Set();
                        throw;
                    }
                }
            }
        }

        protected override object ExecuteSecureDbCall(IDbCommand command, bool nonQuery)
        {
            object result;
            while (true) {
                // Set on each pass, so only a command that still has the "@" prefix counts as
                // log-only.
                bool logonly = false;
                try {
                    if(CommandTimeout == null) {
                        command.CommandTimeout = timeout;
                    }
                    // A leading "@" marks a command whose failure is only logged: the marker is
                    // stripped and an error gives the result 0 instead of an exception.
                    if (command.CommandText.StartsWith("@")) {
                        command.CommandText = command.CommandText.Substring(1);
                        logonly = true;
                    }
                    result = base.ExecuteSecureDbCall(command, nonQuery);
                    break;
                } catch(Exception ex) {
                    if(logonly) {
                        IoC.TechLogService.LogException(GetType(), ex);
                        result = 0;
                        break;
                    }
                    // An error on a connection that is still open is treated as a command error
                    // and rethrown with no retry.
                    if(OnConnectionFailed == null || Connection.State == ConnectionState.Open) {
                        throw;
                    }
                    string key = GetKey(tpDatabase, tpServer, tpUser, tpPassword, tpAdditional);
                    AutoResetEvent connectionState = connectionStates[key];
                    // Resetting the shared event makes other connects with the same settings block
                    // in WaitToConnect until ReConnect succeeds, or the callback declines, and it is set again.
                    connectionState.Reset();
                    if (!OnConnectionFailed(tpServer + " / " + tpDatabase, ex, connectionState)) {
                        connectionState.Set();
                        throw;
                    }
                }
                // Reached only after the callback agreed to a retry. The command is rebound to the
                // new connection and the loop runs it again.
                ReConnect(tpDatabase, tpServer, tpUser, tpPassword, tpAdditional);
                command.Connection = Connection;
            }
            return result;
        }

        protected override void SavelyOpenConnection()
        {
            // Returning early keeps an already open connection from being opened a second time.
            if(Connection.State == ConnectionState.Open) {
                return;
            }
            try {
                Connection.Open();
                // Polls every 100 ms until the connection leaves the Connecting state.
                while(Connection.State == ConnectionState.Connecting) {
                    Thread.Sleep(100);
                }
            } catch {
                // Closed before rethrowing, so a failed open does not leave a half-open connection
                // behind.
                Connection.Close();
                throw;
            }
        }
    }
}
