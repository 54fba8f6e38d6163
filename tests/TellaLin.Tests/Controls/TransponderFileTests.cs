/*
 * Round-trips one transponder through TransponderExportImportService: it is exported as CSV
 * clipboard data, written to a temporary file, and imported again while a second handle keeps that
 * file open.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PrilaVia.Utils;
using TellaLin.Business.Client;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Datafox.Client.Entities;
using TellaLin.Datafox.Entities;
using TellaLin.Enums.Core;
using TellaLin.Enums.Settings;
using Xunit;

namespace TellaLin.Tests.Controls
{
	public class TransponderFileTests
	{
		/// <summary>The transponder overview's export and import: the file is read while another program still holds it open.</summary>
		[Fact]
		public void ExportedTransponderFileIsImportedWhileHeldOpen()
		{
			var service = new TransponderExportImportService();
			// Every column is exported, so the import can restore each field.
			var columns = Enum.GetValues(typeof(TransponderColumn)).Cast<TransponderColumn>().ToList();
			var transponder = new TransponderDto { TransponderId = "04A1", User = new UserProfileDto { LogonName = "jdoe", UserName = "John Doe" } };
			var csv = (MemoryStream)service.CreateClipboardData(columns, new[] { transponder }, default(ViewingSystem), ClipboardCommand.All).GetData(DataFormats.CommaSeparatedValue);
			// The CSV stream is rewound before it is read, because it may be positioned at its
			// end.
			csv.Seek(0, SeekOrigin.Begin);
			var path = Path.GetTempFileName();
			// The file is written with Encoding.Default, the same encoding used to read it back,
			// so characters outside ASCII survive.
			File.WriteAllText(path, new StreamReader(csv).ReadToEnd(), Encoding.Default);

			// This handle stays open during the import, so ReadAllLinesUninterrupted has to open a
			// file that is already open with read-write sharing.
			using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
			{
				var imported = service.ImportData(path.ReadAllLinesUninterrupted(Encoding.Default)).Single();

				Assert.Equal("04A1", imported.TransponderId);
				Assert.Equal("jdoe", imported.User.LogonName);
				Assert.Equal("John Doe", imported.User.UserName);
			}

			// The delete comes after the handle is disposed; while it is open, Windows refuses to
			// delete the file.
			File.Delete(path);
		}
	}
}
