/*
 * Checks that a localized form takes its caption and the text of a nested button from an ini file
 * in the localization directory. The file is named after the source given to the base constructor,
 * its section after the form's Name, and the button key joins the panel and button names with an
 * underscore.
 */
using System;
using System.IO;
using System.Windows.Forms;
using PrilaVia.Utils.Localization;
using TellaLin.Locale;
using Xunit;

namespace TellaLin.Tests.Desktop
{
	public class LocalizedFormTests
	{
		private class OrderForm : LocalizedForm
		{
			public readonly Button Ok = new Button { Name = "cmdOk", Text = "OK" };

			/// <summary>
			/// "DesktopTests" selects DesktopTests.ini in the localization base directory.
			/// </summary>
			public OrderForm() : base("DesktopTests")
			{
				var panel = new Panel { Name = "buttons" };
				panel.Controls.Add(Ok);
				Controls.Add(panel);
				// The form's Name selects the [OrderForm] section of the ini file.
				Name = "OrderForm";
				Text = "Order";
			}
		}

		[Fact]
		public void Load_TakesTextsFromItsLocalizationSource()
		{
			var directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(directory);
			// The key buttons_cmdOk is the panel's name and the button's name joined by an
			// underscore.
			File.WriteAllText(Path.Combine(directory, "DesktopTests.ini"), "[OrderForm]\nText=Bestellung\nbuttons_cmdOk=Übernehmen\n");
			// A static setting, so it stays in effect after this test ends.
			Localization.BaseDirectoryReader = directory;

			using (var form = new OrderForm())
			{
				// Showing the form runs its Load, which applies the texts.
				form.Show();

				Assert.Equal("Bestellung", form.Text);
				Assert.Equal("Übernehmen", form.Ok.Text);
			}
		}
	}
}
