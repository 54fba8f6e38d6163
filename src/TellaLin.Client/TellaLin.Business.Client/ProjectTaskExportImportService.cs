/*
 * Converts project tasks to and from lines of text cells for export and import. The caller passes
 * a sequence of ProjectTaskColumn values that fixes which cells appear and in what order.
 * ExportToLine turns a ProjectTaskDto into one string per column, and ImportFromLine reads a
 * header sequence and a value sequence position by position back into a new DTO. GetHeaderValue
 * supplies the header text for each column, and the booking type is written and read as
 * ProjectTaskResource text, so a line exported and imported with the same resource texts keeps its
 * booking type. The static InitBinding registers the class as the singleton
 * IProjectTaskExportImportService.
 */
namespace TellaLin.Business.Client
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using TellaLin.Business.Client.Resources;
    using TellaLin.ClientInterfaces.ExportService;
    using TellaLin.Core.Services.ProjectService.Dto;
    using TellaLin.Enums.Settings;

    using PrilaVia.Utils.IoC;
    using PrilaVia.Utils.Mapping;

    #endregion

    /// <summary>
    /// The project task export service.
    /// </summary>
    public class ProjectTaskExportImportService : BaseExportImportService<ProjectTaskColumn, ProjectTaskDto>, IProjectTaskExportImportService
    {
        /// <summary>
        /// Initialize the Ninject binding.
        /// </summary>
        public static void InitBinding()
        {
            // Binds only when Mapper.TryRegister returns true for this type's full name; otherwise
            // nothing is bound here.
            if (!Mapper.TryRegister(typeof(ProjectTaskExportImportService).FullName))
            {
                return;
            }

            IoC.Kernel.Bind<IProjectTaskExportImportService>().To(typeof(ProjectTaskExportImportService)).InSingletonScope();
        }

        /// <summary>
        /// The get header value.
        /// </summary>
        /// <param name="columnEnum">
        /// The column enum.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        protected override string GetHeaderValue(ProjectTaskColumn columnEnum)
        {
            // Each column maps to one ProjectTaskResource text; a value outside the seven handled
            // columns throws ArgumentOutOfRangeException naming columnEnum.
            switch (columnEnum)
            {
                case ProjectTaskColumn.Project:
                    return ProjectTaskResource.Project;
                case ProjectTaskColumn.TaskId:
                    return ProjectTaskResource.TaskId;
                case ProjectTaskColumn.TaskName:
                    return ProjectTaskResource.TaskName;
                case ProjectTaskColumn.TaskBooking:
                    return ProjectTaskResource.TaskBooking;
                case ProjectTaskColumn.CostFactor:
                    return ProjectTaskResource.CostFactor;
                case ProjectTaskColumn.TaskCode:
                    return ProjectTaskResource.TaskCode;
                case ProjectTaskColumn.WorktimeFactor:
                    return ProjectTaskResource.WorktimeFactor;
                default:
                    throw new ArgumentOutOfRangeException("columnEnum", columnEnum, null);
            }
        }

        /// <summary>
        /// The export to line.
        /// </summary>
        /// <param name="taskColumns">
        /// The task columns.
        /// </param>
        /// <param name="task">
        /// The task.
        /// </param>
        /// <param name="viewingSystem">
        /// The viewing System.
        /// </param>
        /// <returns>
        /// The <see cref="List{T}"/>.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        public override List<string> ExportToLine(IEnumerable<ProjectTaskColumn> taskColumns, ProjectTaskDto task, ViewingSystem viewingSystem)
        {
            // Both arguments are checked before any work, so a null column list or task fails with
            // ArgumentNullException naming the parameter and nothing is built.
            if (taskColumns == null)
            {
                throw new ArgumentNullException("taskColumns");
            }

            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            // One cell is added per requested column in the given order, so a column listed twice
            // gives two equal cells and an empty column list gives an empty line.
            List<string> result = new List<string>();
            foreach (ProjectTaskColumn column in taskColumns)
            {
                switch (column)
                {
                    case ProjectTaskColumn.Project:
                        // Text fields are copied as they are, so a null property on the task gives
                        // a null cell in the returned list.
                        result.Add(task.Project);
                        break;
                    case ProjectTaskColumn.TaskId:
                        result.Add(task.TaskNameId);
                        break;
                    case ProjectTaskColumn.TaskName:
                        result.Add(task.TaskDescription);
                        break;
                    case ProjectTaskColumn.TaskCode:
                        result.Add(task.TaskCode);
                        break;
                    // The booking type is written as the resource text that ImportFromLine
                    // compares against; a Usage not listed below gives an empty cell rather than
                    // an error.
                    case ProjectTaskColumn.TaskBooking:
                        switch (task.Usage)
                        {
                            case Enums.TimeEntries.TimeEntryType.WorkingTime:
                                result.Add(ProjectTaskResource.WorkTime);
                                break;
                            case Enums.TimeEntries.TimeEntryType.DrivingTime:
                                result.Add(ProjectTaskResource.DrivingTime);
                                break;
                            case Enums.TimeEntries.TimeEntryType.Holiday:
                                result.Add(ProjectTaskResource.Leave);
                                break;
                            case Enums.TimeEntries.TimeEntryType.Sickness:
                                result.Add(ProjectTaskResource.Sickness);
                                break;
                            case Enums.TimeEntries.TimeEntryType.IllnessNotPaid:
                                result.Add(ProjectTaskResource.SicknessNotPaid);
                                break;
                            case Enums.TimeEntries.TimeEntryType.OvertimeCompensation:
                                result.Add(ProjectTaskResource.OvertimeCompensation);
                                break;
                            case Enums.TimeEntries.TimeEntryType.SpecialLeave:
                                result.Add(ProjectTaskResource.SpecialLeave);
                                break;
                            case Enums.TimeEntries.TimeEntryType.Absence:
                                result.Add(ProjectTaskResource.Absence);
                                break;
                            case Enums.TimeEntries.TimeEntryType.OnCallService:
                                result.Add(ProjectTaskResource.OnCallService);
                                break;
                            default:
                                result.Add(string.Empty);
                                break;
                        }

                        break;
                    case ProjectTaskColumn.CostFactor:
                        // N2 formats with two decimals and group separators in the current
                        // culture, e.g. 1234.5 becomes "1,234.50" under en-US and "1.234,50" under
                        // de-DE.
                        result.Add(task.CostFactor.ToString("N2"));
                        break;
                    case ProjectTaskColumn.WorktimeFactor:
                        result.Add(task.WorktimeFactor.ToString("N2"));
                        break;
                    // Any column value outside the handled ones aborts the whole line with
                    // ArgumentOutOfRangeException.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return result;
        }

        /// <summary>
        /// The import from line.
        /// </summary>
        /// <param name="headerColumns">
        /// The header columns.
        /// </param>
        /// <param name="valueColumns">
        /// The value columns.
        /// </param>
        /// <returns>
        /// The <see cref="TellaLin.Core.Services.ProjectService.Dto.ProjectTaskDto"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// </exception>
        public override ProjectTaskDto ImportFromLine(IEnumerable<ProjectTaskColumn> headerColumns, IEnumerable<string> valueColumns)
        {
            // Null checks come first; each sequence is then enumerated once by ToArray so headers
            // and values can be indexed together.
            if (headerColumns == null)
            {
                throw new ArgumentNullException("headerColumns");
            }

            if (valueColumns == null)
            {
                throw new ArgumentNullException("valueColumns");
            }

            // Headers and values are paired by position and the loop runs to the shorter length,
            // so with 3 headers and 5 values the last two values are ignored, and with 5 headers
            // and 3 values the last two headers are.
            ProjectTaskColumn[] headers = headerColumns.ToArray();
            string[] values = valueColumns.ToArray();

            int count = Math.Min(headers.Length, values.Length);
            // These defaults apply whenever a column is absent, empty or unmatched: Usage is
            // WorkingTime and CostFactor is 1, while WorktimeFactor keeps whatever value the DTO
            // starts with.
            ProjectTaskDto task = new ProjectTaskDto { Usage = Enums.TimeEntries.TimeEntryType.WorkingTime, CostFactor = 1 };

            for (int index = 0; index < count; index++)
            {
                // Null or empty cells are skipped before the switch, so they keep the defaults and
                // never reach the throwing default case, even under an unhandled header.
                if (!string.IsNullOrEmpty(values[index]))
                {
                    // If the same column appears twice, the later non-empty cell overwrites the
                    // earlier one.
                    switch (headers[index])
                    {
                        case ProjectTaskColumn.Project:
                            task.Project = values[index];
                            break;
                        case ProjectTaskColumn.TaskId:
                            task.TaskNameId = values[index];
                            break;
                        case ProjectTaskColumn.TaskName:
                            task.TaskDescription = values[index];
                            break;
                        case ProjectTaskColumn.TaskCode:
                            task.TaskCode = values[index];
                            break;
                        case ProjectTaskColumn.TaskBooking:
                            // The cell is compared case-insensitively, under the current culture,
                            // against every booking resource text in turn; the checks are separate
                            // ifs, so a cell matching none of them leaves Usage as it was,
                            // normally WorkingTime.
                            if (values[index].Equals(ProjectTaskResource.WorkTime, StringComparison.CurrentCultureIgnoreCase))
                            {
                                task.Usage = Enums.TimeEntries.TimeEntryType.WorkingTime;
                            }

                            if (values[index].Equals(ProjectTaskResource.DrivingTime, StringComparison.CurrentCultureIgnoreCase))
                            {
                                task.Usage = Enums.TimeEntries.TimeEntryType.DrivingTime;
                            }

                            if (values[index].Equals(ProjectTaskResource.Leave, StringComparison.CurrentCultureIgnoreCase))
                            {
                                task.Usage = Enums.TimeEntries.TimeEntryType.Holiday;
                            }

                            if (values[index].Equals(ProjectTaskResource.Sickness, StringComparison.CurrentCultureIgnoreCase))
                            {
                                task.Usage = Enums.TimeEntries.TimeEntryType.Sickness;
                            }

                            if (values[index].Equals(ProjectTaskResource.SicknessNotPaid, StringComparison.CurrentCultureIgnoreCase))
                            {
                                task.Usage = Enums.TimeEntries.TimeEntryType.IllnessNotPaid;
                            }

                            if (values[index].Equals(ProjectTaskResource.OvertimeCompensation, StringComparison.CurrentCultureIgnoreCase))
                            {
                                task.Usage = Enums.TimeEntries.TimeEntryType.OvertimeCompensation;
                            }

                            if (values[index].Equals(ProjectTaskResource.SpecialLeave, StringComparison.CurrentCultureIgnoreCase))
                            {
                                task.Usage = Enums.TimeEntries.TimeEntryType.SpecialLeave;
                            }

                            if (values[index].Equals(ProjectTaskResource.Absence, StringComparison.CurrentCultureIgnoreCase))
                            {
                                task.Usage = Enums.TimeEntries.TimeEntryType.Absence;
                            }

                            if (values[index].Equals(ProjectTaskResource.OnCallService, StringComparison.CurrentCultureIgnoreCase))
                            {
                                task.Usage = Enums.TimeEntries.TimeEntryType.OnCallService;
                            }

                            break;
                        case ProjectTaskColumn.CostFactor:
                            // TryParse uses the current culture and accepts group separators, so
                            // "1,234.50" written by ExportToLine under en-US reads back as 1234.5;
                            // text that fails to parse leaves CostFactor at 1.
                            if (Double.TryParse(values[index], out var valueCostfactor))
                            {
                                task.CostFactor = valueCostfactor;
                            }

                            break;
                        case ProjectTaskColumn.WorktimeFactor:
                            // Parsed the same way as CostFactor; on failure WorktimeFactor keeps
                            // its prior value.
                            if (Double.TryParse(values[index], out var valueWorktimeFactor))
                            {
                                task.WorktimeFactor = valueWorktimeFactor;
                            }

                            break;
                        default:
                            // A non-empty cell under a header outside the handled columns throws,
                            // and no DTO is returned for that line.
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }

            // The DTO is always new and never null; a line of only empty cells returns just the
            // defaults.
            return task;
        }
    }
}
