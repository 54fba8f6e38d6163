using TellaLin.Dao;
using TellaLin.Flow.OpenDatabase;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using Xunit;

namespace TellaLin.Tests.Desktop
{
	public class DatabaseWizardTests
	{
		[Fact]
		public void AccessFields_WithoutDatabaseFile_AreRefusedBeforeTheDatabaseIsAsked()
		{
			using (var fields = new AccessDatabaseInputFields())
			{
				Assert.False(fields.IsValid);
				Assert.Equal("NoDatabase", fields.ErrorMessage);
			}
		}

		[Fact]
		public void SqlFields_WithoutServer_AreRefused()
		{
			using (var fields = new SqlDatabaseInputFields())
			{
				fields.SetData(new TellaLinConnection { TpDatabaseType = TpDatabaseType.MariaDb, DatabaseName = "tellalin", UserName = "tp" });

				Assert.False(fields.IsValid);
				Assert.Equal("NoServer", fields.ErrorMessage);
			}
		}

		[Fact]
		public void SqlFields_StoreTheChosenEngine()
		{
			using (var fields = new SqlDatabaseInputFields())
			{
				fields.SetData(new TellaLinConnection { TpDatabaseType = TpDatabaseType.Sqlite, DatabaseFile = "/tmp/tellalin.db" });
				var connection = new TellaLinConnection();

				fields.StoreInHash(connection);

				Assert.Equal(TpDatabaseType.Sqlite, connection.TpDatabaseType);
				Assert.Equal("/tmp/tellalin.db", connection.DatabaseFile);
			}
		}
	}
}
