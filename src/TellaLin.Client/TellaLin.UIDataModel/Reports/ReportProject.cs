/*
 * Wraps one IReportProject report record so it can be shown in report views, and adds the name of
 * an optional parent project. The constructor first checks that the given parent matches the
 * record's parent id. It then fixes the three work-time figures once, either computed from a set
 * of time rows or copied from the record. Every other value is read from the wrapped record on
 * each access rather than copied. Most public properties carry a UIDescription attribute that
 * pairs a resource name with an access key, a display group and, for numbers and dates, a format
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Enums.Core;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.UIDataModel.Resources;

namespace TellaLin.UIDataModel.Reports
{
    [Serializable]
    public class ReportProject : ReportCustomer, IReportProject
    {
        /// <summary>
        /// The record that all pass-through properties read. Only the three-argument constructor
        /// sets it, so after the parameterless constructor it stays null and reading any of those
        /// properties throws NullReferenceException.
        /// </summary>
        private readonly IReportProject project;

        /// <summary>
        /// Optional, and read only by ParentProjectName, which yields null when no parent was
        /// given.
        /// </summary>
        private readonly IReportProject parentProject;

        /// <summary>
        /// Leaves both wrapped references null and the three stored work figures at 0.0, so only
        /// those figures can be read without an exception.
        /// </summary>
        public ReportProject()
        {
        }

        #region Constructors

        /// <summary>
        /// Passing null for times takes the work figures from coveredProject. An empty sequence is
        /// not null: it takes the computed branch and yields 0.0 for all three figures.
        /// </summary>
        public ReportProject(IReportProject coveredProject, IReportProject parentProject, IEnumerable<IReportProjectTime> times = null)
            : base(coveredProject)
        {
            project = coveredProject;
            this.parentProject = parentProject;

            // The parent is matched by its Id against the record's ParentProjectId, and a mismatch
            // stops construction. A null parent is accepted for any record.
            if (parentProject != null && parentProject.Id != project.ParentProjectId)
            {
                throw new ArgumentException("Wrong parent project assigned (" + parentProject.ProjectName + "/" + project.ProjectName + ")", nameof(parentProject));
            }

            if (times != null)
            {
                // The rows are materialised once because they are read in three separate passes
                // below, so a lazy or one-shot sequence is not enumerated repeatedly.
                var timeList = times.ToList();
                HoursWorked = timeList.Sum(t => t.HoursWorked);
                // Every row whose PoolType is "P" adds its ScheduledWork. For example, "P" rows of
                // 10 and 5 give 15.
                var privatePool = timeList.Where(tl => tl.PoolType == "P").Sum(t => t.ScheduledWork);
                // Only the first row with PoolType "S" counts, and any later "S" rows are ignored.
                // For example, "S" rows of 20 and 20 contribute 20, and 0 is used when no such row
                // exists.
                var sharedPool = timeList.FirstOrDefault(tl => tl.PoolType == "S")?.ScheduledWork ?? 0;
                // Continuing the example, 15 + 20 gives a ScheduledWork of 35.
                ScheduledWork = privatePool + sharedPool;
                // Clamped at zero. With 40 hours worked against 35 scheduled, 35 − 40 = −5 becomes
                // 0, so overrun never shows as a negative value here.
                AvailableWork = Math.Max(0.0, ScheduledWork - HoursWorked);
                // Returning here keeps the fallback copy below from overwriting the computed
                // figures.
                return;
            }

            // Without time rows, all three figures come straight from the record, and
            // AvailableWork is taken as is with no clamping.
            HoursWorked = coveredProject.HoursWorked;
            ScheduledWork = coveredProject.ScheduledWork;
            AvailableWork = coveredProject.AvailableWork;
        }

        #endregion Constructors
        #region IReportProject ReportCustomerDto implementations

        /// <summary>
        /// Explicit implementation, reachable only through an IReportProject reference. It returns
        /// the record's customer object as it stands.
        /// </summary>
        ReportCustomerDto IReportProject.Customer => project.Customer;

        public Guid? ProjectCustomerId => project.ProjectCustomerId;

        #endregion
        #region interface IReportProject Implementations

        public DateTime? ReportingDate => project.ReportingDate;

        public Guid ProjectId => project.ProjectId;

        public Guid ParentProjectId => project.ParentProjectId;

        public Guid ProjectOwnerId => project.ProjectOwnerId;

        /// <summary>
        /// Comes from the separately supplied parent rather than from the wrapped record, so it is
        /// null whenever no parent was passed in.
        /// </summary>
        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.ParentProjectName), "projects@access", Group = "BasicData", IsDefault = false)]
        public string ParentProjectName => parentProject?.ProjectName;

        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.ProjectName), "projects@access", Group = "BasicData", IsDefault = true)]
        public string ProjectName => project.ProjectName;

        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.ProjectDisplayName), "projects@access", Group = "BasicData")]
        public string ProjectDisplayName => project.ProjectDisplayName;

        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.ProjectDescription), "projects@access", Group = "BasicData", IsDefault = true)]
        public string ProjectDescription => project.ProjectDescription;

        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.ProjectOwner), "projects@access", Group = "BasicData", IsDefault = true)]
        public string ProjectOwner => project.ProjectOwner;


        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.CostCenter), "projects@access", Group = "BasicData")]
        public string CostCenter => project.CostCenter;


        public long TextColor => project.TextColor;


        public long BackgroundColor => project.BackgroundColor;


        public double? ProjectChargingJourneyTime => project.ProjectChargingJourneyTime;


        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.ProjectState), "projects@access", Group = "Status")]
        public ProjectState ProjectState => project.ProjectState;

        public ProjectState ManualProjectState => project.ManualProjectState;

        public string ManualProjectImage => project.ManualProjectImage;

        public string AutomaticProjectImage => project.AutomaticProjectImage;


        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.YellowTrafficLight), "projects@access", Group = "Status", StringFormat = "{0:0.00}")]
        public double YellowTrafficLight => project.YellowTrafficLight;


        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.RedTrafficLight), "projects@access", Group = "Status", StringFormat = "{0:0.00}")]
        public double RedTrafficLight => project.RedTrafficLight;


        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.ProjectStateDescription), "projects@access", Group = "Status")]
        public string ProjectStateDescription => project.ProjectStateDescription;

        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.ProjectLifeCycle), "projects@access", Group = "Status", IsDefault = true)]
        public ProjectLifeCycle ProjectLifeCycle => project.ProjectLifeCycle;
        public bool IsProjectDeleted => project.IsProjectDeleted;

        public bool IsProjectDone => project.IsProjectDone;

        public bool IsProjectActive => project.IsProjectActive;

        public bool IsProjectInPlanning => project.IsProjectInPlanning;


        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.IsProjectTimeSet), "projects@access", Group = "Contingents")]
        public bool IsProjectTimeSet => project.IsProjectTimeSet;


        /// <summary>
        /// Declared with new, so it hides the base member. A caller holding this object as
        /// ReportCustomer reads the base value, not the figure computed in the constructor.
        /// </summary>
        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.ScheduledWork), "projects@manage", Group = "Contingents", StringFormat = "{0:0.00}")]
        public new double ScheduledWork { get; }


        /// <summary>
        /// Stored once by the constructor, like ScheduledWork and HoursWorked. It is either the
        /// clamped difference or the record's own value.
        /// </summary>
        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.AvailableWork), "projects@manage", Group = "Contingents", StringFormat = "{0:0.00}")]
        public double AvailableWork { get; }


        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.HoursWorked), "projects@manage", Group = "Contingents", StringFormat = "{0:0.00}")]
        public double HoursWorked { get; }


        /// <summary>
        /// Read from the record, not from the time rows. When rows were supplied, PrivatePool plus
        /// SharedPool need not equal ScheduledWork.
        /// </summary>
        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.SharedPool), "projects@manage", Group = "Contingents", StringFormat = "{0:0.00}")]
        public double SharedPool => project.SharedPool;


        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.PrivatePool), "projects@manage", Group = "Contingents", StringFormat = "{0:0.00}")]
        public double PrivatePool => project.PrivatePool;


        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.IsProjectMaxWorkingTimeExceedable), "projects@access", Group = "Contingents")]
        public bool IsProjectMaxWorkingTimeExceedable => project.IsProjectMaxWorkingTimeExceedable;

        public double? ProjectMaxWorkingTime => project.ProjectMaxWorkingTime;


        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.IsProjectTimeLimited), "projects@access", Group = "TimeFrame")]
        public bool IsProjectTimeLimited => project.IsProjectTimeLimited;


        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.StartDate), "projects@access", Group = "TimeFrame", StringFormat = "{0:d}", IsDefault = true)]
        public DateTime? StartDate => project.StartDate;


        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.EndDate), "projects@access", Group = "TimeFrame", StringFormat = "{0:d}", IsDefault = true)]
        public DateTime? EndDate => project.EndDate;


        public List<ReportTaskDto> TaskList => project.TaskList;

        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.Tasks), "projects@access", Group = "Tasks")]
        public string Tasks => project.Tasks;

        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.DontInheritCommonTasks), "projects@access", Group = "Tasks")]
        public bool DontInheritCommonTasks => project.DontInheritCommonTasks;

        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.IsOrderBased), "projects@access", Group = "Order")]
        public bool IsOrderBased => project.IsOrderBased;

        /// <summary>
        /// Returns the base value unchanged, and redeclares it with new so that this class's
        /// UIDescription for the Order group applies.
        /// </summary>
        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.CustomerName), "projects@access", Group = "Order")]
        public new string CustomerName => base.CustomerName;

        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.ContractId), "projects@access", Group = "Order")]
        public string ContractId => project.ContractId;

        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.OrderType), "projects@access", Group = "Order")]
        public OrderType OrderType => project.OrderType;

        public bool IsPrivateSector => project.IsPrivateSector;

        public bool IsPublicService => project.IsPublicService;

        public bool IsSupplyOfTemporaryWorkers => project.IsSupplyOfTemporaryWorkers;

        public bool IsServiceContract => project.IsServiceContract;

        public bool IsContractToProduceAWork => project.IsContractToProduceAWork;

        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.PlaceOfServiceProvision), "projects@access", Group = "Order")]
        public string PlaceOfServiceProvision => project.PlaceOfServiceProvision;


        /// <summary>
        /// The accounting and access groups use the "projectsMonetary@access" key, whereas the
        /// contingent figures above use "projects@manage".
        /// </summary>
        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.Account), "projectsMonetary@access", Group = "Accounting")]
        public string Account => project.Account;


        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.Currency), "projectsMonetary@access", Group = "Accounting")]
        public string Currency => project.Currency;


        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.ProjectPricePerHour), "projectsMonetary@access", Group = "Accounting", StringFormat = "{0:0.00}")]
        public double ProjectPricePerHour => project.ProjectPricePerHour;


        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.Vat), "projectsMonetary@access", Group = "Accounting", StringFormat = "{0:0.00}")]
        public double Vat => project.Vat;


        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.RoundPrecisionInMinutes), "projectsMonetary@access", Group = "Accounting")]
        public int RoundPrecisionInMinutes => project.RoundPrecisionInMinutes;


        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.Rounding), "projectsMonetary@access", Group = "Accounting")]
        public Rounding Rounding => project.Rounding;


        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.FurtherAccountingDetails), "projectsMonetary@access", Group = "Accounting")]
        public string FurtherAccountingDetails => project.FurtherAccountingDetails;


        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.ProjectAvailability), "projectsMonetary@access", Group = "Access")]
        public ProjectAvailability ProjectAvailability => project.ProjectAvailability;

        public bool IsAvailableForAll => project.IsAvailableForAll;

        public bool IsAvailableForSelected => project.IsAvailableForSelected;

        public bool IsAvailableForNone => project.IsAvailableForNone;

        public List<ReportProjectUserDto> UserRelations => project.UserRelations;

        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.ProjectMembersCount), "projectsMonetary@access", Group = "Access")]
        public int? ProjectMembersCount => project.ProjectMembersCount;

        /// <summary>
        /// Unlike every other described property here, it uses the "userProfiles@access" key and
        /// the "TechGroup" group.
        /// </summary>
        [UIDescription(typeof(ReportProjectRes), nameof(ReportProjectRes.ProjectCode), "userProfiles@access", Group = "TechGroup", IsDefault = true)]
        public string ProjectCode => project.ProjectCode;

        #endregion

        #region Obsolete fields
        /// <summary>
        /// These old names return the same record values as ProjectPricePerHour,
        /// ProjectMaxWorkingTime and ProjectChargingJourneyTime.
        /// </summary>
        [Obsolete]
        public double PricePerHour => project.ProjectPricePerHour;

        [Obsolete]
        public double? MaxWorkingTime => project.ProjectMaxWorkingTime;

        [Obsolete]
        public double? ChargingJourneyTime => project.ProjectChargingJourneyTime;
        #endregion
    }
}
