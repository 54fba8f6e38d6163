/*
 * Checks that the summary-locking dialog offers the months from the current one back to the oldest
 * calculated summary, and that OK locks the user up to the chosen month. It logs a user on, books
 * a project and calculates March 2024, then runs the dialog's own load and OK handlers by
 * reflection and reads the lock date from the summary service.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using PrilaVia.Utils;
using TellaLin.Business;
using TellaLin.CommonDialogs;
using TellaLin.Tests.Business;
using TellaLin.Tests.Programs;
using Xunit;

namespace TellaLin.Tests.Desktop
{
	[Collection("Kernel")]
	public class SummaryLockingDialogTests
	{
		[Fact]
		public void Ok_LocksTheUserUpToTheChosenMonthOfThoseShown()
		{
			var connection = ProgramTests.Database();
			var user = BusinessTests.LogOn(connection, "lena");
			BusinessTests.BookedProject(connection, user, 40, null);
			// Calculating March 2024 makes 31 March 2024 the oldest month the dialog offers.
			Factory.SummaryService.CalculateMonthlySummary(connection, user.Id, 3, 2024);

			using (var dialog = new SummaryLockingDialog(connection, user.Id))
			{
				// Its own Load handler; TellaLinForm's restores the window position through TelviLiaProvider, whose WPF members Mono can't load.
				dialog.BindingContext = new BindingContext();
				Invoke(dialog, "OnLoad", null, EventArgs.Empty);
				var months = (ComboBox)ProgramTests.Field(dialog, "cboLockUpTo");
				// The list starts at the last day of the current month and ends at 31 March 2024.
				Assert.Equal(TimeHelper.Today.LastDateInMonth(), (DateTime)months.Items[0]);
				Assert.Equal(new DateTime(2024, 3, 31), (DateTime)months.Items[months.Items.Count - 1]);

				// The last item, 31 March 2024, is chosen.
				months.SelectedIndex = months.Items.Count - 1;
				// Runs the OK handler directly, just as a click would.
				Invoke(dialog, "cmdOk_Click", null, EventArgs.Empty);

				Assert.Equal(DialogResult.OK, dialog.DialogResult);
			}
			// The lock date is read back from the summary service, not from the dialog.
			Factory.SummaryService.GetSummaryLocking(connection, user.Id, out var lockedUpTo);
			Assert.Equal(new DateTime(2024, 3, 31), lockedUpTo);
		}

		/// <summary>
		/// Finds a non-public instance method with an (object, EventArgs) signature by name and
		/// calls it; it throws if no such method exists.
		/// </summary>
		internal static void Invoke(object owner, string name, params object[] args) =>
			owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(object), typeof(EventArgs) }, null).Invoke(owner, args);
	}
}
