/*
 * Tests how proxy settings and recent database connections are stored. The proxy test points
 * XDG_CONFIG_HOME at a new temporary folder so that RegProxySettings writes its ini file there,
 * then restores the variable and deletes the folder. The connection test gives RegDatabaseEntries
 * a dictionary-backed IRegistry so the stored values can be inspected directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using TellaLin.Business.Client.Registry;
using TellaLin.Dao;
using Xunit;

namespace TellaLin.Tests.ClientServices
{
	public class RegistryJobTests
	{
		private class MemoryRegistry : IRegistry
		{
			public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
			/// <summary>
			/// A missing key yields the default. A stored value is cast to T, so reading it back as
			/// a different type throws InvalidCastException.
			/// </summary>
			public T GetValue<T>(string key, T defaultValue) => Values.TryGetValue(key, out var value) ? (T)value : defaultValue;
			public void SetValue<T>(string key, T value) => Values[key] = value;
		}

		[Fact]
		public void ProxySettingsAreWrittenToTheIniFileAndReadBackWithTheirPasswordEnciphered()
		{
			var config = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			var previous = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
			try
			{
				new RegProxySettings { UseProxySettings = true, ProxyHost = "proxy.example.org", ProxyPort = 3128, Domain = "CORP", User = "jdoe", Password = "s3cret" }.Save();

				// A new instance reads back from the file that Save wrote, not from the saved
				// object.
				var read = new RegProxySettings();
				var ini = File.ReadAllText(Path.Combine(config, "TellaLin", "TellaLin.ini"));

				Assert.Equal("s3cret", read.Password);
				Assert.Equal(new Uri("http://proxy.example.org:3128/"), ((WebProxy)read.Proxy).Address);
				Assert.Equal("jdoe", read.Credentials.UserName);
				Assert.Contains("[WebUpdate]", ini);
				// The Password property returns the plain text, but the file must not contain it.
				Assert.DoesNotContain("s3cret", ini);
			}
			finally
			{
				Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", previous);
				Directory.Delete(config, true);
			}
		}

		[Fact]
		public void DatabaseConnectionsAreKeptMostRecentFirstWithoutDuplicatesAndEnciphered()
		{
			var registry = new MemoryRegistry();
			var first = new TellaLinConnection("SQLITE;FILE=first.db");
			var second = new TellaLinConnection("SQLITE;FILE=second.db");

			new RegDatabaseEntries(first, registry).Save();
			new RegDatabaseEntries(second, registry).Save();
			// Saving the first connection again moves it to the front instead of adding a
			// duplicate, so the expected order is first, then second.
			new RegDatabaseEntries(first, registry).Save();
			var entries = new RegDatabaseEntries(registry);

			Assert.Equal(new[] { first.ConnectionString, second.ConnectionString }, entries.Connections);
			Assert.Equal(first.ConnectionString, entries.Connection);
			// The stored value differs from the plain connection string, which shows it is kept
			// enciphered.
			Assert.NotEqual(first.ConnectionString, registry.Values["Connection"]);
			// No timeout was ever saved, so 300 is the default.
			Assert.Equal(300, entries.DefaultSqlTimeout);
		}
	}
}
