/*
 * Writes a semicolon-separated text export of one month's grouped working times and salary entries
 * for the selected staff members. The export command fetches the month's times and keeps only
 * those of checked staff members. It then asks for a target file through a save-dialog event and
 * writes a header line, then the working-time lines, then the salary lines. Filtering and grouping
 * come from the base class. This class only sets the line layout and the target-system name, and
 * the derived class overrides that name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Input;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.TelviLia.Controls.Events;
using TellaLin.TelviLia.Controls.Services;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>
    /// DATEV export: a header with consultant and client number, then one line per grouped time
    /// (personnel number, booking account, cost center, hours, hourly rate).
    /// </summary>
    public class DatevExportToLodasViewModel : DatevExportViewModel
    {
        /// <summary>Name of the target system in the file name.</summary>
        protected virtual string TargetSystem => "LODAS";

        public override void ExecuteExportTimesCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // The month is captured once, so the data request and the file name both use the same
            // value.
            var month = ExportToMonth;
            EvaluateSalaryAndWorktimes(month, times => Dispatch(() =>
            {
                // A set of the checked personnel numbers makes each membership test cheap. Times
                // of unchecked staff members are dropped before grouping.
                var selected = new HashSet<string>(StaffMembers.Where(s => s.IsSelected).Select(s => s.PersonnelNumber));
                var chosen = times.Where(t => selected.Contains(t.PersonnelNumber)).ToList();
                var dialog = EventAggregator.PublishMessage(new SaveFileDialogEvent(EvaluteFileName(month, TargetSystem, SelectedUserGroup.GroupName, ExportSettings.ExportType), ".txt", "Text documents (.txt)|*.txt"));
                // Result is a nullable bool: both a cancel (false) and a closed dialog (null) end
                // the export without writing.
                if (dialog.Result != true)
                {
                    return;
                }

                try
                {
                    // The three sequences are concatenated lazily and written in this order. An
                    // exception while grouping or writing is caught below, logged and shown in
                    // Error, and the dialog stays open.
                    File.WriteAllLines(dialog.FileName, CreateFileHeader(month).Concat(ExportTimes(month, chosen)).Concat(ExportSalary(month, chosen)), Encoding.Default);
                    DialogResult = true;
                }
                catch (Exception ex)
                {
                    TechLogService.LogException(GetType(), ex);
                    Error = ex.Message;
                }
            }));
        }

        protected override IEnumerable<string> CreateFileHeader(DateTime exportMonth)
        {
            // The month uses the invariant culture, so a March export month always yields 03
            // followed by a slash and the four-digit year, whatever the user's locale.
            yield return string.Join(";", AccountendNo, ClientNo, exportMonth.ToString("MM/yyyy", CultureInfo.InvariantCulture));
        }

        protected override IEnumerable<string> ExportTimes(DateTime exportMonth, IEnumerable<IReportSalaryTime> times) => FilterAndGroupWorktimes(times).Select(ToLine);

        protected override IEnumerable<string> ExportSalary(DateTime exportMonth, IEnumerable<IReportSalaryTime> times) => FilterAndGroupSalary(times).Select(ToLine);

        /// <summary>
        /// Hours and rate use the current culture, unlike the header. A German locale writes 7,50
        /// where an English one writes 7.50, and a null HourlyRate leaves the last field empty.
        /// </summary>
        private static string ToLine(GroupedExportTime time) =>
            string.Join(";", time.PersonnelNumber, time.BookingAccount, time.CostCenter, time.Time.ToString("0.00", CultureInfo.CurrentCulture), time.HourlyRate?.ToString("0.00", CultureInfo.CurrentCulture));
    }

    /// <summary>The DATEV export for "Lohn und Gehalt"; same lines as for LODAS.</summary>
    public class DatevExportToLohnUndGehaltViewModel : DatevExportToLodasViewModel
    {
        /// <summary>
        /// Only the name placed in the file name differs; the header and lines are inherited
        /// unchanged.
        /// </summary>
        protected override string TargetSystem => "LohnUndGehalt";
    }
}
