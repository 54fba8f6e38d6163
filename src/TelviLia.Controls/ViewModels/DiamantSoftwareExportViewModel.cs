/*
 * Exports the working times of the selected period as text, one line per entry produced by a
 * mapping service. Initialize replaces the base export command with this class's handler.
 * InitializePage sets the period and then loads common tasks, projects, profiles, user groups and
 * staff members, each update starting the next in its completion callback. The export needs those
 * lists, because the mapping receives the staff members, projects and common tasks.
 */
using System;
using System.Linq;
using System.Windows.Input;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.ClientInterfaces.DiamantSoftware;
using TellaLin.TelviLia.Controls.Events;
using TellaLin.TelviLia.Controls.NavigationEvents;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>Exports the month's working times as Diamant BDE entries (mapped by the Diamant service), one line per entry.</summary>
    public class DiamantSoftwareExportViewModel : InSoftwareExportViewModel
    {
        public override void Initialize()
        {
            base.Initialize();
            // The command is reassigned after base.Initialize, so the view's export binding runs
            // the handler below while keeping the base can-execute rule.
            ExportTimesCommand = RegisterCommand(ExecuteDiamantExportCommand, CanExecuteExportTimesCommand);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            if (extraData is NavigateToDiamantSoftwareExport message)
            {
                Authentication = message.Authentication;
                ExportStart = message.ExportDate.FirstDateInMonth();
                // For the running month the period ends today rather than at month end: an export
                // date in the current month, viewed on the 12th, gives the 1st to the 12th.
                // Earlier months run to their last day.
                ExportEnd = message.ExportDate.FirstDateInMonth() == TimeHelper.Today.FirstDateInMonth() ? TimeHelper.Today : message.ExportDate.LastDateInMonth();
                UpdateCommonTasks(() => UpdateProjects(() => UpdateAllProfiles(() => UpdateUserGroups(() => UpdateStaffMembers(() => { })))));
            }
        }

        public void ExecuteDiamantExportCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            EvaluateWorkingTimes(workingTimes => Dispatch(() =>
            {
                var dialog = EventAggregator.PublishMessage(new SaveFileDialogEvent($"Diamant_{StartDate:yyyyMMdd}_{EndDate:yyyyMMdd}", ".txt", "Text documents (.txt)|*.txt"));
                if (dialog.Result != true)
                {
                    return;
                }

                try
                {
                    // Each entry's ToString is its line text, and WriteAllLines without an
                    // encoding writes UTF-8. Mapping and writing share one try block, so a mapping
                    // error is also shown in Error and the dialog stays open.
                    var lines = IoC.Kernel.Get<IDiamantSoftwareService>().MapWorkToExportEntries(workingTimes, StaffMembers, Projects, CommonTasks).Select(e => e.ToString());
                    System.IO.File.WriteAllLines(dialog.FileName, lines);
                    DialogResult = true;
                }
                catch (Exception ex)
                {
                    Error = ex.Message;
                }
            }));
        }
    }
}
