/*
 * Drives the holiday editor's main form, holiday view and country tree, and the profile manager's
 * pages. Private fields, handlers and methods are reached by reflection, on temporary XML files or
 * fresh SQLite databases. Database gives each test its own new database after setting up the
 * shared Factory once. Field reads private instance fields. RunWithFile lets menu handlers that
 * open a file dialog run unattended by confirming the dialog from a timer. Several tests change
 * IoC bindings, the thread principal or Kernel.Instance, which are shared by the whole process;
 * the Kernel collection keeps xUnit from running these tests in parallel with each other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PrilaVia.Model.PublicHolidays;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Localization;
using TellaLin.Business;
using TellaLin.Business.Updates;
using TellaLin.CommonDialogs.Common.Controls;
using TellaLin.CommonDialogs.Option.Controls;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Dao.Security;
using TellaLin.Dao.Settings;
using TellaLin.Dao.Users;
using TellaLin.Enums.Settings;
using TellaLin.Enums.Users;
using TellaLin.HolidayEditor;
using TellaLin.Interfaces.TimeEntryLoggingService;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.MVVM.Controller;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Profiles.Content;
using TellaLin.Tests.Business;
using TellaLin.Wpf.Common.UI.NavigationEvents;
using Xunit;
using HolidayService = TellaLin.HolidayEditor.ClientHolidayService;

namespace TellaLin.Tests.Programs
{
    /// <summary>
    /// The holiday editor and the profile manager through their own classes, on a file or an SQLite
    /// database; the WPF windows (logon, create profile) are not opened.
    /// </summary>
    [Collection("Kernel")]
    public class ProgramTests
    {
        /// <summary>
        /// Serializes the check-and-initialize step, so two tests starting together cannot both
        /// call Factory.Init.
        /// </summary>
        private static readonly object InitLock = new object();

        internal static ITellaLinConnection Database()
        {
            lock (InitLock)
            {
                // A registered ITimeEntryLoggingService serves as the sign that Factory.Init has
                // already run, so only the first call initializes.
                if (!IoC.Kernel.IsRegistered<ITimeEntryLoggingService>())
                    Factory.Init();
            }
            // Each call gets a separate SQLite file with a GUID name in the temp folder, so no two
            // tests share data.
            var connection = Factory.DatabaseProvider.CreateConnection();
            connection.TpDatabaseType = TpDatabaseType.Sqlite;
            connection.DatabaseFile = Path.Combine(Path.GetTempPath(), "tl-programs-" + Guid.NewGuid() + ".db");
            // The schema is created on the new file before the connection is handed out.
            IoC.Kernel.Get<InitialDatabaseSetup>().DoUpdate(connection);
            return connection;
        }

        /// <summary>
        /// GetField returns null when the runtime type declares no such non-public field, so a
        /// wrong name fails here with a NullReferenceException. Private fields of base classes are
        /// not found.
        /// </summary>
        internal static object Field(object owner, string name) =>
            owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        /// <summary>
        /// Fills the file dialog held in the form's field, then runs the menu handler; the dialog is
        /// confirmed from a timer once it is open.
        /// </summary>
        private static void RunWithFile(Form form, string dialog, string file, string handler)
        {
            ((FileDialog)Field(form, dialog)).FileName = file;
            // A Windows Forms timer ticks through the UI message loop, which keeps running inside
            // a modal dialog. Its ticks therefore still arrive while the handler below is blocked
            // showing the dialog.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // Looks for a shown modal form that has an accept button; until one appears, the
                // tick does nothing and the next tick tries again.
                var open = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.AcceptButton != null);
                if (open == null)
                    return;
                // The timer is stopped before clicking, so the same dialog is not confirmed twice.
                timer.Stop();
                // The click is posted to run after the tick handler returns, not inside it.
                open.BeginInvoke(new Action(() => open.AcceptButton.PerformClick()));
            };
            timer.Start();
            // The handler is called with a sender and empty event arguments, as an event would
            // call it. It returns once the dialog has been confirmed and the file handled.
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
            // Stopping again covers a handler that never opened a dialog, so the timer cannot act
            // on forms opened later.
            timer.Stop();
        }

        [Fact]
        public void HolidayEditorOpensAHolidayFileAndSavesItBack()
        {
            // GetTempFileName creates an empty file, which the service then overwrites with the
            // definitions.
            var original = Path.GetTempFileName();
            var saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            var bavaria = new District { Name = "Bayern", OfficialHolidays = new List<IOfficialHoliday> { new FixHoliday { Name = "Neujahr", Day = 1, Month = 1 } } };
            var germany = new Country { Name = "Deutschland", Culture = "de-DE", Districts = new List<IDistrict> { bavaria } };
            // Binds the holiday service in the kernel, which must happen before the Get below.
            HolidayService.InitBinding();
            var service = IoC.Kernel.Get<IClientHolidayService>();
            service.SetHolidayDefinitionsToXml(original, new List<ICountry> { germany });

            // Set before the form is created, so its texts are looked up in the locale folder next
            // to the editor's assembly.
            Localization.BaseDirectoryReader = Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "locale");
            using (var form = new MainForm { LocalizationSource = "TellaLin.HolidayEditor" })
            {
                // The file is opened and then saved through the form's own dialogs; the save
                // target is a new path that does not exist yet.
                RunWithFile(form, "openDialog", original, "privateOpenXML");
                RunWithFile(form, "saveDialog", saved, "privateSaveXML");
            }

            // Single also asserts that exactly one country came back. A fixed holiday of day 1,
            // month 1 evaluated for 2025 must give the first day of that year.
            var country = service.GetHolidayDefinitionsFromXml(saved).Single();
            Assert.Equal("Deutschland", country.Name);
            var district = country.Districts.Single();
            Assert.Equal("Bayern", district.Name);
            Assert.Equal(new DateTime(2025, 1, 1), district.OfficialHolidays.Single(h => h.Name == "Neujahr").GetDate(2025));
        }

        [Fact]
        public void HolidayEditorSavesTheOpenedCountriesToTheDatabase()
        {
            var connection = Database();
            var file = Path.GetTempFileName();
            HolidayService.InitBinding();
            IoC.Kernel.Get<IClientHolidayService>().SetHolidayDefinitionsToXml(file, new List<ICountry> { new Country { Name = "Österreich", Culture = "de-AT", Districts = new List<IDistrict> { new District { Name = "Tirol", OfficialHolidays = new List<IOfficialHoliday> { new FixHoliday { Name = "Staatsfeiertag", Day = 1, Month = 5 } } } } } });

            Localization.BaseDirectoryReader = Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "locale");
            // The form is given the connection so that saving to the database has a target.
            using (var form = new MainForm { LocalizationSource = "TellaLin.HolidayEditor", Connection = connection })
            {
                RunWithFile(form, "openDialog", file, "privateOpenXML");
                // Saving to the database opens no file dialog, so the handler is invoked directly
                // instead of through RunWithFile.
                form.GetType().GetMethod("privateSaveDb", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
            }

            // The country is picked by name rather than taking Single over every country read
            // back.
            var district = Factory.HolidayService.GetHolidayDefinitionsFromDb(connection).Single(c => c.Name == "Österreich").Districts.Single();
            Assert.Equal("Tirol", district.Name);
            // The fixed holiday of day 1, month 5 must give that day in 2025.
            Assert.Equal(new DateTime(2025, 5, 1), district.OfficialHolidays.Single().GetDate(2025));
        }

        /// <summary>
        /// The editor's holiday list: a holiday pasted into another district is an unsaved change, which closing asks to
        /// save; one dropped while no district is shown stays in its own district.
        /// </summary>
        [Fact]
        public void HolidayEditorKeepsPastedAndDroppedHolidays()
        {
            var file = Path.GetTempFileName();
            var bavaria = new District { Name = "Bayern", OfficialHolidays = new List<IOfficialHoliday> { new FixHoliday { Name = "Heilige Drei Könige", Day = 6, Month = 1 } } };
            // Berlin starts with no holidays, so after the paste it must hold exactly the one
            // copied holiday.
            var berlin = new District { Name = "Berlin", OfficialHolidays = new List<IOfficialHoliday>() };
            HolidayService.InitBinding();
            IoC.Kernel.Get<IClientHolidayService>().SetHolidayDefinitionsToXml(file, new List<ICountry> { new Country { Name = "Deutschland", Culture = "de-DE", Districts = new List<IDistrict> { bavaria, berlin } } });

            Localization.BaseDirectoryReader = Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "locale");
            using (var form = new MainForm { LocalizationSource = "TellaLin.HolidayEditor" })
            {
                RunWithFile(form, "openDialog", file, "privateOpenXML");
                var view = (HolidayView)Field(form, "holidayView");
                var country = ((CountryTree)Field(form, "countryTree")).GetCountries().Single();
                var source = country.Districts.Single(d => d.Name == "Bayern");
                var target = country.Districts.Single(d => d.Name == "Berlin");

                // Mono keeps the list's selection in its window.
                Assert.NotEqual(IntPtr.Zero, view.Handle);
                // Shows the source district, selects its only holiday and copies it.
                view.SetHolidayList(source, country, 2025);
                view.Items[0].Selected = true;
                view.CopyHoliday(form, EventArgs.Empty);
                // The view is switched to the target before pasting, because the paste goes into
                // the district on display.
                view.SetHolidayList(target, country, 2025);
                view.PasteHoliday(form, EventArgs.Empty);

                Assert.Equal("Heilige Drei Könige", target.OfficialHolidays.Single().Name);
                Assert.True(view.HasChanged);

                // With no district shown, the drop below has no district on display to land in.
                view.SetHolidayList(null, null, 2025);
                // The drag data carries all of the source's holidays together with the source
                // district, using the Move effect.
                var drop = new DragEventArgs(new DataObject(new HolidayClipboardData(source.OfficialHolidays.ToList(), source)), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move);
                // OnDragDrop is a protected method of the view, so it is invoked by reflection
                // with the prepared arguments.
                typeof(HolidayView).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { drop });

                Assert.Equal("Heilige Drei Könige", source.OfficialHolidays.Single().Name);
            }
        }

        /// <summary>
        /// The country tree: a holiday dropped without Ctrl on a district that already has one of that name stays in its own
        /// district.
        /// </summary>
        [Fact]
        public void HolidayEditorKeepsAMovedHolidayTheTargetAlreadyHas()
        {
            // Both districts hold a holiday of the same name but on different days (day 1 and day
            // 2 of month 1).
            var source = new District { Name = "Bayern", OfficialHolidays = new List<IOfficialHoliday> { new FixHoliday { Name = "Neujahr", Day = 1, Month = 1 } } };
            var target = new District { Name = "Berlin", OfficialHolidays = new List<IOfficialHoliday> { new FixHoliday { Name = "Neujahr", Day = 2, Month = 1 } } };
            var data = new HolidayClipboardData(source.OfficialHolidays.ToList(), source, true);

            // InsertObject is private and static, so it is invoked with a null target object.
            typeof(CountryTree).GetMethod("InsertObject", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { target, data });

            Assert.Equal("Neujahr", source.OfficialHolidays.Single().Name);
        }

        /// <summary>
        /// Supplies its own event aggregator and no controller. Messages published by the profile
        /// manager therefore reach the handlers that the test subscribes.
        /// </summary>
        internal class TestKernel : Kernel
        {
            private readonly IEventAggregator aggregator = new EventAggregator();

            public override IEventAggregator EventAggregator => aggregator;

            public override IBaseController Controller => null;
        }

        /// <summary>
        /// Takes the place of the create-profile window. On the navigation message it saves a new
        /// user directly and reports a positive dialog result, so the manager carries on as if the
        /// window had succeeded.
        /// </summary>
        private class CreateProfile : IHandleMessage<NavigateToCreateUserProfile>
        {
            public ITellaLinConnection Connection;

            public void Handle(NavigateToCreateUserProfile message)
            {
                Factory.UserService.SaveUser(Connection, Factory.UserService.CreateUser(Connection, "bert", Factory.ClientApplicationKeys, UserRights.User));
                message.DialogResult = true;
            }
        }

        /// <summary>
        /// A profile's worktime page: the overtime restriction with the first mode is stored as UntilZero and shown again
        /// when the profile is reopened; a cleared restriction is stored as None.
        /// </summary>
        [Fact]
        public void ProfileWorktimeSettingsStoreTheChosenOvertimeRestriction()
        {
            // Logs a user on to a new database; the user object is what the control edits.
            var user = BusinessTests.LogOn(Database(), "lena");
            using (var control = new WorktimeSettingsControl())
            {
                // The private check box and combo box are fetched first, so the test can set them
                // after each Initialize.
                var restrict = (CheckBox)Field(control, "chkRestrictMaxOvertime");
                var cutMode = (ComboBox)Field(control, "cboCutMode");
                control.Initialize(user);
                restrict.Checked = true;
                // Index 0 is the first mode, which TakeData must store as UntilZero.
                cutMode.SelectedIndex = 0;
                control.TakeData();
                Assert.Equal(OvertimeCutMode.UntilZero, user.DefaultOvertimeCutMode);

                // Initializing again must show the stored restriction: box checked and first mode
                // selected.
                control.Initialize(user);
                Assert.Equal((true, 0), (restrict.Checked, cutMode.SelectedIndex));
                restrict.Checked = false;
                // With the box cleared, the stored mode must become None.
                control.TakeData();
                Assert.Equal(OvertimeCutMode.None, user.DefaultOvertimeCutMode);
            }
        }

        /// <summary>
        /// The watcher's recording page: the fixed-project box shows the stored default-project mode, not the logon task
        /// dialog setting.
        /// </summary>
        [Fact]
        public void WatcherRecordingOptionsShowTheFixedProjectChoice()
        {
            var connection = Database();
            var user = BusinessTests.LogOn(connection, "mira");
            var settings = NorneRexSettings.DefaultSetting();
            settings.AutomaticStartEndLogging = true;
            // The default-project mode is ManualSelection while automatic start and end logging is
            // on. The test expects the fixed-project box unchecked.
            settings.DefaultProjectMode = DefaultProjectMode.ManualSelection;
            using (var form = new Form())
            using (var control = new WatcherRecordingOptionControl(connection, user, settings))
            {
                form.Controls.Add(control);
                form.Show();

                Assert.False(((CheckBox)Field(control, "chkUseFixProject")).Checked);
            }
        }

        [Fact]
        public void ProfileManagerListsAnAddedProfileAndDropsADeletedOne()
        {
            var connection = Database();
            // Gives the kernel a new authentication object for this test.
            IoC.Kernel.Rebind<TpAuthentication>().ToConstant(new TpAuthentication());
            Factory.UserService.SaveUser(connection, Factory.UserService.CreateUser(connection, "anna", Factory.ClientApplicationKeys, UserRights.Admin));
            var admin = (User)Factory.UserService.GetCurrentUser(connection, "anna");
            // The thread principal is set to the admin user created above for the profile manager
            // to act under.
            Thread.CurrentPrincipal = new TellaLinPrincipal(admin, new TellaLinIdentity(admin));
            // Replaces the process-wide kernel instance, so the manager's messages go to this
            // test's aggregator.
            Kernel.Instance = new TestKernel();
            var createProfile = new CreateProfile { Connection = connection };
            Kernel.Instance.EventAggregator.Subscribe(createProfile);
            using (var content = new ProfilesContent(connection))
            {
                content.CreateControl();
                // Adding a profile publishes the navigation message. The subscribed handler
                // creates the new user, which the list must then show.
                content.OnAddUserProfile(this, EventArgs.Empty);

                var list = (ListView)Field(content, "userView");
                var item = list.Items.Cast<ListViewItem>().Single(i => i.Text == "bert");
                item.Selected = true;
                // Answers Yes to every open modal form on each tick, which confirms the delete
                // prompt opened by the call below.
                var answer = new System.Windows.Forms.Timer { Interval = 200 };
                answer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => f.DialogResult = DialogResult.Yes);
                answer.Start();
                content.OnDeleteUserProfiles(this, EventArgs.Empty);
                // The timer is stopped as soon as the delete returns, so it answers no later
                // forms.
                answer.Stop();

                Assert.DoesNotContain(list.Items.Cast<ListViewItem>(), i => i.Text == "bert");
            }
        }
    }
}
