using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Business;
using TellaLin.Business.Updates;
using TellaLin.CommonDialogs;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Security;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.TimeEntryLoggingService;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using Xunit;

namespace TellaLin.Tests.Desktop
{
	[Collection("Kernel")]
	public class SummaryLockingDialogTests
	{
		[Fact]
		public void Ok_LocksTheUserUpToTheChosenMonthOfThoseShown()
		{
			if (!IoC.Kernel.IsRegistered<ITimeEntryLoggingService>())
				Factory.Init();
			var connection = Factory.DatabaseProvider.CreateConnection();
			connection.TpDatabaseType = TpDatabaseType.Sqlite;
			connection.DatabaseFile = Path.Combine(Path.GetTempPath(), "tl-desktop-" + Guid.NewGuid() + ".db");
			IoC.Kernel.Get<InitialDatabaseSetup>().DoUpdate(connection);
			var created = Factory.UserService.CreateUser(connection, "lena", Factory.ClientApplicationKeys, UserRights.User);
			created.WorkModels.Add(Factory.WorkModelService.CreateWorkModel(new DateTime(2020, 1, 1), TimeSpan.FromHours(8)));
			var user = Factory.UserService.SaveUser(connection, created);
			var logon = (User)Factory.UserService.GetCurrentUser(connection, "lena");
			Thread.CurrentPrincipal = new TellaLinPrincipal(logon, new TellaLinIdentity(logon));
			connection.CurrentUserId = user.Id;
			var project = Factory.ProjectService.SaveProject(connection, new ProjectStub { ProjectName = "Intern" },
				new List<ITask> { new TaskStub { Description = "Verwaltung", WorktimeFactor = 1, CostFactor = 1, BudgetFactor = 1 } },
				new List<IProjectUserRelation> { new ProjectUserRelationStub { UserId = user.Id, IsAllowedToUseProject = true } });
			var task = Factory.ProjectService.LoadProject(connection, project.Id, default).TaskList.Single();
			var start = new DateTime(2024, 3, 5, 8, 0, 0);
			Factory.TimeEntryService.SaveTimeEntry(connection, new TimeEntryStub { UserId = user.Id, ProjectId = project.Id, TaskId = task.Id, LogonDate = start.Date, LogonTime = start, LogoffTime = start.AddHours(4), IsNew = true, Usage = TimeEntryType.Project, WorktimeFactor = 1, BudgetFactor = 1 }, out _);
			Factory.SummaryService.CalculateMonthlySummary(connection, user.Id, 3, 2024);

			using (var dialog = new SummaryLockingDialog(connection, user.Id))
			{
				// Its own Load handler; TellaLinForm's restores the window position through TelviLiaProvider, whose WPF members Mono can't load.
				dialog.BindingContext = new BindingContext();
				Invoke(dialog, "OnLoad", null, EventArgs.Empty);
				var months = (ComboBox)Field(dialog, "cboLockUpTo");
				Assert.Equal(TimeHelper.Today.LastDateInMonth(), (DateTime)months.Items[0]);
				Assert.Equal(new DateTime(2024, 3, 31), (DateTime)months.Items[months.Items.Count - 1]);

				months.SelectedIndex = months.Items.Count - 1;
				Invoke(dialog, "cmdOk_Click", null, EventArgs.Empty);

				Assert.Equal(DialogResult.OK, dialog.DialogResult);
			}
			Factory.SummaryService.GetSummaryLocking(connection, user.Id, out var lockedUpTo);
			Assert.Equal(new DateTime(2024, 3, 31), lockedUpTo);
		}

		private static object Field(object owner, string name) =>
			owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

		private static void Invoke(object owner, string name, params object[] args) =>
			owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(object), typeof(EventArgs) }, null).Invoke(owner, args);
	}
}
