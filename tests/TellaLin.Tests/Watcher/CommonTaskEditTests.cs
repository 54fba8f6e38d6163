using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.TimeEntries;
using TellaLin.Tests.CoreServices;
using Xunit;

namespace TellaLin.Tests.Watcher
{
    /// <summary>
    /// The Watcher's task editor hands its task back to the list (EditTaskViewModel's ApplyTaskEvent),
    /// whose OK saves all common tasks at once (045 EditProjectsViewModel.ExecuteGoBackCommand). Both view
    /// models need PresentationCore, which Mono lacks; this is the save they end in, on the task service
    /// reached through the Watcher's delegate over loopback HTTP.
    /// </summary>
    [Collection("Kernel")]
    public class CommonTaskEditTests
    {
        [Fact]
        public void EditedTaskSavedWithTheListKeepsTheOtherCommonTasks()
        {
            CoreServiceSetup.InitWithNewDatabase();
            var anna = CoreServiceSetup.LogOn("anna");
            using (CoreServiceSetup.ClientHost<CommonTaskServiceImpl, TellaLin.Core.Services.TaskService.ICommonTaskService>("/Api/TpTasks.svc"))
            {
                Save(anna, new[] { "Beratung", "Schulung" }.Select(name => new TaskDto { TaskDescription = name, Usage = TimeEntryType.WorkTime, CostFactor = 1 }).ToList());
                var tasks = Active(anna);
                Assert.Equal(2, tasks.Count);
                tasks[0].TaskDescription = "Beratung vor Ort";

                Save(anna, tasks);

                var saved = Active(anna);
                Assert.Equal(tasks.Select(t => t.Id).OrderBy(id => id), saved.Select(t => t.Id).OrderBy(id => id));
                Assert.Equal("Beratung vor Ort", saved.Single(t => t.Id == tasks[0].Id).TaskDescription);
            }
        }

        private static void Save(TpAuthentication authentication, List<TaskDto> tasks)
        {
            TpFault fault = null;
            IoC.Kernel.Get<CommonTaskServiceDelegate>()(s => fault = s.SaveCommonTasks(authentication, tasks), throwException: true);
            Assert.True(fault == null, fault?.Message);
        }

        private static List<TaskDto> Active(TpAuthentication authentication)
        {
            TpFault fault = null;
            List<TaskDto> tasks = null;
            IoC.Kernel.Get<CommonTaskServiceDelegate>()(s => tasks = s.GetActiveCommonTasks(out fault, authentication), throwException: true);
            Assert.True(fault == null, fault?.Message);
            return tasks;
        }
    }
}
