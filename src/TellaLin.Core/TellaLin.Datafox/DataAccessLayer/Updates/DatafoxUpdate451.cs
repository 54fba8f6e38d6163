/*
 * Database update step for the Datafox module that applies only when the stored app version is
 * exactly "4.50". Its changes come from one SQL script per database type, with no post script and
 * no code step, and it targets version "4.51".
 */
namespace TellaLin.Datafox.DataAccessLayer.Updates
{
	using System;

	using TellaLin.Common.DataAccess;
	using TellaLin.Module.Infrastructure.DatabaseProvider;

	public class DatafoxUpdate451 : DatabaseUpdateBase
	{
		public DatafoxUpdate451(PrilaVia.Utils.Logging.ITechLogService techLogService)
			: base("Datafox", techLogService)
		{
		}

		/// <summary>
		/// If there is no app version (null), the update does not apply; any other version string,
		/// such as "4.49" or "4.51", also returns false.
		/// </summary>
		public override bool CheckUpdateVersion(string connection)
		{
			var conn = new TellaLinConnection(connection);
			var appVersion = this.GetAppVersion(conn);
			if (appVersion == null)
			{
				return false;
			}

			return appVersion.Version == "4.50";
		}

		protected override string GetSqlScript(TpDatabaseType dbType)
		{
			switch (dbType)
			{
				case TpDatabaseType.Access:
					return "DatafoxUpdate451.Access.sql";

				case TpDatabaseType.SqlServer:
					return "DatafoxUpdate451.SqlServer.sql";

				// MariaDB and SQLite get no script name, unlike the unknown types below, which
				// throw.
				case TpDatabaseType.MariaDb: case TpDatabaseType.Sqlite: return null;
				default:
					throw new ArgumentOutOfRangeException(nameof(dbType), dbType, "The given database type is not supported.");
			}
		}

		/// <summary>
		/// No post script for any database type.
		/// </summary>
		protected override string GetPostSqlScript(TpDatabaseType dbType)
		{
			return null;
		}

		protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
		{
			// do nothing, most of the things are coming from scripts
		}

		/// <summary>
		/// Matches the CURRENT_DB_VERSION of InitialDatabaseSetup.
		/// </summary>
		protected override string UpdateToVersion => "4.51";
	}
}
