/*
 * Converts project task DTOs to rows of text and back, one string per column, for the generic
 * export and import base class. Header texts, booking types and cost factors use localized
 * resource strings and the current culture, so an export reads back correctly only under the same
 * UI culture. InitBinding registers the service as a singleton in the IoC container. It returns
 * early when Mapper.TryRegister reports false for this type's full name. Export and import walk
 * the columns in the caller's order, so the header list fixes both the order and the meaning of
 * each value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using TellaLin.Business.Client.Resources;
using TellaLin.ClientInterfaces.ExportService;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Business.Client
{
    public class TaskExportImportService : BaseExportImportService<TaskColumn, TaskDto>, ITaskExportImportService 
    {
        public static void InitBinding()
        {
            // The container binding is made only when TryRegister returns true for this type's
            // full name.
            if (!Mapper.TryRegister(typeof(TaskExportImportService).FullName))
            {
                return;
            }
            IoC.Kernel.Bind<ITaskExportImportService>().To(typeof(TaskExportImportService)).InSingletonScope();
        }

        protected override string GetHeaderValue(TaskColumn columnEnum)
        {
            // Each header text must match the label used for that column; unknown enum values
            // throw rather than produce an empty header.
            switch (columnEnum)
            {
                    case TaskColumn.TaskId:
                        return ProjectTaskResource.TaskId;

                    case TaskColumn.TaskName:
                        return ProjectTaskResource.TaskName;

                    case TaskColumn.TaskBooking:
                        return ProjectTaskResource.TaskBooking;

                    case TaskColumn.CostFactor:
                        return ProjectTaskResource.CostFactor;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(columnEnum), columnEnum, null);
            }
        }

        /// <summary>
        /// Produces exactly one string per requested column, in the order given, so the result
        /// lines up with the header row built from the same column list.
        /// </summary>
        public override List<string> ExportToLine(IEnumerable<TaskColumn> taskColumns, TaskDto task, ViewingSystem viewingSystem)
        {
            if (taskColumns == null)
            {
                throw new ArgumentNullException(nameof(taskColumns));
            }

            if (task == null)
            {
                throw new ArgumentNullException(nameof(task));
            }

            var taskValues = new List<string>();

            foreach (var column in taskColumns)
            {
                switch (column)
                {
                    case TaskColumn.TaskId:
                        taskValues.Add(task.TaskNameId);
                        break;

                    case TaskColumn.TaskName:
                        taskValues.Add(task.TaskDescription);
                        break;

                    case TaskColumn.TaskBooking:
                        // Each usage is written as its localized resource label, which
                        // ImportFromLine compares against when reading the row back. A usage with
                        // no case here is written as an empty string, and import then leaves it at
                        // WorkTime.
                        switch (task.Usage)
                        {
                            case TimeEntryType.WorkTime:
                                taskValues.Add(ProjectTaskResource.WorkTime);
                                break;
                            case TimeEntryType.DrivingTime:
                                taskValues.Add(ProjectTaskResource.DrivingTime);
                                break;
                            case TimeEntryType.LeaveTime:
                                taskValues.Add(ProjectTaskResource.Leave);
                                break;
                            case TimeEntryType.SicknessTime:
                                taskValues.Add(ProjectTaskResource.Sickness);
                                break;
                            case TimeEntryType.SicknessTimeNotPaid:
                                taskValues.Add(ProjectTaskResource.SicknessNotPaid);
                                break;
                            case TimeEntryType.OvertimeCompensation:
                                taskValues.Add(ProjectTaskResource.OvertimeCompensation);
                                break;
                            case TimeEntryType.SpecialLeave:
                                taskValues.Add(ProjectTaskResource.SpecialLeave);
                                break;
                            case TimeEntryType.Absence: 
                                taskValues.Add(ProjectTaskResource.Absence); 
                                break;
                            default:
                                taskValues.Add(string.Empty);
                                break;
                        }
                        break;

                    case TaskColumn.CostFactor:
                        // "N2" uses the current culture, so 1.5 becomes "1.50" in en-US or "1,50"
                        // in de-DE. Values of 1000 or more gain group separators.
                        taskValues.Add(task.CostFactor.ToString("N2"));
                        break;

                    default:
                        // A column value this switch does not handle throws, so a new TaskColumn
                        // member needs a case here as well as in GetHeaderValue and
                        // ImportFromLine.
                        throw new ArgumentOutOfRangeException();
                }

            }

            return taskValues;
        }

        public override TaskDto ImportFromLine(IEnumerable<TaskColumn> headerColumns, IEnumerable<string> valueColumns)
        {
            if (headerColumns == null)
            {
                throw new ArgumentNullException(nameof(headerColumns));
            }
            if (valueColumns == null)
            {
                throw new ArgumentNullException(nameof(valueColumns));
            }

            var headers = headerColumns.ToArray();
            var values = valueColumns.ToArray();
            // Headers and values are paired by position up to the shorter list; extra values or
            // extra headers are ignored without error. For example, 3 headers and 2 values read
            // only the first 2 columns.
            var min = Math.Min(headers.Length, values.Length);
            // These defaults stay in place when the booking or cost factor column is absent, empty
            // or unreadable.
            var taskDto = new TaskDto
            {
                Usage = TimeEntryType.WorkTime,
                CostFactor = 1,
            };

            for (int i = 0; i < min; i++)
            {
                // Empty cells leave the field at its default, or at null for the id and name.
                if (string.IsNullOrEmpty(values[i])) continue;

                switch (headers[i])
                {
                    case TaskColumn.TaskId:
                        taskDto.TaskNameId = values[i];
                        break;

                    case TaskColumn.TaskName:
                        taskDto.TaskDescription = values[i];
                        break;

                    case TaskColumn.TaskBooking:
                        // The checks are separate ifs, not else-ifs, so if two resource labels
                        // were equal the last matching one would win. Text that matches no label
                        // leaves Usage as it was, normally WorkTime. The comparison ignores case
                        // under the current culture.
                        if (values[i].Equals(ProjectTaskResource.WorkTime, StringComparison.CurrentCultureIgnoreCase))
                        {
                            taskDto.Usage = TimeEntryType.WorkTime;
                        }
                        if (values[i].Equals(ProjectTaskResource.DrivingTime, StringComparison.CurrentCultureIgnoreCase))
                        {
                            taskDto.Usage = TimeEntryType.DrivingTime;
                        }
                        if (values[i].Equals(ProjectTaskResource.Leave, StringComparison.CurrentCultureIgnoreCase))
                        {
                            taskDto.Usage = TimeEntryType.LeaveTime;
                        }
                        if (values[i].Equals(ProjectTaskResource.Sickness, StringComparison.CurrentCultureIgnoreCase))
                        {
                            taskDto.Usage = TimeEntryType.SicknessTime;
                        }
                        if (values[i].Equals(ProjectTaskResource.SicknessNotPaid, StringComparison.CurrentCultureIgnoreCase))
                        {
                            taskDto.Usage = TimeEntryType.SicknessTimeNotPaid;
                        }
                        if (values[i].Equals(ProjectTaskResource.OvertimeCompensation, StringComparison.CurrentCultureIgnoreCase))
                        {
                            taskDto.Usage = TimeEntryType.OvertimeCompensation;
                        }
                        if (values[i].Equals(ProjectTaskResource.SpecialLeave, StringComparison.CurrentCultureIgnoreCase))
                        {
                            taskDto.Usage = TimeEntryType.SpecialLeave;
                        }
                        if (values[i].Equals(ProjectTaskResource.Absence, StringComparison.CurrentCultureIgnoreCase))
                        {
                            taskDto.Usage = TimeEntryType.Absence;
                        }
                        break;

                    case TaskColumn.CostFactor:
                        double val;
                        // double.TryParse uses the current culture and accepts group separators,
                        // so text written by the "N2" export under the same culture reads back.
                        // Text that cannot be parsed keeps the default factor of 1.
                        if (double.TryParse(values[i], out val))
                        {
                            taskDto.CostFactor = val;
                        }
                        break;

                    default:
                        // An unknown header value throws here, even though the row has already
                        // been partly read.
                        throw new ArgumentOutOfRangeException();
                }
            }
            return taskDto;
        }
    }
}
