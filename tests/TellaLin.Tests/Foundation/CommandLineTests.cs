/*
 * Checks that a registered argument passes its value after the equals sign to its handler, and
 * that an unregistered one throws ArgException naming the whole argument.
 */
using PrilaVia.IO;
using Xunit;

namespace TellaLin.Tests.Foundation
{
	public class CommandLineTests
	{
		[Fact]
		public void ArgumentValueReachesHandlerAndUnknownArgumentThrows()
		{
			string principal = null;
			var commandLine = new CommandLine();
			commandLine.AddArgument("principal", value => principal = value, "/principal\tDefines the principal.");

			commandLine.ParseParameters(new[] { "/principal=jdoe" });
			var error = Assert.Throws<ArgException>(() => commandLine.ParseParameters(new[] { "/bogus=1" }));

			Assert.Equal("jdoe", principal);
			Assert.Equal("/bogus=1", error.Argument);
		}
	}
}
