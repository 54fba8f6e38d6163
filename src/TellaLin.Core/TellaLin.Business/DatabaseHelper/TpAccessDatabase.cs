/*
 * Persists records to an Access database through the base persister, stamping audit fields with
 * the current user before every insert and update, and rewriting named @parameters into positional
 * "?" markers. Connection attempts sharing the same file, password and extra parameters are
 * serialized through static AutoResetEvents, one per key. When a ConnectionFailed callback is set,
 * failed connects and commands that fail on a closed connection ask it whether to retry, and
 * ReConnect releases the waiting callers once it succeeds. Commands run with the configured
 * timeout, and a command whose text starts with "@" has its failure logged and turned into a
 * result of 0.
 */
using System;
using System.Collections.Generic;
using System.Data;

using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

using PrilaVia.Data;
using PrilaVia.Data.Access;
using PrilaVia.Data.Internal;

using TellaLin.Common.DataAccess;
using TellaLin.Interfaces;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.DatabaseProvider;
using TellaLin.Module.Infrastructure.Configuration;
using PrilaVia.Utils.IoC;
using Ninject;

namespace TellaLin.Business.DatabaseHelper
{
	public class TpAccessDatabase : AccessPersister, ITpDatabase
	{
		private string tpDatabase;
		private string tpPassword;
		private string tpAdditional;

		private ConnectionFailed connectionFailed;

		private Guid currentUserId = UserService.BackgroundUserId;
		private readonly int timeout;

	    public TpAccessDatabase()
	    {
	        timeout = IoC.Kernel.Get<ITpBusinessConfiguration>().DefaultSqlTimeout;
	    }

		public string GetLatestVersion(string connectionString, string moduleKey)
		{
			return AuditTrailHelper.GetLatestVersion(this, connectionString, moduleKey).Version;
		}

		public Guid CurrentUserId
		{
			get { return currentUserId; }
			// Guid.Empty falls back to the background user, so audit stamping always has a user
			// id.
			set { currentUserId = value != Guid.Empty ? value : UserService.BackgroundUserId; }
		}

		#region ITpDatabase Members

		public string PrepareSql(string sqlToPrepare)
		{
			string sql = sqlToPrepare;

			Regex re = new Regex(@"(?<placeholder>@\w+)", RegexOptions.Multiline);

			foreach (Match m in re.Matches(sql))
			{
				// The trailing \b stops @id from matching inside @idx, so "a=@id AND b=@idx"
				// becomes "a=? AND b=?"; a repeated name is replaced everywhere in the first pass,
				// and later passes find nothing more to replace.
				sql = Regex.Replace(sql, Regex.Escape(m.Groups["placeholder"].Value) + @"\b", "?");
			}
			
			return sql;
		}

		public ConnectionFailed OnConnectionFailed
		{
			get { return connectionFailed; }
			set { connectionFailed = value; }
		}

		#endregion

		#region IPersister Members

		public ITypeMapper TypeMapper
		{
			get { return base.TypeMapper; }
		}

		public override string ToString()
		{
			return DatabaseFile;
		}

		public override void Update(string tableName, PersistentProperties fields, Dictionary<string, FieldDescription> fieldTemplates)
		{
			// Audit fields are filled in before the base writes them, so the stamps land in the
			// same row write.
			AuditTrailHelper.Update(CurrentUserId, fields.FieldProperties);

			base.Update(tableName, fields, fieldTemplates);
		}

		public override object Insert(string tableName, PersistentProperties fields, Dictionary<string, FieldDescription> fieldTemplates)
		{
			AuditTrailHelper.Insert(CurrentUserId, fields.FieldProperties);

			return base.Insert(tableName, fields, fieldTemplates);
		}

		#endregion

		public override void Connect(string pDatabaseFile, string password, string additionalConnectionParameters)
		{
			// This blocks until the event for this key is signalled, and it is null when no
			// callback is set.
			AutoResetEvent state = WaitToConnect(pDatabaseFile, password, additionalConnectionParameters);

			while (true)
			{
				try
				{
					tpDatabase = pDatabaseFile;
					tpPassword = password;
					tpAdditional = additionalConnectionParameters;

					// A read-only file is rejected before connecting; the throw goes to the catch
					// below, where the callback may ask for a retry.
					if (File.Exists(pDatabaseFile) && (File.GetAttributes(pDatabaseFile) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
					{
						throw new DatabaseNotAvailableException(pDatabaseFile);
					}

					base.Connect(pDatabaseFile, password, additionalConnectionParameters);

					if (state != null)
					{
						// Signalling lets the next caller waiting on this key try to connect.
						state.Set();
					}

					break;
				}
				catch (Exception e)
				{
					if (state == null)
					{
						throw;
					}

					// A true result loops back to retry; false releases the waiters and rethrows.
					if (!OnConnectionFailed(tpDatabase, e, state))
					{
						state.Set();
						throw;
					}
				}
			}
		}

		/// <summary>
		/// The events are shared by all instances and stay in the dictionary once added.
		/// </summary>
		private static readonly Dictionary<string, AutoResetEvent> connectionStates = new Dictionary<string, AutoResetEvent>();

		private AutoResetEvent WaitToConnect(string database, string password, string additionalConnectionParameters)
		{
			if (OnConnectionFailed == null)
			{
				return null;
			}

			var key = GetKey(database, password, additionalConnectionParameters);

			AutoResetEvent state;
			// test state
			lock (connectionStates)
			{
				if (!connectionStates.TryGetValue(key, out state))
				{
					// The event starts signalled so the first caller passes, and WaitOne then
					// resets it automatically.
					state = new AutoResetEvent(true);
					connectionStates.Add(key, state);
				}
			}

			state.WaitOne();

			return state;
		}

		private string GetKey(string database, string password, string parameters)
		{
			return database + "," + password + "," + parameters;
		}

		public void ReConnect(string database, string password, string additionalConnectionParameters)
		{
			string key = GetKey(database, password, additionalConnectionParameters);

			// The indexer needs an entry made by WaitToConnect, which only happens when a callback
			// was set.
			AutoResetEvent state = connectionStates[key];

			while (true)
			{
				try
				{
					base.Connect(database, password, additionalConnectionParameters);
					state.Set();
					break;
				}
				catch (Exception e)
				{
					if (!OnConnectionFailed(database, e, state))
					{
						state.Set();
						throw;
					}
				}
			}
		}

		#region IDbCommandExecutor Members

		protected override object ExecuteSecureDbCall(IDbCommand command, bool nonQuery)
		{
			bool exOnNonQueryAllowed;
			while (true)
			{
				exOnNonQueryAllowed = false;
				try
				{
					command.CommandTimeout = timeout;

					// The "@" prefix marks a command whose failure is tolerated; it is stripped
					// before execution.
					if (command.CommandText.StartsWith("@"))
					{
						command.CommandText = command.CommandText.Substring(1);
						exOnNonQueryAllowed = true;
					}

					return base.ExecuteSecureDbCall(command, nonQuery);
				}
				catch (Exception exception)
				{
					if (exOnNonQueryAllowed)
					{
						IoC.TechLogService.LogException(GetType(), exception);
						// This returns 0 without retrying, whether or not the call was a
						// non-query.
						return 0;
					}

					if (OnConnectionFailed == null)
					{
						throw;
					}

					// Only a closed connection leads to the reconnect path; any other error is
					// rethrown.
					if (Connection.State != ConnectionState.Open)
					{
						string key = GetKey(tpDatabase, tpPassword, tpAdditional);
						AutoResetEvent state = connectionStates[key];
						// Resetting the shared event makes other Connect calls for the same key
						// block until ReConnect, or a declined retry, sets it again.
						state.Reset();
						if (!OnConnectionFailed(tpDatabase, exception, state))
						{
							state.Set();
							throw;
						}
					}
					else
					{
						throw;
					}
				}

				// ReConnect retries until it connects or the callback gives up, and the command is
				// then bound to the new connection and run again.
				ReConnect(tpDatabase, tpPassword, tpAdditional);
				command.Connection = Connection;
			}
		}

		#endregion
	}
}
