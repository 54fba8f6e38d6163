using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PrilaVia.Model.PublicHolidays;
using PrilaVia.Utils.IoC;
using TellaLin.Business;
using TellaLin.Business.Updates;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.TimeEntries;
using TellaLin.HolidayEditor;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.MVVM.Controller;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Profiles.Content;
using TellaLin.TelviLia.Content;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using Xunit;
using HolidayService = TellaLin.HolidayEditor.ClientHolidayService;

namespace TellaLin.Tests.Programs
{
    /// <summary>
    /// The three desktop programs through their own classes, on a file or an SQLite database; the WPF
    /// windows (logon, create profile) are not opened.
    /// </summary>
    public class ProgramTests
    {
        private static readonly object InitLock = new object();
        private static bool initialized;

        private static ITellaLinConnection Database()
        {
            lock (InitLock)
            {
                if (!initialized)
                    Factory.Init();
                initialized = true;
            }
            var connection = Factory.DatabaseProvider.CreateConnection();
            connection.TpDatabaseType = TpDatabaseType.Sqlite;
            connection.DatabaseFile = Path.Combine(Path.GetTempPath(), "tl-programs-" + Guid.NewGuid() + ".db");
            IoC.Kernel.Get<InitialDatabaseSetup>().DoUpdate(connection);
            return connection;
        }

        private static object Field(object owner, string name) =>
            owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        [Fact]
        public void HolidayEditorOpensAHolidayFileIntoItsTreeAndSavesItBack()
        {
            var original = Path.GetTempFileName();
            var saved = Path.GetTempFileName();
            var bavaria = new District { Name = "Bayern", OfficialHolidays = new List<IOfficialHoliday> { new FixHoliday { Name = "Neujahr", Day = 1, Month = 1 } } };
            var germany = new Country { Name = "Deutschland", Culture = "de-DE", Districts = new List<IDistrict> { bavaria } };
            var service = new HolidayService();
            service.SetHolidayDefinitionsToXml(original, new List<ICountry> { germany });

            using (var tree = new CountryTree())
            {
                tree.SetCountries(null, service.GetHolidayDefinitionsFromXml(original));
                service.SetHolidayDefinitionsToXml(saved, tree.GetCountries());
            }

            var country = service.GetHolidayDefinitionsFromXml(saved).Single();
            Assert.Equal("Deutschland", country.Name);
            var district = country.Districts.Single();
            Assert.Equal("Bayern", district.Name);
            Assert.Equal(new DateTime(2025, 1, 1), district.OfficialHolidays.Single(h => h.Name == "Neujahr").GetDate(2025));
        }

        private class TestKernel : Kernel
        {
            private readonly IEventAggregator aggregator = new EventAggregator();

            public override IEventAggregator EventAggregator => aggregator;

            public override IBaseController Controller => null;
        }

        private class CreateProfile : IHandleMessage<NavigateToCreateUserProfile>
        {
            public ITellaLinConnection Connection;

            public void Handle(NavigateToCreateUserProfile message)
            {
                Factory.UserService.SaveUser(Connection, Factory.UserService.CreateUser(Connection, "bert", Factory.ClientApplicationKeys, UserRights.User));
                message.DialogResult = true;
            }
        }

        [Fact]
        public void ProfileManagerListsAnAddedProfileAndDropsADeletedOne()
        {
            var connection = Database();
            Kernel.Instance = new TestKernel();
            var createProfile = new CreateProfile { Connection = connection };
            Kernel.Instance.EventAggregator.Subscribe(createProfile);
            using (var content = new ProfilesContent(connection))
            {
                content.CreateControl();
                content.OnAddUserProfile(this, EventArgs.Empty);

                var list = (ListView)Field(content, "userView");
                var item = list.Items.Cast<ListViewItem>().Single(i => i.Text == "bert");
                item.Selected = true;
                var answer = new System.Windows.Forms.Timer { Interval = 200 };
                answer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => f.DialogResult = DialogResult.Yes);
                answer.Start();
                content.OnDeleteUserProfiles(this, EventArgs.Empty);
                answer.Stop();

                Assert.DoesNotContain(list.Items.Cast<ListViewItem>(), i => i.Text == "bert");
            }
        }

        [Fact]
        public void MainClientTimeSheetShowsTheUsersEntriesOfTheDatabase()
        {
            var connection = Database();
            var user = Factory.UserService.SaveUser(connection, Factory.UserService.CreateUser(connection, "carla", Factory.ClientApplicationKeys, UserRights.User));
            var day = new DateTime(2024, 3, 4, 8, 0, 0);
            var ids = new[] { 0, 1 }.SelectMany(d => Factory.TimeEntryService.SaveTimeEntry(connection,
                new TimeEntryStub { UserId = user.Id, LogonTime = day.AddDays(d), LogoffTime = day.AddDays(d).AddHours(4), IsNew = true, Usage = TimeEntryType.Project }, out _))
                .Select(t => t.Id).ToList();

            using (var content = new FilteredListContent())
            {
                content.TimeEntries = Factory.TimeEntryService.LoadTimeEntries(connection, ids);

                var sheet = (ListView)Field(Field(content, "timeSheet"), "sheet");
                Assert.Equal(2, sheet.Items.Count);
                Assert.Equal(ids.OrderBy(i => i), content.TimeEntryIds.OrderBy(i => i));
            }
        }
    }
}
