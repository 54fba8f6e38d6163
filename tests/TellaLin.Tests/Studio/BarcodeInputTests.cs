/*
 * Checks the user, project and customer searches that the Studio's barcode input sends, each
 * against a freshly initialised database with a logged-on test user. The constructor resets the
 * database and logs on before every test, so a user or project created in one test is never seen
 * by another. Two helpers support the tests: one creates a user with a scan code, the other builds
 * the search a project scan sends. Each test asserts that the returned fault is null before it
 * checks results, and passes the fault message as the failure text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Business;
using TellaLin.Core.Services;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Enums.Projects;
using TellaLin.Enums.Users;
using TellaLin.Tests.CoreServices;
using Xunit;

namespace TellaLin.Tests.Studio
{
    /// <summary>
    /// The Studio's barcode input (BarcodeInputViewModel, a WPF view model) resolves scanned codes
    /// through the core services; these are its searches, sent as it sends them.
    /// </summary>
    [Collection("Kernel")]
    public class BarcodeInputTests
    {
        /// <summary>
        /// Authentication of the logged-on test user, passed as the caller to every service call
        /// below.
        /// </summary>
        private readonly TpAuthentication anna;

        /// <summary>
        /// xUnit makes a new instance for each test, so this reset runs before every test; the
        /// Kernel collection keeps these tests from running in parallel with other classes of that
        /// collection.
        /// </summary>
        public BarcodeInputTests()
        {
            CoreServiceSetup.InitWithNewDatabase();
            anna = CoreServiceSetup.LogOn("anna");
        }

        /// <summary>The kiosk's setup page lists the profiles it may enable (StartViewModel's search).</summary>
        [Fact]
        public void SetupListsTheProfiles()
        {
            var users = new TpAuthenticationService().SearchAuthorizedUsers(out var fault, anna,
                new UserSearchDto { IsUserDeleted = false, UsePaging = false, UserFiltering = UserFiltering.BelongingToAuthorizedObjects });
            Assert.True(fault == null, fault?.Message);
            // Intersect ignores any further profiles the setup lists, and OrderBy makes the check
            // independent of result order, so both seeded logon names must be present, no more is
            // required.
            Assert.Equal(new[] { "anna", "gast" }, users.Select(u => u.LogonName).Intersect(new[] { "anna", "gast" }).OrderBy(n => n));
        }

        [Fact]
        public void ScannedUserCodeFindsOnlyThatEnabledProfile()
        {
            // A user with view rights and scan code "4711", created on the test user's connection.
            var paul = CreateUserWithCode("paul", "4711");
            var service = new TpAuthenticationService();

            // The search is narrowed both to the profile ids enabled on the kiosk and to the
            // scanned code, so exactly one active profile is expected back.
            var users = service.SearchAuthorizedUsers(out var fault, anna,
                new UserSearchDto { UsePaging = false, UserFiltering = UserFiltering.OnlyActiveUsers, UserIds = new[] { paul }, UserCode = "4711" });
            Assert.True(fault == null, fault?.Message);
            Assert.Equal("paul", Assert.Single(users).LogonName);
            // A profile not enabled on this kiosk is not found by its code.
            Assert.Empty(service.SearchAuthorizedUsers(out fault, anna,
                new UserSearchDto { UsePaging = false, UserFiltering = UserFiltering.OnlyActiveUsers, UserIds = new[] { Guid.NewGuid() }, UserCode = "4711" }));
        }

        /// <summary>The kiosk's /skip start (App.SkipSettings) finds the active profiles; a deleted one is not among them.</summary>
        [Fact]
        public void SkipStartFindsTheActiveProfilesButNoDeletedOne()
        {
            var paul = CreateUserWithCode("paul", "4711");
            // Logical deletion keeps the user stored; the search below is expected to leave it out
            // all the same.
            Factory.UserService.DeleteUser(CoreServiceSetup.Connection("anna"), paul, TellaLin.Dao.Users.DeleteMode.Logical);

            var users = new TpAuthenticationService().SearchAuthorizedUsers(out var fault, anna, new UserSearchDto { UserFiltering = UserFiltering.OnlyTimeStudioProfils });
            Assert.True(fault == null, fault?.Message);
            var names = users.Select(u => u.LogonName).ToList();
            Assert.Contains("anna", names);
            Assert.Contains("gast", names);
            Assert.DoesNotContain("paul", names);
        }

        [Fact]
        public void ScannedProjectCodeBringsItsTasksAndCustomer()
        {
            var customers = new CustomerServiceImpl();
            // The customer is created first and filled in locally, and exists for searches only
            // after SaveCustomers.
            var customer = customers.CreateCustomer(out var fault, anna);
            customer.CustomerName = "Kunde Nord";
            customer.CustomerRefNr = "1007";
            customer.CustomerCode = "K7";
            // The saved copy replaces the local one so its Id can be compared later; if saving
            // fails, ?. leaves null and the next assert reports the fault.
            customer = customers.SaveCustomers(out fault, anna, new[] { customer })?.Single();
            Assert.True(fault == null, fault?.Message);
            var projects = new ProjectServiceImpl();
            // The project is later found by the code "U2" that is passed here.
            var project = projects.CreateProject(out fault, anna, "Umbau", "Umbau Halle 2", "U2", null);
            // Public availability and the customer link are set before saving, so the scan search
            // can return the project enriched with this customer.
            project.ProjectAvailability = ProjectAvailability.Public;
            project.Customer = customer;
            projects.SaveProject(out fault, anna, project);
            Assert.True(fault == null, fault?.Message);
            // ImportProjectTasks returns its fault directly instead of through an out parameter;
            // the task names its project by "Umbau".
            fault = projects.ImportProjectTasks(anna, new List<ProjectTaskDto> { new ProjectTaskDto { Project = "Umbau", TaskDescription = "Montage", TaskCode = "T1" } });
            Assert.True(fault == null, fault?.Message);

            // One scan must yield exactly one project, carrying both its customer and its imported
            // task.
            var found = Assert.Single(projects.SearchProjects(out fault, anna, ProjectScan("U2")));
            Assert.Equal(customer.Id, found.Customer.Id);
            Assert.Contains(found.TaskList, t => t.TaskCode == "T1");
            // The customer is also found on its own by its code "K7".
            Assert.Equal(customer.Id, customers.SearchActiveCustomers(out fault, anna, new CustomerSearchDto { UsePaging = false, CustomerCode = "K7" }).Single().Id);
            // An unknown code finds nothing: the Studio shows "not found".
            Assert.Empty(projects.SearchProjects(out fault, anna, ProjectScan("U9")));
        }

        /// <summary>
        /// The search a project scan sends: no paging, only active projects within their time
        /// frame, enriched with tasks and customer so one scan returns all three.
        /// </summary>
        private static ProjectSearchDto ProjectScan(string code) => new ProjectSearchDto
        {
            UsePaging = false, ProjectCode = code, EnrichWithTasks = true, EnrichWithUserDefinedCustomer = true, InTimeFrame = true, ProjectLifeCycle = ProjectLifeCycle.Active
        };

        /// <summary>
        /// Creates the user through the user service on the test user's connection, sets the scan
        /// code and view rights, saves it and returns the Id of the saved user.
        /// </summary>
        private static Guid CreateUserWithCode(string logonName, string code)
        {
            var connection = CoreServiceSetup.Connection("anna");
            var user = Factory.UserService.CreateUser(connection, logonName, Factory.ClientApplicationKeys, UserRights.View);
            user.UserCode = code;
            user.Rights = UserRights.View;
            return Factory.UserService.SaveUser(connection, user).Id;
        }
    }
}
