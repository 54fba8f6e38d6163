/*
 * Splits a time entry's booked duration into work time and cut time under its task's daily
 * work-time restriction, and turns imported rows into time entries plus the projects and customers
 * they reference. AdjustCutOffTime compares the entry's net duration with what the same user
 * already booked on that task and date. If the new entry leaves room under the limit, it moves
 * time from those other entries' CutTime100 back into WorkTime100. On import,
 * EnhanceImportWithCustomers puts an existing or newly created customer into each row's
 * CustomerDetails. ConvertToTimeEntries then reads those details to build its customer list and to
 * decide which rows get a CustomerId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using TellaLin.Business.DataAccess;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.CustomerService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.WorkModelService;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Interfaces.ProjectService;

namespace TellaLin.Business
{
    #region service implementation

    public partial class TimeEntryService : BusinessServiceBase, ITimeEntryService
    {
        #region booking

        /// <summary>
        /// Sets timeEntry.CutTime100 to the part of its net duration (Duration100 minus
        /// BreakTime100) that, added to the WorkTime100 of the user's other entries on the same
        /// task and date, exceeds the day's limit. entriesAtDate stays null on every early return
        /// before the load; after it, the list holds those other entries, and some of them may have
        /// been changed in place.
        /// </summary>
        protected virtual void AdjustCutOffTime(ITellaLinConnection connection, ITimeEntry timeEntry, out List<ITimeEntry> entriesAtDate)
        {
            entriesAtDate = null;

            var taskId = timeEntry.TaskId;
            var userId = timeEntry.UserId;
            var entryDate = timeEntry.LogonDate;
            var excludedTimeEntryId = timeEntry.Id;
            var origDuration = timeEntry.Duration100 - timeEntry.BreakTime100;

            // Vacation books the whole duration as cut time and drops the break, without looking
            // up the task or any other entries.
            if (timeEntry.Usage == TimeEntryType.Vacation)
            {
                timeEntry.CutTime100 = timeEntry.Duration100;
                timeEntry.BreakTime100 = 0;
                return;
            }

            if (taskId == Guid.Empty)
                return;

            var task = ProjectStorage.LoadTasksById(connection, new[] { taskId }).FirstOrDefault();

            if (task == null || task.WorkTimeRestriction == Enums.Projects.TimeRestriction.Unrestricted)
                return;

            entriesAtDate = TimeEntryStorage.GetTimeEntriesAtDate(connection, userId, entryDate, Guid.Empty, taskId);

            // Skip current time entry
            entriesAtDate.RemoveAll(te => te.Id == excludedTimeEntryId);

            var upperWorkTimeLimit = 0d;

            // A restriction value not handled here, or a missing work day model or per-day
            // maximum, leaves the limit at 0, so the cut time becomes net duration plus the work
            // already booked.
            switch (task.WorkTimeRestriction)
            {
                case Enums.Projects.TimeRestriction.AccordingToWorkModel:
                    upperWorkTimeLimit = WorkModelService.GetWorkDayModel(connection, userId, entryDate)?.EstimatedWorkTime ?? 0;
                    break;

                case Enums.Projects.TimeRestriction.SpecificWorkingTime:
                    upperWorkTimeLimit = task.MaxTaskWorkingTimePerDay ?? 0;
                    break;
            }

            var sumAlreadyBookedWorkOnTaskAtDate = entriesAtDate.Sum(e => e.WorkTime100);
            // A positive value is how far the entries together overshoot the limit; a negative
            // value is room left under it. Example: limit 8, net duration 2, other entries' work 4
            // gives -2, so CutTime100 is 0 and 2 units are free.
            var adjustedWorkTime = origDuration + sumAlreadyBookedWorkOnTaskAtDate - upperWorkTimeLimit;

            timeEntry.CutTime100 = Math.Max(0, adjustedWorkTime);

            if (adjustedWorkTime >= 0)
                return;

            var unfilledUpperWorkingTimeAmount = Math.Abs(adjustedWorkTime);

            // Hands the free amount back to the other entries in list order; each entry with cut
            // time moves what it can into WorkTime100 and takes the new entry's Usage. Continuing
            // the example: an entry cut 1 moves all of it (1 still free), then an entry cut 3
            // moves 1, keeps cut 2 and ends by return.
            foreach (var entry in entriesAtDate)
            {
                if (entry.CutTime100 == 0)
                    continue;

                // Zero when this entry's cut time covers the whole remaining free amount.
                var remaining = Math.Max(0, unfilledUpperWorkingTimeAmount - entry.CutTime100);
                if (remaining == 0)
                {
                    entry.WorkTime100 += unfilledUpperWorkingTimeAmount;
                    entry.CutTime100 -= unfilledUpperWorkingTimeAmount;
                    entry.Usage = timeEntry.Usage;
                    return;
                }

                // This entry's cut time is smaller than the free amount, so all of it becomes work
                // time and the rest carries on to the next entry. If the list runs out first, the
                // leftover is simply dropped.
                unfilledUpperWorkingTimeAmount -= entry.CutTime100;
                entry.WorkTime100 += entry.CutTime100;
                entry.CutTime100 = 0;
                entry.Usage = timeEntry.Usage;
            }
        }

        #endregion

        #region import

        /// <summary>
        /// Returns one new TimeEntryStub per row, in row order. It also outputs one project per
        /// distinct lowercased project name and one customer per distinct (CustomerRefNr,
        /// CustomerName) pair, each cloned from the first row of its group. Entries take their
        /// ProjectId and CustomerId from these clones.
        /// </summary>
        public List<ITimeEntry> ConvertToTimeEntries(ITellaLinConnection connection, Guid userId, List<ImportRow> rows, out List<IProject> projects, out List<ICustomer> customers)
        {
            var commonTasks = ProjectService.GetAllCommonTasks(connection);

            var groupedProjects =
                    from r in rows
                    where r.ProjectDetails != null
                    select new { ProjectDetails = r.ProjectDetails, TaskDetails = r.TaskDetails } into p
                    group p by p.ProjectDetails.ProjectName.ToLower();

            projects = groupedProjects.Select(g =>
                           {
                               var localProject = ObjectHelper.Clone<ProjectStub, IProject>(g.First().ProjectDetails);
                               // Keeps only task descriptions that differ from every common task's
                               // description, compared case-sensitively. These are then
                               // deduplicated by lowercased description, keeping the first
                               // occurrence.
                               localProject.TaskList = ObjectHelper.CloneCollection<TaskStub, ITask>(
                                   from t in g
                                   where t.TaskDetails != null && commonTasks.All(ct => ct.Description != t.TaskDetails.Description)
                                   select t.TaskDetails into task
                                   group task by task.Description.ToLower() into taskGroup
                                   select taskGroup.First()).ToList<ITask>();
                               return localProject;
                           }).Cast<IProject>().ToList();

            var groupedCustomers =
                from r in rows
                where r.CustomerDetails != null
                select new { r.CustomerDetails } into c
                group c by new { CustomerId = c.CustomerDetails.CustomerRefNr, CustomerName = c.CustomerDetails.CustomerName };

            // The grouping key compares reference number and name exactly, so values that differ
            // only in case produce separate customers.
            customers = (from g in groupedCustomers
                            select ObjectHelper.Clone<CustomerStub, ICustomer>(g.First().CustomerDetails)).Cast<ICustomer>().ToList();

            // Copies are needed because C# does not allow out parameters inside lambdas or query
            // expressions.
            var localProjects = projects;
            var localCustomers = customers;

            // Lookups here compare project names and task descriptions ignoring case, as the
            // grouping above does.
            return (from row in rows
                       select new TimeEntryStub
                       {
                           // TaskId, WorktimeFactor, BudgetFactor and Usage follow one chain:
                           // first the row's project task by lowercased description, then a common
                           // task with exactly the same description, then the defaults Guid.Empty,
                           // 1, 1 and 0. A row with task but no project details goes straight to
                           // the common tasks. CustomerId matches on row.CustomerName and
                           // row.CustomerRefNr: both together ignoring case, then UniqueOrDefault
                           // on reference number, then on name.
                           UserId = userId,

                           Description = row.Description,

                           ProjectId = row.ProjectDetails == null ? Guid.Empty : localProjects.First(p => p.ProjectName.ToLower() == row.ProjectDetails.ProjectName.ToLower()).Id,

                           TaskId = row.TaskDetails == null
                                       ? Guid.Empty
                                       : localProjects.FirstOrDefault(p => p.ProjectName.ToLower() == row.ProjectDetails?.ProjectName.ToLower())?.TaskList.FirstOrDefault(t => t.Description.ToLower() == row.TaskDetails.Description.ToLower())?.Id
                                         ?? commonTasks.FirstOrDefault(t => t.Description == row.TaskDetails.Description)?.Id
                                         ?? Guid.Empty,

                           CustomerId = row.CustomerDetails == null
                               ? Guid.Empty
                               : localCustomers.FirstOrDefault(c => c.CustomerName.Equals(row.CustomerName, StringComparison.CurrentCultureIgnoreCase) && c.CustomerRefNr.Equals(row.CustomerRefNr, StringComparison.CurrentCultureIgnoreCase))?.Id
                                 ?? localCustomers.UniqueOrDefault(c => !string.IsNullOrEmpty(row.CustomerRefNr) && c.CustomerRefNr.Equals(row.CustomerRefNr, StringComparison.CurrentCultureIgnoreCase))?.Id
                                 ?? localCustomers.UniqueOrDefault(c => !string.IsNullOrEmpty(row.CustomerName) && c.CustomerName.Equals(row.CustomerName, StringComparison.CurrentCultureIgnoreCase))?.Id
                                 ?? Guid.Empty,

                           LogonTime = row.LogonTime,
                           LogoffTime = row.LogoffTime,

                           IsNew = true,

                           BreakTime100 = row.BreakTime100,
                           Duration100 = row.Duration100,

                           WorktimeFactor = row.TaskDetails == null
                                                ? 1
                                                : (localProjects.FirstOrDefault(p => p.ProjectName.ToLower() == row.ProjectDetails?.ProjectName.ToLower())?.TaskList.FirstOrDefault(t => t.Description.ToLower() == row.TaskDetails.Description.ToLower())?.WorktimeFactor
                                                  ?? commonTasks.FirstOrDefault(t => t.Description == row.TaskDetails.Description)?.WorktimeFactor
                                                  ?? 1),

                           BudgetFactor = row.TaskDetails == null
                                              ? 1
                                              : (localProjects.FirstOrDefault(p => p.ProjectName.ToLower() == row.ProjectDetails?.ProjectName.ToLower())?.TaskList.FirstOrDefault(t => t.Description.ToLower() == row.TaskDetails.Description.ToLower())?.BudgetFactor
                                                ?? commonTasks.FirstOrDefault(t => t.Description == row.TaskDetails.Description)?.BudgetFactor
                                                ?? 1),

                           IsOnSite = row.IsOnSite,
                           IsImportant = row.IsImportant,
                           IsPaid = row.IsPaid,

                           Usage = row.TaskDetails == null
                                       ? 0
                                       : (localProjects.FirstOrDefault(p => p.ProjectName.ToLower() == row.ProjectDetails?.ProjectName.ToLower())?.TaskList.FirstOrDefault(t => t.Description.ToLower() == row.TaskDetails.Description.ToLower())?.Usage
                                         ?? commonTasks.FirstOrDefault(t => t.Description == row.TaskDetails.Description)?.Usage
                                         ?? 0)

                       }).Cast<ITimeEntry>().ToList();
        }

        /// <summary>
        /// Fills CustomerDetails on every row that has a customer reference number or name. It
        /// matches against the customers returned for a default CustomerSearchStub, using the same
        /// order as ConvertToTimeEntries: both fields ignoring case, then UniqueOrDefault on
        /// reference number, then on name.
        /// </summary>
        public void EnhanceImportWithCustomers(ITellaLinConnection connection, Guid userId, ImportMode importMode, List<ImportRow> rows)
        {
            var customers = CustomerService.SearchCustomers(connection, new CustomerSearchStub());

            var createdCustomers = new List<ICustomer>();

            foreach (var row in from r in rows where !string.IsNullOrEmpty(r.CustomerRefNr) || !string.IsNullOrEmpty(r.CustomerName) select r)
            {
                var customerDetails =
                    customers.FirstOrDefault(c => c.CustomerName.Equals(row.CustomerName, StringComparison.CurrentCultureIgnoreCase) && c.CustomerRefNr.Equals(row.CustomerRefNr, StringComparison.CurrentCultureIgnoreCase)) ??
                    customers.UniqueOrDefault(c => !string.IsNullOrEmpty(row.CustomerRefNr) && c.CustomerRefNr.Equals(row.CustomerRefNr, StringComparison.CurrentCultureIgnoreCase)) ??
                    customers.UniqueOrDefault(c => !string.IsNullOrEmpty(row.CustomerName) && c.CustomerName.Equals(row.CustomerName, StringComparison.CurrentCultureIgnoreCase));

                if (customerDetails != null)
                {
                    row.CustomerDetails = customerDetails;
                }
                else
                {
                    // In any other mode the first unmatched row aborts with
                    // MissingCustomerException. Customers created for earlier rows are then not
                    // saved, because saving happens only after the loop.
                    if (importMode != ImportMode.CreateUnknownCustomers)
                    {
                        throw new MissingCustomerException(row.CustomerRefNr, row.CustomerName);
                    }

                    var customer = CustomerService.CreateCustomer(connection);
                    customer.CustomerRefNr = row.CustomerRefNr;
                    customer.CustomerName = row.CustomerName;

                    createdCustomers.Add(customer);
                    // Also added to the search list, so later rows with the same reference number
                    // or name match this customer instead of creating another one.
                    customers.Add(customer);

                    row.CustomerDetails = customer;
                }
            }

            // All new customers are saved in one call, once every row has been resolved.
            if (createdCustomers.Any())
            {
                CustomerService.SaveCustomers(connection, createdCustomers);
            }
        }

        #endregion
    }

    #endregion
}
