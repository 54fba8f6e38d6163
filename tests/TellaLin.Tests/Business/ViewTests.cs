using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using PrilaVia.Utils.IoC;
using TellaLin.Business;
using TellaLin.Business.Updates;
using TellaLin.Dao.Groups;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Security;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.Groups;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.TimeEntryLoggingService;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using Xunit;

namespace TellaLin.Tests.Business
{
    /// <summary>
    /// The views of the schema scripts (coverage, project hours, project hours per user) read through
    /// the business methods; the derived classes pick MariaDB or SQLite.
    /// </summary>
    public abstract class ViewTests
    {
        private static readonly object InitLock = new object();

        protected ITellaLinConnection Connection { get; }

        protected abstract void Prepare(ITellaLinConnection connection);

        protected ViewTests()
        {
            lock (InitLock)
            {
                if (!IoC.Kernel.IsRegistered<ITimeEntryLoggingService>())
                    Factory.Init();
            }

            Connection = Factory.DatabaseProvider.CreateConnection();
            Prepare(Connection);
            IoC.Kernel.Get<InitialDatabaseSetup>().DoUpdate(Connection);
        }

        private IUser LogOn(string logonName, UserRights rights = UserRights.User)
        {
            var created = Factory.UserService.CreateUser(Connection, logonName, Factory.ClientApplicationKeys, rights);
            created.Rights = rights;
            created.WorkModels.Add(Factory.WorkModelService.CreateWorkModel(new DateTime(2020, 1, 1), TimeSpan.FromHours(8)));
            var user = Factory.UserService.SaveUser(Connection, created);
            var logon = (User)Factory.UserService.GetCurrentUser(Connection, logonName);
            Thread.CurrentPrincipal = new TellaLinPrincipal(logon, new TellaLinIdentity(logon));
            Connection.CurrentUserId = user.Id;
            return user;
        }

        /// <summary>A project with the given pools, the user its only member, and 4 hours the user booked on it.</summary>
        private IProject BookedProject(IUser user, double projectPool, double? personalPool)
        {
            var project = Factory.ProjectService.SaveProject(Connection, new ProjectStub { ProjectName = "Budget", MaxWorkingTime = projectPool },
                new List<ITask> { new TaskStub { Description = "Arbeit", WorktimeFactor = 1, CostFactor = 1, BudgetFactor = 1 } },
                new List<IProjectUserRelation> { new ProjectUserRelationStub { UserId = user.Id, IsAllowedToUseProject = true, MaxWorkingTime = personalPool } });
            var logon = new DateTime(2024, 3, 5, 8, 0, 0);
            Factory.TimeEntryService.SaveTimeEntry(Connection, new TimeEntryStub
            {
                UserId = user.Id, ProjectId = project.Id, TaskId = Factory.ProjectService.LoadProject(Connection, project.Id, default).TaskList.Single().Id,
                LogonDate = logon.Date, LogonTime = logon, LogoffTime = logon.AddHours(4), IsNew = true, Usage = TimeEntryType.Project, WorktimeFactor = 1, BudgetFactor = 1
            }, out _);
            return project;
        }

        [Fact]
        public void TeamLeaderAndGroupAdministratorLeadAMember()
        {
            var leader = LogOn("lena", UserRights.Manager);
            var admin = LogOn("adam");
            var member = LogOn("mia");
            var team = new UserGroup { GroupName = "Team A", GroupType = GroupType.Team, GroupLeaderId = leader.Id };
            team.GroupMembers = new List<UserGroupMember>
            {
                new UserGroupMember { UserGroupId = team.Id, UserId = member.Id, GroupType = GroupType.Team, MemberType = GroupMemberType.Fix },
                new UserGroupMember { UserGroupId = team.Id, UserId = admin.Id, GroupType = GroupType.Team, MemberType = GroupMemberType.Administrator }
            };
            Factory.UserGroupService.SaveUserGroup(Connection, team);

            var leaders = Factory.UserService.GetLeaders(Connection, new[] { member.Id });

            Assert.All(leaders, l => Assert.Equal(member.Id, l.UserId));
            Assert.Equal(new[] { Tuple.Create(admin.Id, UserRights.User), Tuple.Create(leader.Id, UserRights.Manager) }.OrderBy(t => t.Item1),
                leaders.Select(l => Tuple.Create(l.LeaderId, l.LeaderRights)).OrderBy(t => t.Item1));
        }

        [Fact]
        public void ProjectOverviewAddsThePoolsAndTheBookedHours()
        {
            var user = LogOn("paul");
            var project = BookedProject(user, 40, 10);

            var overview = Factory.ProjectService.GetProjectTimeOverview(Connection, new[] { project.Id }).Single();

            Assert.Equal(project.Id, overview.ProjectId);
            Assert.Equal(new[] { 40, 10, 50, 4, 46.0 }, new[] { overview.SharedPool, overview.PrivatePool, overview.ScheduledWork, overview.HoursWorked, overview.AvailableWork });
        }

        [Fact]
        public void MemberOfTheSharedPoolCannotBookBeyondWhatIsLeft()
        {
            var user = LogOn("pia");
            var project = BookedProject(user, 5, null);

            var time = Factory.ProjectService.GetProjectTimes(Connection, new[] { project.Id }, new[] { user.Id }).Single();

            Assert.Equal("S", time.PoolType);
            Assert.Equal(new[] { 5, 4, 1.0 }, new[] { time.ScheduledWork, time.HoursWorked, time.AvailableWork });
            Assert.Throws<ProjectMaxTimeExceededException>(() => Factory.ProjectService.CheckProjectMaxWorkingTime(Connection, project.Id, user.Id, null, 2));
        }
    }

    [Collection("Kernel")]
    public class SqliteViewTests : ViewTests
    {
        protected override void Prepare(ITellaLinConnection connection)
        {
            connection.TpDatabaseType = TpDatabaseType.Sqlite;
            connection.DatabaseFile = Path.Combine(Path.GetTempPath(), "tl-views-" + Guid.NewGuid() + ".db");
        }
    }

    [Collection("Kernel")]
    public class MariaDbViewTests : ViewTests
    {
        private const string Database = "tl_view_tests";

        protected override void Prepare(ITellaLinConnection connection)
        {
            TellaLin.Tests.Data.MariaDbObjectMapperTests.Root($"DROP DATABASE IF EXISTS {Database}; CREATE DATABASE {Database}; " +
                                                             "CREATE USER IF NOT EXISTS 'tl_data'@'127.0.0.1' IDENTIFIED BY 'tl_data_pw'; " +
                                                             $"GRANT ALL ON {Database}.* TO 'tl_data'@'127.0.0.1';");
            connection.TpDatabaseType = TpDatabaseType.MariaDb;
            connection.ServerName = "127.0.0.1";
            connection.DatabaseName = Database;
            connection.UserName = "tl_data";
            connection.Password = "tl_data_pw";
        }
    }
}
