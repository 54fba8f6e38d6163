/*
 * Checks that values written to an ini-style settings file are read back from their own section,
 * and that a missing key returns the default.
 */
using System;
using System.IO;
using PrilaVia.Utils.Registry;
using Xunit;

namespace TellaLin.Tests.Foundation
{
	public class RegistryBaseTests
	{
		private class TestSection : RegistryBase
		{
			public TestSection(string file, string section) : base(Environment.SpecialFolder.ApplicationData, @"TellaLinTests\" + file, section, false) { }
		}

		[Fact]
		public void SettingWrittenIsReadBackPerSection()
		{
			// A fresh file name per run keeps runs apart; the finally block deletes the file.
			var file = Guid.NewGuid() + ".ini";
			var mail = new TestSection(file, "Mail");
			try
			{
				mail.SetValue("SmtpPort", 587);
				mail.SetValue("SmtpServer", "mail.example.org");
				// The same key in another section must leave Mail's 587 untouched.
				new TestSection(file, "ApplicationServer").SetValue("SmtpPort", 25);

				Assert.Equal(587, new TestSection(file, "Mail").GetValue("SmtpPort", 0));
				Assert.Equal("mail.example.org", mail.GetValue("SmtpServer", "localhost"));
				Assert.Equal("localhost", mail.GetValue("Missing", "localhost"));
			}
			finally
			{
				File.Delete(mail.FileName);
			}
		}
	}
}
