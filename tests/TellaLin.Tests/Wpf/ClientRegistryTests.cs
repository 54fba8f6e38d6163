/*
 * Checks that ClientRegistry keeps a password only when the user is to be remembered, and then not
 * as plain text. Every section is an in-memory registry; the logon section is passed fourth and
 * kept by the test so it can read the stored value directly.
 */
using PrilaVia.Utils.Registry;
using TellaLin.Wpf.Common.UI.Configuration;
using Xunit;

namespace TellaLin.Tests.Wpf
{
	public class ClientRegistryTests
	{
		private static ClientRegistry Create(IRegistry logonSection) =>
			new ClientRegistry(new InMemoryRegistry(), new InMemoryRegistry(), new InMemoryRegistry(), logonSection, new InMemoryRegistry());

		[Fact]
		public void ARememberedPasswordIsStoredEncryptedAndReadBack()
		{
			var logon = new InMemoryRegistry();
			var registry = Create(logon);

			// RememberUser is set first, since without it no password is kept.
			registry.RememberUser = true;
			registry.Password = "Secret1";

			// The raw stored value differs from the password, yet the property returns the plain
			// text.
			Assert.NotEqual("Secret1", logon.GetValue("Password", string.Empty));
			Assert.Equal("Secret1", registry.Password);
		}

		[Fact]
		public void WithoutRememberUserNoPasswordIsKept()
		{
			var registry = Create(new InMemoryRegistry());

			registry.Password = "Secret1";

			Assert.Equal(string.Empty, registry.Password);
		}
	}
}
