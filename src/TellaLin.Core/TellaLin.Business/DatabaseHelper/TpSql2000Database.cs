/*
 * Wraps a SQL Server persister so that each insert and update is stamped with the current user by
 * an audit helper, SQL parameters are named and typed through the type mapper, and connection
 * failures can be retried. When an OnConnectionFailed handler is set, Connect calls with the same
 * settings are serialized through a static map of AutoResetEvents keyed by those settings, and a
 * failed connect asks the handler whether to try again. ExecuteSecureDbCall catches failures on a
 * connection that is no longer open, resets the shared event so other connectors wait, and calls
 * ReConnect with the settings stored by the last Connect. It then runs the command again. Connect
 * has to run first, because ReConnect and ExecuteSecureDbCall look up the event from those stored
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using PrilaVia.Data.SqlServer;
using PrilaVia.Utils.IoC;
using TellaLin.Common.DataAccess;
using TellaLin.Interfaces.Core;
using PrilaVia.Data;
using PrilaVia.Data.Internal;


namespace TellaLin.Business.DatabaseHelper
{
	public class TpSql2000Database : Sql2000Persister, ITpDatabase
	{
		// Initialize user id - to have one always 

		private Guid currentUserId = UserService.BackgroundUserId;
        /// <summary>
        /// Delegates to AuditTrailHelper with this database and returns only the Version of its
        /// result.
        /// </summary>
        public string GetLatestVersion(string softTitle)
        {
            return AuditTrailHelper.GetLatestVersion(this, softTitle).Version;
        }

		public string ServerVersion
		{
			// Gives an empty string before a connection exists; otherwise it casts the connection
			// to SqlConnection to read the server's version text.
			get { return Connection == null ? String.Empty : ((SqlConnection) Connection).ServerVersion; }
		}

		/// <summary>
		/// Shows the connection's data source, or the fixed "Sql Server" text when there is no
		/// connection.
		/// </summary>
		public override string ToString()
		{
			if (Connection != null)
			   return ((SqlConnection) Connection).DataSource;
			return "Sql Server";
		}

	    public Guid CurrentUserId
	    {
		    get { return currentUserId; }
		    // Guid.Empty is replaced with the background user id, so Insert and Update always pass
		    // a non-empty user to the audit helper.
		    set
		    {
			    if (value == Guid.Empty) value = UserService.BackgroundUserId;
				
			    currentUserId = value;
		    }
	    }

	    #region ISql2000Database Members

	    public string PrepareSql(string sqlToPrepare)
		{
			// Replaces each "Date()" with an expression for today at midnight: DATEDIFF counts the
			// whole days since day 0, and DATEADD adds them back to day 0, which drops the time of
			// day.
			return sqlToPrepare.Replace("Date()", "DATEADD(day, DATEDIFF(day, 0, Getdate()), 0)");      
		}

	    /// <summary>
	    /// Static, so all instances that connect with the same settings share one event;
	    /// WaitToConnect locks it before reading or adding.
	    /// </summary>
	    static readonly Dictionary<string, AutoResetEvent> connectionStates = new Dictionary<string, AutoResetEvent>();

        /// <summary>
        /// Settings from the last Connect call, used to rebuild the event key and to reconnect
        /// after a failure.
        /// </summary>
        String tpDatabase;
        String tpServer;
        String tpUser;
        String tpPassword;
        String tpAdditional;

        ConnectionFailed connectionFailed;

        /// <summary>
        /// While this is null, failures are rethrown with no waiting or retry. The handler gets a
        /// "server / database" label, the exception and the event; true means try again and false
        /// means give up.
        /// </summary>
        public ConnectionFailed OnConnectionFailed
        {
            get
            {
                return connectionFailed;
            }
            set
            {
                connectionFailed = value;
            }
        }

	    public ITypeMapper TypeMapper
	    {
		    get { return base.TypeMapper; }
	    }

	    public override void Update(string tableName, PersistentProperties fields, Dictionary<string, FieldDescription> fieldTemplates)
	    {
			// The audit fields are set on the field properties before the base update writes them,
			// so they go into the same statement.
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
		    object convertedValue = TypeMapper.ConvertValueToDbType(value);
		    var type = (SqlDbType) TypeMapper.GetEnumForDatabase(value.GetType(), metaInfo);

		    // The name comes from the running counter padded to two digits, so counter 7 gives
		    // "@p07" and 100 gives "@p100"; the counter is raised afterwards so the next parameter
		    // gets the next name.
		    var newParameter = new SqlParameter("@p" + numberOfParameter.ToString("00"), type) {Value = convertedValue};
		    parameters.Add(newParameter);
		    numberOfParameter++;

		    return newParameter;
	    }

	    #endregion

	    #region ISqlDatabase Members

	    public override void Connect(String database, String server, String additionalConnectionParameters)
	    {
            // May block here until another caller with the same settings has connected or given
            // up.
            AutoResetEvent resetEvent = WaitToConnect(database, server, String.Empty, String.Empty, additionalConnectionParameters);

            // Loops for as long as the handler asks for another try; on success the event is set
            // so the next waiting caller can go on.
            while (true)
                try
                {
                    tpDatabase = database;
                    tpServer = server;
                    tpUser = String.Empty;
                    tpPassword = String.Empty;
                    tpAdditional = additionalConnectionParameters;
                    base.Connect(database, server, additionalConnectionParameters);
                    if (resetEvent != null)
                        resetEvent.Set();
                    break;
                }
                catch (Exception exc)
                {
                    // Without a handler no event was taken, so the error goes straight up.
                    if (resetEvent == null)
                        throw;
                    if (!OnConnectionFailed(server + " / " + database, exc, resetEvent))
                    {
                        // The event is set before rethrowing so that callers waiting on the same
                        // key are released.
                        resetEvent.Set();
                        throw;
                    }
                }
	    }

        /// <summary>
        /// Same flow as the other overload, but it stores the user and password, which later makes
        /// ReConnect choose the overload with credentials.
        /// </summary>
        public override void Connect(String database, String server, String user, String password, String additionalConnectionParameters)
        {
            AutoResetEvent resetEvent = WaitToConnect(database, server, user, password, additionalConnectionParameters);

            while( true )
                try
                {
                    tpDatabase = database;
                    tpServer = server;
                    tpUser = user;
                    tpPassword = password;
                    tpAdditional = additionalConnectionParameters;
                    base.Connect(database, server, user, password, additionalConnectionParameters);
                    if (resetEvent != null)
                        resetEvent.Set();
                    break;
                }
                catch (Exception exc)
                {
                    if (resetEvent == null)
                        throw;
                    if (!OnConnectionFailed(server + " / " + database, exc, resetEvent))
                    {
                        resetEvent.Set();
                        throw;
                    }
                }
        }

        /// <summary>
        /// Returns null when no OnConnectionFailed handler is set, so Connect then neither waits
        /// nor retries. Otherwise callers sharing the same connection key are serialized: the event
        /// starts signaled, so the first caller passes and later ones wait until Set is called
        /// after a connect succeeds or is given up.
        /// </summary>
        AutoResetEvent WaitToConnect(String database, String server, String user, String password, String additionalConnectionParameters)
        {
            if (OnConnectionFailed == null)
                return null;
            String key = GetKey(database, server, user, password, additionalConnectionParameters);

            AutoResetEvent resetEvent;
            // The dictionary is static and shared across instances, so it is locked.
            lock (connectionStates)
            {
                if (!connectionStates.TryGetValue(key, out resetEvent))
                {
                    resetEvent = new AutoResetEvent(true);
                    connectionStates.Add(key, resetEvent);
                }
            }

            resetEvent.WaitOne();
            return resetEvent;
        }

        /// <summary>
        /// The settings are joined with commas, so a change in any one of them gives a separate
        /// event and separate serialization.
        /// </summary>
        String GetKey(String database, String server, String user, String password, String additionalConnectionParameters)
        {
            return database + "," + server + "," + user + "," + password + "," + additionalConnectionParameters;
        }

        public void ReConnect(String database, String server, String user, String password, String additionalConnectionParameters)
        {
            // The key comes from the stored settings, not from the arguments, so the reconnect
            // signals the same event that Connect registered.
            String key = GetKey(tpDatabase, tpServer, tpUser, tpPassword, tpAdditional);
            AutoResetEvent resetEvent = connectionStates[key];

            while (true)
                try
                {
                    // An empty user selects the connect without credentials, which matches the
                    // overload that stores String.Empty for the user.
                    if (user != String.Empty)
                        base.Connect(database, server, user, password, additionalConnectionParameters);
                    else
                        base.Connect(database, server, additionalConnectionParameters);
                    resetEvent.Set();
                    break;
                }
                catch (Exception exc)
                {
                    if (!OnConnectionFailed(server + " / " + database, exc, resetEvent))
                    {
                        resetEvent.Set();
                        throw;
                    }
                }
        }

		#endregion

	    protected override object ExecuteSecureDbCall(IDbCommand command, bool nonQuery)
		{
			while( true )
			{
				bool autonomous = false;
				try
				{
					// A leading "@" marks the command as autonomous. The marker is stripped before
					// the command runs, and any failure is logged and returns 0 instead of being
					// retried or thrown.
					if (command.CommandText.StartsWith("@"))
					{
						command.CommandText = command.CommandText.Substring(1);
						autonomous = true;
					}

					return base.ExecuteSecureDbCall(command, nonQuery);
				}
				catch( Exception ex )
				{
					if( autonomous )
					{
						IoC.TechLogService.LogException(GetType(), ex);
						return 0;
					}
					
					if( OnConnectionFailed == null )
						throw;

					// Only a connection that is no longer open starts a reconnect; errors on an
					// open connection are rethrown.
					if( Connection.State != ConnectionState.Open )
					{
						String key = GetKey(tpDatabase, tpServer, tpUser, tpPassword, tpAdditional);
						AutoResetEvent resetEvent = connectionStates[key];

						// Resetting the shared event makes other Connect callers with the same key
						// block in WaitToConnect until ReConnect succeeds, or the handler declines,
						// and it is set again.
						resetEvent.Reset();

						if( !OnConnectionFailed(tpServer + " / " + tpDatabase, ex, resetEvent) )
						{
							resetEvent.Set();
							throw;
						}
					}
					else
						throw;
				}

				// reconnect
				ReConnect(tpDatabase, tpServer, tpUser, tpPassword, tpAdditional);
				// The command is pointed at the current Connection so that the next pass of the
				// loop runs it on the connection ReConnect set up.
				command.Connection = Connection;
			}
		}
	}
}
