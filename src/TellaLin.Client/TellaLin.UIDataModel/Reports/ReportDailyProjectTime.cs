/*
 * Wraps a project, a user and either a time record or a plain project user relation into one flat
 * report row that answers the project, project user, time and user interfaces at once. Nearly
 * every property reads and writes straight through to one of the wrapped objects, so setting a
 * value on the row changes that object rather than a copy held here. A few members are derived
 * instead. The rate, working time limit, journey time and customer first look for this user's
 * entry in the project's user relations before falling back. The task list is flattened into one
 * string, and a traffic light colour is computed from worked against scheduled hours. The
 * constructor chosen decides whether time values come from a real record or fall back to zero and
 * scheduled work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Dao.Core;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Users;
using TellaLin.Enums.Core;
using TellaLin.Enums.Projects;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.UIDataModel.Reports
{
    /// <summary>
    /// Represents a data set of times for a project in a report
    /// </summary>
    [Serializable]
    public class ReportDailyProjectTime : ICoreUser, IProject, IProjectUser, IProjectTime, IUser
    {
        /// <summary>
        /// The project is dereferenced by almost every member, so a row built with the empty
        /// constructor throws on first use of those members.
        /// </summary>
        private readonly IProject project;
        /// <summary>
        /// Null when the row was built from a plain project user relation; getters then fall back
        /// and setters throw.
        /// </summary>
        private readonly IProjectTime times;
        /// <summary>
        /// Supplies scheduled work, pool type and member type. In the combined constructor it is
        /// the same object as the time record; in the planned-work constructor it is a separate
        /// relation.
        /// </summary>
        private readonly IProjectUser projectUser;
        /// <summary>
        /// Source of every user pass-through below. It also supplies the id that picks this user's
        /// relation, and the last fallback for the journey time.
        /// </summary>
        private readonly IUser user;

        /// <summary>
        /// Combined project user time.
        /// </summary>
        public ReportDailyProjectTime(IProject repProject, IProjectTime repTimes,IUser repUser) : this()
        {
            // The chained empty constructor sets nothing, so these assignments are the whole
            // setup. Because the fields are readonly, the wrapped references stay fixed for the
            // row's life and only their contents can change.
            project = repProject;
            times = repTimes;
            user = repUser;
            // The time record also serves as the project user relation, so scheduled work and pool
            // type come from the same object as the hours.
            projectUser = repTimes;
        }

        /// <summary>
        /// Empty Constructor for a report.
        /// </summary>
        public ReportDailyProjectTime()
        {
        }

        /// <summary>
        /// Row for planned work with no booked time: hours worked read as zero and available work
        /// falls back to the scheduled work.
        /// </summary>
        public ReportDailyProjectTime(IProject repProject, IProjectUser repProjectUser,IUser repUser)
        {
            // Explicit null marks the missing time record, which every null-conditional getter
            // below relies on to return its fallback.
            times = null;
            project = repProject;
            user = repUser;
            // Here scheduled work, pool type and member type come from the relation, not from a
            // time record.
            projectUser = repProjectUser;
        }



        #region IEntity

        /// <summary>
        /// Id and IsNew are kept on the row itself and are not passed through to the project or
        /// user.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Stored on the row like Id, so it says nothing about whether the wrapped project or user
        /// is new.
        /// </summary>
        public bool IsNew { get; set; }

        #endregion IEntity

        #region IAuditEntity

        /// <summary>
        /// Audit fields come from the project, not from the time record or the user.
        /// </summary>
        public Guid CreatedBy
        {
            // Writes here change the wrapped project's audit data directly, so saving that project
            // later carries the new value.
            get => project.CreatedBy;
            set => project.CreatedBy = value;
        }

        public DateTime Created
        {
            get => project.Created;
            set => project.Created = value;
        }

        public Guid LastUpdateBy
        {
            get => project.LastUpdateBy;
            set => project.LastUpdateBy = value;
        }

        public DateTime LastUpdate
        {
            get => project.LastUpdate;
            set => project.LastUpdate = value;
        }

        #endregion IAuditEntity

        #region IProject

        /// <summary>
        /// The public project id and the explicit IProjectUser id both read and write the same
        /// project value.
        /// </summary>
        public Guid ProjectId
        {
            get => project.ProjectId;
            set => project.ProjectId = value;
        }

        public double ScheduledWork
        {
            // In the combined constructor this reads the time record acting as relation.
            // AvailableWork also falls back to this value, and the traffic light divides against
            // it.
            get => projectUser.ScheduledWork;
            set => projectUser.ScheduledWork = value;
        }

        /// <summary>
        /// Reads as zero when there is no time record, but writing then throws because the setter
        /// does not check for null.
        /// </summary>
        public double HoursWorked
        {
            get => times?.HoursWorked ?? 0;
            set => times.HoursWorked = value;
        }

        /// <summary>
        /// Without a time record the whole scheduled work counts as available, e.g. 40 scheduled
        /// hours give 40 available.
        /// </summary>
        public double AvailableWork
        {
            get => times?.AvailableWork ?? projectUser.ScheduledWork;
            set => times.AvailableWork = value;
        }

        /// <summary>
        /// Both approval figures read as zero without a time record, the same fallback as
        /// HoursWorked.
        /// </summary>
        public double ApprovedHours { get => times?.ApprovedHours ?? 0; set => times.ApprovedHours = value; }

        /// <summary>
        /// With a time record present, this and ApprovedHours are whatever that record holds; the
        /// row adds nothing to them.
        /// </summary>
        public double HoursToApprove { get => times?.HoursToApprove ?? 0; set => times.HoursToApprove = value; }

        /// <summary>
        /// Pool Type
        /// </summary>
        public string PoolType
        {
            // Comes from the project user relation, so rows for the same project and user can
            // differ when built from different relations.
            get => projectUser.PoolType;
            set => projectUser.PoolType = value;
        }

        public Guid ParentProjectId
        {
            get => project.ParentProjectId;
            set => project.ParentProjectId = value;
        }

        public Guid ProjectOwnerId
        {
            get => project.ProjectOwnerId;
            set => project.ProjectOwnerId = value;
        }
        public string Currency
        {
            get => project.Currency;
            set => project.Currency = value;
        }

        /// <summary>
        /// Project user relation.
        /// </summary>
        public double PricePerHour
        {
            // A rate set on this user's relation to the project wins over the project rate; e.g.
            // project 80 and relation 95 gives 95, and with no matching relation gives 80.
            get => project.UserRelations?.FirstOrDefault(r => r.UserId == UserId)?.PricePerHour ?? project.PricePerHour;

            // Writes are ignored because the value is derived; set ProjectPricePerHour or the user
            // relation instead.
            set { }
        }

        /// <summary>
        /// Project main project tag. Many reports dont need a user connection.
        /// </summary>
        public double ProjectPricePerHour
        {
            // The project's own rate, without the per user override, for reports that have no
            // user.
            get => project.PricePerHour;
            // Writing here moves the PricePerHour fallback too, but only shows in PricePerHour
            // when no relation for this user exists; with project 80 changed to 90 and no
            // relation, PricePerHour reads 90.
            set => project.PricePerHour = value;
        }

        public double Vat
        {
            get => project.Vat;
            set => project.Vat = value;
        }

        public long TextColor
        {
            get => project.TextColor;
            set => project.TextColor = value;
        }

        public long BackgroundColor
        {
            get => project.BackgroundColor;
            set => project.BackgroundColor = value;
        }

        public string ProjectName
        {
            get => project.ProjectName;
            set => project.ProjectName = value;
        }

        public string ProjectDescription
        {
            get => project.ProjectDescription;
            set => project.ProjectDescription = value;
        }

        /// <summary>
        /// Derived only from the life cycle; a project in any other life cycle reads false here.
        /// </summary>
        public bool IsProjectDeleted => project.ProjectLifeCycle == ProjectLifeCycle.Deleted;

        /// <summary>
        /// The getter reads the life cycle while the setter writes the project's separate flag. A
        /// value written through IProject therefore shows here only if the project's life cycle
        /// reflects it.
        /// </summary>
        bool IProject.IsProjectDeleted { get => IsProjectDeleted; set => project.IsProjectDeleted = value; }

        /// <summary>
        /// Like the other life cycle checks, this compares against one life cycle value and has no
        /// setter of its own.
        /// </summary>
        public bool IsProjectDone => project.ProjectLifeCycle == ProjectLifeCycle.Done;

        public bool IsProjectActive => project.ProjectLifeCycle == ProjectLifeCycle.Active;

        public bool IsProjectInPlanning => project.ProjectLifeCycle == ProjectLifeCycle.InPlanning;

        public ProjectLifeCycle ProjectLifeCycle
        {
            get => project.ProjectLifeCycle;
            set => project.ProjectLifeCycle = value;
        }

        public ProjectAvailability ProjectAvailability
        {
            get => project.ProjectAvailability;
            set => project.ProjectAvailability = value;
        }

        /// <summary>
        /// Read-only pass-through; the row does not compute whether the project is time limited.
        /// </summary>
        public bool IsProjectTimeLimited => project.IsProjectTimeLimited;

        public DateTime StartDate
        {
            get => project.StartDate;
            set => project.StartDate = value;
        }

        public DateTime EndDate
        {
            get => project.EndDate;
            set => project.EndDate = value;
        }

        /// <summary>
        /// Only reachable through an IProject reference. Replacing the list here changes what Tasks
        /// returns, since both read the same project list.
        /// </summary>
        List<ITask> IProject.TaskList
        {
            get => project.TaskList;
            set => project.TaskList = value;
        }

        /// <summary>
        /// Task descriptions joined with semicolons; an empty string when the project has no task
        /// list.
        /// </summary>
        public string Tasks
        {
            get
            {
                if (project.TaskList == null)
                {
                    return string.Empty;
                }

                // Descriptions keep the list order. For example, tasks "Design" and "Test" give
                // "Design;Test", and an empty list gives an empty string just like a missing one.
                return string.Join(";", project.TaskList.Select(t => t.Description));
            }
        }

        /// <summary>
        /// Only reachable through an IProject reference. The rate, limit, journey time and customer
        /// lookups search this same list, so replacing it changes all four.
        /// </summary>
        List<IProjectUserRelation> IProject.UserRelations
        {
            get => project.UserRelations;
            set => project.UserRelations = value;
        }

        /// <summary>
        /// The user's relation limit wins over the project limit, but writes always go to the
        /// project, so a value set here may not read back.
        /// </summary>
        public double? MaxWorkingTime
        {
            get => project.UserRelations?.FirstOrDefault(r => r.UserId == UserId)?.MaxWorkingTime ?? project.MaxWorkingTime;

            set => project.MaxWorkingTime = value;
        }

        public double? ChargingJourneyTime
        {
            // Falls back from the user's relation, to the project, then to the user's default, so
            // it is never null when the user default is set.
            get => project.UserRelations?.FirstOrDefault(r => r.UserId == UserId)?.ChargingJourneyTime ?? project.ChargingJourneyTime ?? user.DefaultChargingJourneyTime;

            // A relation value for this user still wins on read, so writing here shows only when
            // no such relation exists.
            set => project.ChargingJourneyTime = value;
        }

        /// <summary>
        /// Reading prefers the relation's customer while writing changes the project's customer.
        /// </summary>
        public Guid CustomerId
        {
            get => project.UserRelations?.FirstOrDefault(r => r.UserId == UserId)?.CustomerId ?? project.CustomerId;

            set => project.CustomerId = value;
        }

        /// <summary>
        /// Traffic light from hours worked against scheduled work. With 100 scheduled hours, yellow
        /// 0.8 and red 1.0: 85 hours give yellow and 101 give red. Zero scheduled work is always
        /// green.
        /// </summary>
        public string AutomaticProjectImage
        {
            get
            {
                if (ScheduledWork == 0)
                    return "green";

                // Red is tested first, so hours over both thresholds show red.
                if (HoursWorked > ScheduledWork * RedTrafficLight)
                    return "red";

                // The comparisons are strict. With 100 scheduled hours and a yellow fraction of
                // 0.8, exactly 80 hours stays green and 80.5 turns yellow.
                if (HoursWorked > ScheduledWork * YellowTrafficLight)
                    return "yellow";

                // A row without a time record reads zero hours, so with positive scheduled work
                // and non-negative fractions it lands here.
                return "green";
            }
        }

        public ProjectState ManualProjectState
        {
            // The manual state is stored on the project and is independent of the automatic
            // traffic light above.
            get => project.ManualProjectState;
            set => project.ManualProjectState = value;
        }

        public string ProjectStateDescription
        {
            get => project.ProjectStateDescription;
            set => project.ProjectStateDescription = value;
        }

        public bool DontInheritCommonTasks
        {
            get => project.DontInheritCommonTasks;
            set => project.DontInheritCommonTasks = value;
        }

        public bool IsOrderBased
        {
            get => project.IsOrderBased;
            set => project.IsOrderBased = value;
        }

        public string Account
        {
            get => project.Account;
            set => project.Account = value;
        }

        public string CostCenter
        {
            get => project.CostCenter;
            set => project.CostCenter = value;
        }

        public OrderType OrderType
        {
            get => project.OrderType;
            set => project.OrderType = value;
        }

        public string ContractId
        {
            get => project.ContractId;
            set => project.ContractId = value;
        }

        public string PlaceOfServiceProvision
        {
            get => project.PlaceOfServiceProvision;
            set => project.PlaceOfServiceProvision = value;
        }

        /// <summary>
        /// Passed through unchanged; the row applies no rounding to its own hour values.
        /// </summary>
        public int RoundPrecisionInMinutes
        {
            get => project.RoundPrecisionInMinutes;
            set => project.RoundPrecisionInMinutes = value;
        }

        public Rounding Rounding
        {
            get => project.Rounding;
            set => project.Rounding = value;
        }

        /// <summary>
        /// Used as a fraction of scheduled work by AutomaticProjectImage.
        /// </summary>
        public double YellowTrafficLight
        {
            // A fraction, not hours. For example, 0.8 against 50 scheduled hours puts the yellow
            // line at 40 hours.
            get => project.YellowTrafficLight;
            set => project.YellowTrafficLight = value;
        }

        public double RedTrafficLight
        {
            // Checked before yellow, so if it is set lower than the yellow fraction, yellow never
            // appears.
            get => project.RedTrafficLight;
            set => project.RedTrafficLight = value;
        }

        /// <summary>
        /// Explicit so IProjectUser reads the project id from the project, not from the project
        /// user relation.
        /// </summary>
        Guid IProjectUser.ProjectId
        {
            get => project.ProjectId;
            set => project.ProjectId = value;
        }

        #endregion IProject

        #region IProjectUser

        /// <summary>
        /// Null when there is no time record; writing then throws.
        /// </summary>
        public DateTime? Date
        {
            get => times?.Date;
            set => times.Date = value;
        }

        #endregion IProjectUser

        #region IUser

        /// <summary>
        /// Used to pick this user's relation in the rate, limit, journey time and customer lookups.
        /// </summary>
        public Guid UserId
        {
            // Writing a different id here also changes which relation the rate, limit, journey
            // time and customer lookups pick.
            get => user.UserId;
            set => user.UserId = value;
        }

        public string LogonName
        {
            get => user.LogonName;
            set => user.LogonName = value;
        }

        public string UserName
        {
            get => user.UserName;
            set => user.UserName = value;
        }

        /// <summary>
        /// Explicit implementation and the public Email below both pass through to the same user
        /// value.
        /// </summary>
        string IUser.Email
        {
            get => user.Email;
            set => user.Email = value;
        }

        public string PersonnelNumber
        {
            get => user.PersonnelNumber;
            set => user.PersonnelNumber = value;
        }

        public double DefaultOvertimeStartsAt
        {
            get => user.DefaultOvertimeStartsAt;
            set => user.DefaultOvertimeStartsAt = value;
        }

        public LeaveCarryForward DefaultLeaveCarryForward
        {
            get => user.DefaultLeaveCarryForward;
            set => user.DefaultLeaveCarryForward = value;
        }

        public LeaveExpiration DefaultLeaveExpiration
        {
            get => user.DefaultLeaveExpiration;
            set => user.DefaultLeaveExpiration = value;
        }

        public string TimeZone
        {
            get => user.TimeZone;
            set => user.TimeZone = value;
        }

        /// <summary>
        /// Read-only pass-through; change the zone through TimeZone instead.
        /// </summary>
        public TimeZoneInfo TimeZoneInfo => user.TimeZoneInfo;

        public string BirthName
        {
            get => user.BirthName;
            set => user.BirthName = value;
        }

        public string PrivatePostalAddress
        {
            get => user.PrivatePostalAddress;
            set => user.PrivatePostalAddress = value;
        }

        public DateTime? Birthday
        {
            get => user.Birthday;
            set => user.Birthday = value;
        }

        public string Birthplace
        {
            get => user.Birthplace;
            set => user.Birthplace = value;
        }

        public string Nationality
        {
            get => user.Nationality;
            set => user.Nationality = value;
        }

        public DateTime? DateOfJoining
        {
            get => user.DateOfJoining;
            set => user.DateOfJoining = value;
        }

        public DateTime? DateOfLeaving
        {
            get => user.DateOfLeaving;
            set => user.DateOfLeaving = value;
        }

        public string InsurancePolicyNumber
        {
            get => user.InsurancePolicyNumber;
            set => user.InsurancePolicyNumber = value;
        }

        public bool IsMainJob
        {
            get => user.IsMainJob;
            set => user.IsMainJob = value;
        }

        public bool HasOtherJobs
        {
            get => user.HasOtherJobs;
            set => user.HasOtherJobs = value;
        }

        public string JobDescription
        {
            get => user.JobDescription;
            set => user.JobDescription = value;
        }

        public string BankingInstitut
        {
            get => user.BankingInstitut;
            set => user.BankingInstitut = value;
        }

        public string InternationalBankAccountNumber
        {
            get => user.InternationalBankAccountNumber;
            set => user.InternationalBankAccountNumber = value;
        }

        public string BankIdentifierCode
        {
            get => user.BankIdentifierCode;
            set => user.BankIdentifierCode = value;
        }

        public double HourlyWage
        {
            get => user.HourlyWage;
            set => user.HourlyWage = value;
        }

        public double Salary
        {
            get => user.Salary;
            set => user.Salary = value;
        }

        public bool IsRelatedToEmployer
        {
            get => user.IsRelatedToEmployer;
            set => user.IsRelatedToEmployer = value;
        }

        public bool IsFreedFromPensionInsurance
        {
            get => user.IsFreedFromPensionInsurance;
            set => user.IsFreedFromPensionInsurance = value;
        }

        public UserRights Rights
        {
            get => user.Rights;
            set => user.Rights = value;
        }

        public OvertimeCutMode DefaultOvertimeCutMode
        {
            get => user.DefaultOvertimeCutMode;
            set => user.DefaultOvertimeCutMode = value;
        }

        public bool DefaultIsPaidOvertimeCalculated
        {
            get => user.DefaultIsPaidOvertimeCalculated;
            set => user.DefaultIsPaidOvertimeCalculated = value;
        }

        public DateTime DefaultBeginOfWork
        {
            get => user.DefaultBeginOfWork;
            set => user.DefaultBeginOfWork = value;
        }

        /// <summary>
        /// The public property is read-only, while the explicit IUser member below adds a setter on
        /// the same user value.
        /// </summary>
        public bool SelfEmployed => user.SelfEmployed;

        bool IUser.SelfEmployed { get => user.SelfEmployed; set => user.SelfEmployed = value; }

        /// <summary>
        /// Read-only and taken as the user reports it; it is not derived from SelfEmployed here.
        /// </summary>
        public bool Employed => user.Employed;

        public WorkContract WorkContract
        {
            get => user.WorkContract;
            set => user.WorkContract = value;
        }

        public double? DefaultPaidTime
        {
            get => user.DefaultPaidTime;
            set => user.DefaultPaidTime = value;
        }

        public double PreviousOvertime
        {
            get => user.PreviousOvertime;
            set => user.PreviousOvertime = value;
        }

        public double PreviousSickdays
        {
            get => user.PreviousSickdays;
            set => user.PreviousSickdays = value;
        }

        /// <summary>
        /// Read-only pass-through of the user's value.
        /// </summary>
        public string SaveAsName => user.SaveAsName;

        /// <summary>
        /// Used as the last fallback of ChargingJourneyTime, so changing it shows there only when
        /// neither this user's relation nor the project sets a journey time.
        /// </summary>
        public double DefaultChargingJourneyTime
        {
            get => user.DefaultChargingJourneyTime;
            set => user.DefaultChargingJourneyTime = value;
        }

        public Guid DefaultDistrictId
        {
            get => user.DefaultDistrictId;
            set => user.DefaultDistrictId = value;
        }

        public Guid DefaultCountryId
        {
            get => user.DefaultCountryId;
            set => user.DefaultCountryId = value;
        }

        public double DefaultAnnualLeaveAsDays
        {
            get => user.DefaultAnnualLeaveAsDays;
            set => user.DefaultAnnualLeaveAsDays = value;
        }

        public double? DefaultAnnualLeave
        {
            get => user.DefaultAnnualLeave;
            set => user.DefaultAnnualLeave = value;
        }

        public LeaveCalculation DefaultLeaveCalculation
        {
            get => user.DefaultLeaveCalculation;
            set => user.DefaultLeaveCalculation = value;
        }

        public double DefaultLeavePerDay
        {
            get => user.DefaultLeavePerDay;
            set => user.DefaultLeavePerDay = value;
        }

        /// <summary>
        /// Same value as DefaultAnnualLeaveAsDays, so setting either changes both.
        /// </summary>
        public double DefaultAnnualVacation
        {
            get => user.DefaultAnnualLeaveAsDays;
            set => user.DefaultAnnualLeaveAsDays = value;
        }

        /// <summary>
        /// Through an IUser reference this reads the user's own integer vacation value, not the
        /// leave days the public property returns. The result therefore depends on the reference
        /// type used.
        /// </summary>
        int IUser.DefaultAnnualVacation { get => user.DefaultAnnualVacation; set => user.DefaultAnnualVacation = value; }

        public double DefaultMaximumOvertime
        {
            get => user.DefaultMaximumOvertime;
            set => user.DefaultMaximumOvertime = value;
        }

        public LeaveSettting LeaveSettting
        {
            get => user.LeaveSettting;
            set => user.LeaveSettting = value;
        }

        public LeaveCalculation DefaultPreviousLeaveCalculation
        {
            get => user.DefaultPreviousLeaveCalculation;
            set => user.DefaultPreviousLeaveCalculation = value;
        }

        public double DefaultPreviousLeavePerDay
        {
            get => user.DefaultPreviousLeavePerDay;
            set => user.DefaultPreviousLeavePerDay = value;
        }

        public double DefaultRemainingLeaveAsDays
        {
            get => user.DefaultRemainingLeaveAsDays;
            set => user.DefaultRemainingLeaveAsDays = value;
        }

        public double? DefaultRemainingLeave
        {
            get => user.DefaultRemainingLeave;
            set => user.DefaultRemainingLeave = value;
        }

        public double DefaultAdditionalLeaveAsDays
        {
            get => user.DefaultAdditionalLeaveAsDays;
            set => user.DefaultAdditionalLeaveAsDays = value;
        }

        public double? DefaultAdditionalLeave
        {
            get => user.DefaultAdditionalLeave;
            set => user.DefaultAdditionalLeave = value;
        }

        /// <summary>
        /// The hash and salt strings pass through as the user holds them; the row neither computes
        /// nor checks them.
        /// </summary>
        public string Md5PassHash
        {
            get => user.Md5PassHash;
            set => user.Md5PassHash = value;
        }

        public string Sha256PassHash
        {
            get => user.Sha256PassHash;
            set => user.Sha256PassHash = value;
        }

        public string PasswordSalt
        {
            get => user.PasswordSalt;
            set => user.PasswordSalt = value;
        }

        /// <summary>
        /// Work models and the default model are only reachable through an IUser reference, and
        /// they share the user's objects.
        /// </summary>
        List<IWorkModel> IUser.WorkModels
        {
            get => user.WorkModels;
            set => user.WorkModels = value;
        }

        IWorkModel IUser.DefaultWorkModel
        {
            get => user.DefaultWorkModel;
            set => user.DefaultWorkModel = value;
        }

        /// <summary>
        /// Explicit like the work models, so report code holding the concrete row type does not see
        /// these settings.
        /// </summary>
        TellaLin.Dao.Settings.INorneRexSettings IUser.WatcherSettings
        {
            get => user.WatcherSettings;
            set => user.WatcherSettings = value;
        }

        public DateTime LastSyncTime
        {
            get => user.LastSyncTime;
            set => user.LastSyncTime = value;
        }

        public UserAccountType UserAccountType
        {
            get => user.UserAccountType;
            set => user.UserAccountType = value;
        }

        /// <summary>
        /// Reads and writes the same user value as the explicit IUser.Email above.
        /// </summary>
        public string Email
        {
            get => user.Email;
            set => user.Email = value;
        }
        #endregion IUser

        /// <summary>
        /// The audit text and the created and updated user objects below come from the user. The
        /// audit ids and dates above come from the project, so the two can describe different
        /// records.
        /// </summary>
        public string ToAuditString() => user.ToAuditString();
        public ICoreUser CreatedByUser { get { return user.CreatedByUser; } set { user.CreatedByUser = value; } }
        public ICoreUser LastUpdateByUser { get { return user.LastUpdateByUser; } set { user.LastUpdateByUser = value; } }
        public string UserCode { get { return user.UserCode; } set { user.UserCode = value; } }
        /// <summary>
        /// In the combined constructor this is the time record's member type; in the planned-work
        /// constructor it is the relation's.
        /// </summary>
        public ProjectMemberType MemberType { get { return projectUser.MemberType; } set { projectUser.MemberType = value; } }
        public bool DefaultIsOvertimeCut { get { return user.DefaultIsOvertimeCut; } set { user.DefaultIsOvertimeCut = value; } }
        public bool DefaultIsOvertimePaid { get { return user.DefaultIsOvertimePaid; } set { user.DefaultIsOvertimePaid = value; } }

        /// <summary>
        /// From here to the end, each member passes straight through to the project or the user
        /// with no fallback or derivation.
        /// </summary>
        public Guid? DefaultTaskId { get => project.DefaultTaskId; set => project.DefaultTaskId = value; }
        public string FurtherAccountingDetails { get => project.FurtherAccountingDetails; set => project.FurtherAccountingDetails = value; }
        public bool? HasProjectTimesApproval { get => project.HasProjectTimesApproval; set => project.HasProjectTimesApproval = value; }
        public bool? IsDescriptionMandatory { get => project.IsDescriptionMandatory; set => project.IsDescriptionMandatory = value; }
        public bool IsMaxWorkingTimeExceedable { get => project.IsMaxWorkingTimeExceedable; set => project.IsMaxWorkingTimeExceedable = value; }
        public bool IsTaskMandatory { get => project.IsTaskMandatory; set => project.IsTaskMandatory = value; }
        public string ProjectCode { get => project.ProjectCode; set => project.ProjectCode = value; }
        public ICoreUser ProjectOwner { get => project.ProjectOwner; set => project.ProjectOwner = value; }
        public bool? ShowAccountingDetails { get => project.ShowAccountingDetails; set => project.ShowAccountingDetails = value; }
        public string SortContent { get => project.SortContent; set => project.SortContent = value; }
        public String AddressAddition { get => user.AddressAddition; set => user.AddressAddition = value; }
        public String City { get => user.City; set => user.City = value; }
        public string Country { get => user.Country; set => user.Country = value; }
        public bool DefaultExceptionForMinusWorkingTimeAccount { get => user.DefaultExceptionForMinusWorkingTimeAccount; set => user.DefaultExceptionForMinusWorkingTimeAccount = value; }
        public double DefaultLowerOvertimeLimit { get => user.DefaultLowerOvertimeLimit; set => user.DefaultLowerOvertimeLimit = value; }
        public WagePayment DefaultWagePayment { get => user.DefaultWagePayment; set => user.DefaultWagePayment = value; }
        public String FaxNumber { get => user.FaxNumber; set => user.FaxNumber = value; }
        public String FirstName { get => user.FirstName; set => user.FirstName = value; }
        public String FurtherUserInformation { get => user.FurtherUserInformation; set => user.FurtherUserInformation = value; }
        public Gender Gender { get => user.Gender; set => user.Gender = value; }
        public bool? HasAttendanceTimesApproval { get => user.HasAttendanceTimesApproval; set => user.HasAttendanceTimesApproval = value; }
        public string HealthInsuranceId { get => user.HealthInsuranceId; set => user.HealthInsuranceId = value; }
        public string HealthInsuranceName { get => user.HealthInsuranceName; set => user.HealthInsuranceName = value; }
        public string HealthInsurancePolicyNumber { get => user.HealthInsurancePolicyNumber; set => user.HealthInsurancePolicyNumber = value; }
        public HealthInsuranceType HealthInsuranceType { get => user.HealthInsuranceType; set => user.HealthInsuranceType = value; }
        public String LastName { get => user.LastName; set => user.LastName = value; }
        public String MobileNumber { get => user.MobileNumber; set => user.MobileNumber = value; }
        public string OAuth2Provider { get => user.OAuth2Provider; set => user.OAuth2Provider = value; }
        public string OAuth2UserId { get => user.OAuth2UserId; set => user.OAuth2UserId = value; }
        public String PhoneNumber { get => user.PhoneNumber; set => user.PhoneNumber = value; }
        public String Postcode { get => user.Postcode; set => user.Postcode = value; }
        public String Prefix { get => user.Prefix; set => user.Prefix = value; }
        public string RegisteredInCountry { get => user.RegisteredInCountry; set => user.RegisteredInCountry = value; }
        public String RoomNumber { get => user.RoomNumber; set => user.RoomNumber = value; }
        public String Street { get => user.Street; set => user.Street = value; }
        public String StreetNumber { get => user.StreetNumber; set => user.StreetNumber = value; }
        public String Suffix { get => user.Suffix; set => user.Suffix = value; }
        public String Title { get => user.Title; set => user.Title = value; }
        public Guid WatcherSettingsId { get => user.WatcherSettingsId; set => user.WatcherSettingsId = value; }
        /// <summary>
        /// Taken from the project, not from the time record, so every row of one project reads the
        /// same booking type.
        /// </summary>
        public BookingType BookingType { get => project.BookingType; set => project.BookingType = value; }
    }
}
