using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Moq;
using PrilaVia.Utils.IoC;
using TellaLin.ClientInterfaces.ConfigurationProvider;
using TellaLin.CommonDialogs;
using TellaLin.Dao;
using TellaLin.Dao.Users;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.UserService;
using Xunit;

namespace TellaLin.Tests.Desktop
{
	public class SummaryLockingDialogTests
	{
		[Fact]
		public void Ok_LocksTheUserUpToTheChosenMonthOfThoseShown()
		{
			var connection = new TellaLinConnection();
			var userId = Guid.NewGuid();
			var user = new Mock<IUser>();
			user.SetupGet(u => u.Id).Returns(userId);
			user.SetupGet(u => u.SaveAsName).Returns("Meier");
			var users = new Mock<IUserService>();
			users.Setup(s => s.LoadUser(connection, userId)).Returns(user.Object);
			var summaries = new Mock<ISummaryService>();
			DateTime? lockedUpTo = new DateTime(2024, 1, 1);
			var months = new List<DateTime> { new DateTime(2024, 3, 1), new DateTime(2024, 2, 1), new DateTime(2024, 1, 1) };
			summaries.Setup(s => s.GetSummaryLocking(connection, userId, out lockedUpTo)).Returns(months);
			IoC.Kernel.Rebind<IUserService>().ToConstant(users.Object);
			IoC.Kernel.Rebind<ISummaryService>().ToConstant(summaries.Object);
			IoC.Kernel.Rebind<ITelviLiaProvider>().ToConstant(new Mock<ITelviLiaProvider>().Object);

			using (var dialog = new SummaryLockingDialog(connection, userId))
			{
				dialog.Show();
				var months_ = (ComboBox)Field(dialog, "cboLockUpTo");
				Assert.Equal(3, months_.Items.Count);
				Assert.Equal(new DateTime(2024, 1, 1), months_.SelectedItem);

				months_.SelectedIndex = 1;
				((Button)Field(dialog, "cmdOk")).PerformClick();

				summaries.Verify(s => s.SetSummaryLocking(connection, userId, new DateTime(2024, 2, 1)));
				Assert.Equal(DialogResult.OK, dialog.DialogResult);
			}
		}

		private static object Field(object owner, string name)
		{
			return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}
	}
}
