using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TellaLin.Business;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Security;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.TelviLia.Content;
using Xunit;

namespace TellaLin.Tests.Programs
{
    /// <summary>
    /// The main client through its own classes on an SQLite database.
    /// </summary>
    [Collection("Kernel")]
    public class MainClientTests
    {
        [Fact(Skip = "The list reads the client settings through ITelviLiaProvider, whose members name WPF's Window: Mono cannot load it (TypeLoadException)")]
        public void MainClientTimeSheetShowsTheUsersEntriesOfTheDatabase()
        {
            var connection = ProgramTests.Database();
            var created = Factory.UserService.CreateUser(connection, "carla", Factory.ClientApplicationKeys, UserRights.User);
            created.WorkModels.Add(Factory.WorkModelService.CreateWorkModel(new DateTime(2020, 1, 1), TimeSpan.FromHours(8)));
            var user = Factory.UserService.SaveUser(connection, created);
            var logon = (User)Factory.UserService.GetCurrentUser(connection, "carla");
            Thread.CurrentPrincipal = new TellaLinPrincipal(logon, new TellaLinIdentity(logon));
            connection.CurrentUserId = user.Id;
            var project = Factory.ProjectService.SaveProject(connection, new ProjectStub { ProjectName = "Intern" },
                new List<ITask> { new TaskStub { Description = "Verwaltung", WorktimeFactor = 1, CostFactor = 1, BudgetFactor = 1 } },
                new List<IProjectUserRelation> { new ProjectUserRelationStub { UserId = user.Id, IsAllowedToUseProject = true } });
            var task = Factory.ProjectService.LoadProject(connection, project.Id, default).TaskList.Single();
            var day = new DateTime(2024, 3, 4, 8, 0, 0);
            var ids = new[] { 0, 1 }.SelectMany(d => Factory.TimeEntryService.SaveTimeEntry(connection,
                new TimeEntryStub { UserId = user.Id, ProjectId = project.Id, TaskId = task.Id, LogonDate = day.AddDays(d).Date, LogonTime = day.AddDays(d), LogoffTime = day.AddDays(d).AddHours(4), IsNew = true, Usage = TimeEntryType.Project, WorktimeFactor = 1, BudgetFactor = 1 }, out _))
                .Select(t => t.Id).ToList();

            TellaLin.Business.Client.TelviLiaProvider.InitBinding();
            using (var content = new FilteredListContent())
            {
                content.TimeEntries = Factory.TimeEntryService.LoadTimeEntries(connection, ids);

                var sheet = (ListView)ProgramTests.Field(ProgramTests.Field(content, "timeSheet"), "sheet");
                Assert.Equal(2, sheet.Items.Count);
                Assert.Equal(ids.OrderBy(i => i), content.TimeEntryIds.OrderBy(i => i));
            }
        }
    }
}
