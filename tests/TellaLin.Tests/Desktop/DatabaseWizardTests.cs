/*
 * Checks that the Access input fields, with no database file chosen, are invalid and give the
 * "NoDatabase" message.
 */
using TellaLin.Flow.OpenDatabase;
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
	}
}
