/*
 * Base for payroll exports that write a semicolon-separated text file. Subclasses supply only the
 * target system name and may replace the separator. The export command evaluates the times of the
 * export month. Then, on the UI thread, it keeps the selected staff, asks for a file and writes
 * the header, the work time lines and then the salary lines.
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
    /// A salary export writing one line per grouped time (personnel number, booking account, cost
    /// center, hours, hourly rate) below a header, separated by <see cref="Separator"/>.
    /// </summary>
    public abstract class PayrollExportViewModel : SalaryExportViewModel
    {
        protected PayrollExportViewModel() : base(null, null, null, null, null, null)
        {
        }

        /// <summary>Name of the target system in the file name.</summary>
        protected abstract string TargetSystem { get; }

        protected virtual string Separator => ";";

        public override void ExecuteExportTimesCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // The month is captured before the asynchronous evaluation, so changing the selection
            // meanwhile does not alter the export.
            var month = ExportToMonth;
            EvaluateSalaryAndWorktimes(month, times => Dispatch(() =>
            {
                // Staff are matched by personnel number, so a time whose number belongs to no
                // selected member is left out.
                var selected = new HashSet<string>(StaffMembers.Where(s => s.IsSelected).Select(s => s.PersonnelNumber));
                var chosen = times.Where(t => selected.Contains(t.PersonnelNumber)).ToList();
                var dialog = EventAggregator.PublishMessage(new SaveFileDialogEvent(EvaluteFileName(month, TargetSystem, SelectedUserGroup.GroupName, ExportSettings.ExportType), ".txt", "Text documents (.txt)|*.txt"));
                // A cancelled or closed dialog, that is a false or null result, writes nothing and
                // leaves DialogResult unchanged.
                if (dialog.Result != true)
                {
                    return;
                }

                try
                {
                    File.WriteAllLines(dialog.FileName, CreateFileHeader(month).Concat(ExportTimes(month, chosen)).Concat(ExportSalary(month, chosen)), Encoding.Default);
                    // Set only after the whole file has been written. Any exception is logged, its
                    // message is shown through Error, and the dialog stays open.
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
            // The last header field is the export month as a two-digit month, a slash and a
            // four-digit year, formatted with the invariant culture.
            yield return string.Join(Separator, "PersonnelNumber", "BookingAccount", "CostCenter", "Hours", "HourlyRate", exportMonth.ToString("MM/yyyy", CultureInfo.InvariantCulture));
        }

        protected override IEnumerable<string> ExportTimes(DateTime exportMonth, IEnumerable<IReportSalaryTime> times) => FilterAndGroupWorktimes(times).Select(ToLine);

        protected override IEnumerable<string> ExportSalary(DateTime exportMonth, IEnumerable<IReportSalaryTime> times) => FilterAndGroupSalary(times).Select(ToLine);

        /// <summary>
        /// Hours and rate use two decimals in the current culture, so 7.5 hours becomes "7.50" or
        /// "7,50" depending on the locale. A null rate is joined as an empty last field.
        /// </summary>
        private string ToLine(GroupedExportTime time) =>
            string.Join(Separator, time.PersonnelNumber, time.BookingAccount, time.CostCenter, time.Time.ToString("0.00", CultureInfo.CurrentCulture), time.HourlyRate?.ToString("0.00", CultureInfo.CurrentCulture));
    }

    /// <summary>
    /// These subclasses differ only in the target system name written into the file name.
    /// </summary>
    public class ExportToSBSLohnPlusViewModel : PayrollExportViewModel
    {
        protected override string TargetSystem => "SBSLohnPlus";
    }

    public class ExportToLexwareViewModel : PayrollExportViewModel
    {
        protected override string TargetSystem => "Lexware";
    }

    public class ExportToGfpImpulsLohnUndGehaltViewModel : PayrollExportViewModel
    {
        protected override string TargetSystem => "GfpImpuls";
    }
}
