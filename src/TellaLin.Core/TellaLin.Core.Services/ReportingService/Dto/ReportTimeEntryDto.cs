/*
 * Holds one time entry as a flat, serializable report row. Its own measurements are DataMember
 * properties, while most other members are IgnoreDataMember getters that read straight through to
 * nested Project, Task, User, Customer, ProjectUser and Workday objects. Report code can therefore
 * use a single object for entry, user, project, customer and workday values, through the public
 * members or through the IReportTimeEntry and IReportProject views. The producer must fill the
 * nested objects before any pass-through is read. Under DataContractSerializer, base-class members
 * are written first, then unordered members alphabetically, then the ordered groups 340, 350, 370,
 * 460, 510 and 530.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Enums.Projects;
using TellaLin.Enums.Users;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Core.Services.ReportingService.Dto {
	/// <summary>
	/// IsReference makes the serializer write each shared object once and link later uses by id, so
	/// entries that share one Project or User instance stay shared after a round trip, and cycles
	/// between the nested objects do not loop. Receivers must use a serializer that understands the
	/// reference ids.
	/// </summary>
	[Serializable, DataContract(IsReference = true)]
	public class ReportTimeEntryDto : ReportAuditEntityDto, IReportTimeEntry {

		/// <summary>
		/// Only Project and Task get a default instance here. User, Customer, Workday and
		/// ProjectUser start as null, so every pass-through to User, Customer or Workday throws
		/// NullReferenceException until the producer assigns them. DataContractSerializer does not
		/// run this constructor when deserializing, so Project and Task may also be null after a
		/// round trip if the stream left them out.
		/// </summary>
		public ReportTimeEntryDto() {
			// Project is created first because the Project pass-throughs, the
			// IReportProject.Customer view and both list copies dereference Project with no null
			// check. A new entry therefore returns whatever a default ReportProjectDto holds
			// instead of throwing.
			Project = new ReportProjectDto();
			// Task gets a default for the same reason. The WorktimeFactor setter writes into this
			// object, so a factor set on a fresh entry lives on this default Task and is lost if
			// Task is replaced afterwards.
			Task = new ReportTaskDto();
		}

		#region References


		/// <summary>
		/// Returns the same Workday object as the public property, null included, so
		/// IReportTimeEntry callers must check it themselves before reading from it.
		/// </summary>
		[IgnoreDataMember]
		ReportWorkdayDto IReportTimeEntry.Workday {
			get {
				return Workday;
			}
		}

		/// <summary>
		/// IReportTimeEntry callers get the entry's own Customer here. The IReportProject view of
		/// the same object goes to Project.Customer instead.
		/// </summary>
		[IgnoreDataMember]
		ReportCustomerDto IReportTimeEntry.Customer {
			get {
				return Customer;
			}
		}

		/// <summary>
		/// Callers that see this object as IReportProject get the project's customer. Callers that
		/// use IReportTimeEntry.Customer get the entry's own Customer. The two can differ, and
		/// neither falls back to the other when null.
		/// </summary>
		[IgnoreDataMember]
		ReportCustomerDto IReportProject.Customer {
			// Reads through Project, so this throws if Project has been set to null or was absent
			// from a deserialized stream. A project without a customer gives null.
			get {
				return Project.Customer;
			}
		}

		/// <summary>
		/// Serialized as a nested object and set independently of ProjectCustomerId. The flat
		/// CustomerId getter reads this object, while ProjectCustomerId is stored on the entry, so
		/// the two can name different customers.
		/// </summary>
		[DataMember]
		public ReportCustomerDto Customer {
			get;
			set;
		}

		/// <summary>
		/// Assigning a new Project switches every Project pass-through, the list copies and the
		/// IReportProject.Customer view to the new object at once. ProjectId keeps whatever value
		/// it had.
		/// </summary>
		[DataMember]
		public ReportProjectDto Project {
			get;
			set;
		}

		/// <summary>
		/// Hands out the raw relation, which may be null. The flat ProjectUser members below turn a
		/// missing relation into Guid.Empty or null rather than passing null on.
		/// </summary>
		[IgnoreDataMember]
		ReportProjectUserDto IReportTimeEntry.ProjectUser {
			get {
				return ProjectUser;
			}
		}

		/// <summary>
		/// Returns User as is, so this view does not throw when User is missing, unlike the flat
		/// User pass-throughs.
		/// </summary>
		[IgnoreDataMember]
		ReportUserDto IReportTimeEntry.User {
			get {
				return User;
			}
		}

		/// <summary>
		/// Same object as the public Task property. Replacing either one changes what this returns.
		/// </summary>
		[IgnoreDataMember]
		ReportTaskDto IReportTimeEntry.Task {
			get {
				return Task;
			}
		}
		/// <summary>
		/// Replacing Task also replaces the object that TaskName, CostFactor, WorktimeFactor and
		/// the other Task pass-throughs read. TaskId is not updated with it.
		/// </summary>
		[DataMember]
		public ReportTaskDto Task {
			get;
			set;
		}

		/// <summary>
		/// Returns the Project object itself, so a caller holding IReportTimeEntry can change
		/// project values that every pass-through on this entry then reports.
		/// </summary>
		[IgnoreDataMember]
		ReportProjectDto IReportTimeEntry.Project {
			get {
				return Project;
			}
		}
		/// <summary>
		/// The one nested object that can stay null without breaking its flat members, because
		/// UserProjectId and the related getters use null-conditional access.
		/// </summary>
		[DataMember]
		public ReportProjectUserDto ProjectUser {
			get;
			set;
		}

		/// <summary>
		/// Backs the user identity, contract, wage, leave, personal-detail, night-shift and
		/// type-number pass-throughs. None of them checks for null.
		/// </summary>
		[DataMember]
		public ReportUserDto User {
			get;
			set;
		}

		/// <summary>
		/// Backs the workday pass-throughs, including the ...Regular variants. Core time is the
		/// exception: it is stored on the entry itself.
		/// </summary>
		[DataMember]
		public ReportWorkdayDto Workday {
			get;
			set;
		}
		#endregion

		/// <summary>
		/// Stored as supplied. The class does no arithmetic on any of its amount or 100-suffixed
		/// time values, so the producer must keep them consistent with one another.
		/// </summary>
		[DataMember]
		public double PaidWorkTime100 { get; set; }

		/// <summary>
		/// No relation between NetAmount, GrossAmount and Vat is enforced. Vat is read live from
		/// Project while both amounts are stored, so the numbers can disagree if Project is later
		/// replaced.
		/// </summary>
		[DataMember]
		public double NetAmount { get; set; }

		[DataMember]
		public double GrossAmount { get; set; }

		/// <summary>
		/// This object exposes several hourly prices: this stored one, CalculatedPricePerHour, the
		/// relation's UserPricePerHour and the project's ProjectPricePerHour. The class does not
		/// choose among them.
		/// </summary>
		[DataMember]
		public double PricePerHour { get; set; }

		/// <summary>
		/// Stored separately from PricePerHour. Nothing here computes it or compares the two.
		/// </summary>
		[DataMember]
		public double CalculatedPricePerHour { get; set; }

		/// <summary>
		/// Nullable, so "not set" is distinct from 0. Related values come from ProjectUser
		/// (nullable), Project (nullable) and User (DefaultChargingJourneyTime, not nullable), and
		/// none of them is used as a fallback here.
		/// </summary>
		[DataMember]
		public double? ChargingJourneyTime { get; set; }

		/// <summary>
		/// Nullable stored limit. UserMaxWorkingTime, ProjectMaxWorkingTime and the task's
		/// MaxTaskWorkingTimePerDay are read separately, and this class does not apply any of them.
		/// </summary>
		[DataMember]
		public double? MaxWorkingTime { get; set; }

		/// <summary>
		/// Stored independently of Usage. An entry can carry a BankHoliday name or this flag while
		/// IsPublicHoliday, which looks only at Usage, is false.
		/// </summary>
		[DataMember]
		public bool IsBankHolidayInherited { get; set; }

		[DataMember]
		public bool IsNonRegularWorkday { get; set; }

		/// <summary>
		/// A free string that may be null. No code here links it to IsPublicHoliday or to the
		/// holiday type numbers read from User.
		/// </summary>
		[DataMember]
		public string BankHoliday { get; set; }

		/// <summary>
		/// The night values are stored side by side and none is derived from another. The
		/// night-shift bounds read from User further down are not used by any calculation in this
		/// class.
		/// </summary>
		[DataMember]
		public double NightSurchargeCoretime100 { get; set; }
		
		[DataMember]
		public double NightSurchargeTime100 { get; set; }

		[DataMember]
		public double NightSurchargeTimeComplete100 { get; set; }

		/// <summary>
		/// Members with an Order are written after all unordered members, sorted by Order and then
		/// alphabetically within the same Order. This pair therefore goes out as Am before Pm,
		/// followed by IsNotInvoiced, which also has Order 340.
		/// </summary>
		[DataMember(Order = 340)]
		public double SaturdayWorktimeAm100 { get; set; }

		[DataMember(Order = 340)]
		public double SaturdayWorktimePm100 { get; set; }

		/// <summary>
		/// Unordered, so it is written in the alphabetical unordered block, ahead of its Am and Pm
		/// parts at Order 340. No code here checks that the parts add up to it.
		/// </summary>
		[DataMember]
		public double SaturdayWorktime100 { get; set; }

		/// <summary>
		/// Sunday and public-holiday work times are stored values. They do not depend on Date or
		/// Usage here.
		/// </summary>
		[DataMember]
		public double SundayWorktime100 { get; set; }

		[DataMember]
		public double PublicHolidayWorktime100 { get; set; }

		/// <summary>
		/// The id fields ProjectId, TaskId, ProjectUserId and ProjectCustomerId are stored
		/// separately from the nested objects and are not derived from them. Nothing here keeps
		/// them in step with Project, Task, ProjectUser or Customer.
		/// </summary>
		[DataMember]
		public Guid ProjectId { get; set; }

		/// <summary>
		/// May differ from the Task object's own identity. Every Task pass-through reads the Task
		/// object, never this id.
		/// </summary>
		[DataMember]
		public Guid TaskId { get; set; }

		/// <summary>
		/// Serialized even when ProjectUser is null, so a receiver can see a non-empty id here
		/// while UserProjectId reports Guid.Empty.
		/// </summary>
		[DataMember]
		public Guid ProjectUserId { get; set; }

		/// <summary>
		/// Separate from Date, which is taken from LogonTime. An entry booked on one day for work
		/// that started on another keeps both values.
		/// </summary>
		[DataMember]
		public DateTime BookingDate { get; set; }

		/// <summary>
		/// Non-nullable, so an unset value is DateTime.MinValue, and Date then returns
		/// DateTime.MinValue as well.
		/// </summary>
		[DataMember]
		public DateTime LogonTime { get; set; }

		/// <summary>
		/// Null and an explicit DateTime.MinValue stay distinct through serialization. Code that
		/// computes LogoffTime minus LogonTime has to handle both, along with active entries.
		/// </summary>
		[DataMember]
		public DateTime? LogoffTime { get; set; }

		/// <summary>
		/// Stored independently of Usage. No check here ties it to IsSicknessNotPaid or any other
		/// usage flag.
		/// </summary>
		[DataMember]
		public bool IsPaid { get; set; }

		/// <summary>
		/// Within Order 340 the names sort alphabetically, so on the wire this member comes before
		/// SaturdayWorktimeAm100 and SaturdayWorktimePm100.
		/// </summary>
		[DataMember(Order = 340)]
		public bool IsNotInvoiced { get; set; }

		/// <summary>
		/// Every Is* usage flag below reads this value on each call, so changing Usage changes all
		/// of those flags at once.
		/// </summary>
		[DataMember]
		public TimeEntryType Usage { get; set; }

		/// <summary>
		/// A stored break value that is not derived from Workday's EstimatedBreakTime or
		/// WorkmodelDefinedBreakTime.
		/// </summary>
		[DataMember]
		public double BreakTime100 { get; set; }

		[DataMember]
		public string Description { get; set; }

		/// <summary>
		/// Nullable, unlike CustomerId. CustomerId reads Customer and throws rather than returning
		/// null when there is none.
		/// </summary>
		[DataMember]
		public Guid? ProjectCustomerId { get; set; }

		/// <summary>
		/// The entry's own id. UserId, CustomerId and UserProjectId, by contrast, are read from
		/// nested objects on every call.
		/// </summary>
		[DataMember]
		public Guid TimeEntryId { get; set; }

		/// <summary>
		/// Stored as given. The class neither multiplies UnfactoredWorktime100 by WorktimeFactor or
		/// BudgetFactor nor compares any result with this value.
		/// </summary>
		[DataMember]
		public double Worktime100 { get; set; }

		[DataMember]
		public bool IsImportant { get; set; }

		/// <summary>
		/// A plain stored flag. RemoteWork100 is a separate numeric value, and nothing here keeps
		/// the two consistent.
		/// </summary>
		[DataMember]
		public bool IsOnSite { get; set; }

		/// <summary>
		/// The Is* flags all compare the single Usage value, so at most one of them is true. A
		/// Usage with no flag of its own leaves all of them false. They are not serialized, so they
		/// always follow Usage after deserialization.
		/// </summary>
		[IgnoreDataMember] 
		public bool IsWorkTime => Usage == TimeEntryType.Worktime;

		[IgnoreDataMember] 
		public bool IsTakeOvertime => Usage == TimeEntryType.TakeOvertime;

		[IgnoreDataMember] 
		public bool IsCutTime => Usage == TimeEntryType.CutTime;

		[IgnoreDataMember] 
		public bool IsSpecialLeave => Usage == TimeEntryType.SpecialLeave;

		[IgnoreDataMember] 
		public bool IsAbsence => Usage == TimeEntryType.Absence;

		[IgnoreDataMember] 
		public bool IsPublicHoliday => Usage == TimeEntryType.PublicHoliday;

		[IgnoreDataMember] 
		public bool IsSickness => Usage == TimeEntryType.Sickness;

		[IgnoreDataMember] 
		public bool IsSicknessNotPaid => Usage == TimeEntryType.SicknessNotPaid;

		[IgnoreDataMember]
		public bool IsLeave => Usage == TimeEntryType.Leave;

		[IgnoreDataMember] 
		public bool IsDrivingTime => Usage == TimeEntryType.DrivingTime;

		/// <summary>
		/// Whatever Usage is, on-call time is still carried in its own stored fields,
		/// OnCallService100 and OnCallServiceAsDays.
		/// </summary>
		[IgnoreDataMember] 
		public bool IsOnCallService => Usage == TimeEntryType.OnCallService;

		/// <summary>
		/// Serialized flag that no other member in this class reads.
		/// </summary>
		[DataMember] 
		public bool IsDataPreview { get; set; }

		/// <summary>
		/// Takes the calendar day of LogonTime with no time-zone conversion. An entry that starts
		/// at 23:30 and ends after midnight is dated to the first day only. The value is not
		/// serialized and is recomputed from LogonTime on the receiving side.
		/// </summary>
		[IgnoreDataMember]
		public DateTime Date {
			get {
				return LogonTime.Date;
			}
		}

		/// <summary>
		/// Each absence kind has an ...AsDays value and a 100-suffixed value. Both are stored and
		/// neither is converted into the other here, so a producer must set both.
		/// </summary>
		[DataMember]
		public double LeaveAsDays { get; set; }

		[DataMember]
		public double Leave100 { get; set; }

		[DataMember]
		public double SickAsDays { get; set; }

		[DataMember]
		public double Sick100 { get; set; }

		[DataMember]
		public double SickNotPaidAsDays { get; set; }

		[DataMember]
		public double SickNotPaid100 { get; set; }

		[DataMember]
		public double DrivingTimeAsDays { get; set; }

		[DataMember]
		public double DrivingTime100 { get; set; }

		[DataMember]
		public double TakenOvertimeAsDays { get; set; }

		[DataMember]
		public double TakenOvertime100 { get; set; }

		/// <summary>
		/// Order 350 writes this member before OnCallServiceAsDays, because '1' sorts before 'A' by
		/// ordinal comparison, and the whole group follows the 340 group.
		/// </summary>
		[DataMember(Order = 350)]
		public double OnCallService100 { get; set; }

		[DataMember(Order = 350)]
		public double OnCallServiceAsDays { get; set; }

		/// <summary>
		/// An integer count, unlike the fractional ...AsDays fields. It is not derived from them
		/// here.
		/// </summary>
		[DataMember]
		public int Days { get; set; }

		[DataMember]
		public bool IsVirtual { get; set; }

		/// <summary>
		/// Not derived from LogonTime and LogoffTime. It is stored alongside DurationAsDay with no
		/// conversion between them.
		/// </summary>
		[DataMember]
		public double Duration100 { get; set; }

		[DataMember]
		public double DurationAsDay { get; set; }

		/// <summary>
		/// From here on, properties marked IgnoreDataMember only read through to the nested
		/// Project, Task, User, Customer or Workday objects. They carry no state of their own, and
		/// the receiver rebuilds them from the serialized nested objects, so a nested value that is
		/// changed is seen through these members at once.
		/// </summary>
		[IgnoreDataMember]
		public string FurtherAccountingDetails {
			// Comes from Project. The ShowAccountingDetails flag that goes with it also lives on
			// Project, and this entry applies neither.
			get {
				return Project.FurtherAccountingDetails;
			}
		}

		[IgnoreDataMember]
		public string ProjectCode {
			get {
				return Project.ProjectCode;
			}
		}

		/// <summary>
		/// The project's coverage flag. IsUserInCoverage is read from User and is independent of
		/// this one.
		/// </summary>
		[IgnoreDataMember]
		public bool IsProjectInCoverage {
			get {
				return Project.IsProjectInCoverage;
			}
		}

		/// <summary>
		/// The geo and origin members share Order 370, so they are written alphabetically within
		/// that group, after the 350 on-call members.
		/// </summary>
		[DataMember(Order = 370)]
		public double? LogonLatitude { get; set; }

		/// <summary>
		/// Nullable coordinates, so an entry without a position reports null instead of 0, and 0
		/// remains a real coordinate.
		/// </summary>
		[DataMember(Order = 370)]
		public double? LogonLongitude { get; set; }

		[DataMember(Order = 370)]
		public double? LogonGeoAccuracy { get; set; }

		/// <summary>
		/// A free-text address stored as sent. Nothing here derives it from the latitude and
		/// longitude.
		/// </summary>
		[DataMember(Order = 370)]
		public string LogonGeoAddress { get; set; }
		
		[DataMember(Order = 370)]
		public double? LogoffLatitude { get; set; }
		
		[DataMember(Order = 370)]
		public double? LogoffLongitude { get; set; }
		
		[DataMember(Order = 370)]
		public double? LogoffGeoAccuracy { get; set; }

		[DataMember(Order = 370)]
		public string LogoffGeoAddress { get; set; }
		
		/// <summary>
		/// Logon and logoff origins are stored separately, so each end of the entry keeps its own
		/// source string.
		/// </summary>
		[DataMember(Order = 370)]
		public string LogonOrigin { get; set; }
		
		[DataMember(Order = 370)]
		public string LogoffOrigin { get; set; }
		
		/// <summary>
		/// Although it is not a geo value, it shares Order 370 and sorts first in that group by
		/// name, ahead of the Logoff members. SurchargedOvertime100 sorts last in the group.
		/// </summary>
		[DataMember(Order = 370)]
		public double CutTime100 { get; set; }
		
		[DataMember(Order = 370)]
		public double SurchargedOvertime100 { get; set; }

		/// <summary>
		/// Order 460 places this member together with BeginOfCoreTime and EndOfCoreTime, after the
		/// 370 group and before SiblingId at 510.
		/// </summary>
		[DataMember(Order = 460)]
		public string TechnicalTags { get; set; }
		
		/// <summary>
		/// Guid is not nullable, so an entry with no sibling carries Guid.Empty. Nothing here looks
		/// up the sibling entry.
		/// </summary>
		[DataMember(Order = 510)]
		public Guid SiblingId { get; set; }

		/// <summary>
		/// Each User pass-through throws while User is null. User is not created by the
		/// constructor, so producers must assign it before any report code reads these members.
		/// </summary>
		[IgnoreDataMember]
		public Guid UserId {
			get {
				return User.UserId;
			}
		}

		/// <summary>
		/// UserName and LogonName are separate User properties, and this class keeps both without
		/// relating them.
		/// </summary>
		[IgnoreDataMember]
		public string UserName {
			get {
				return User.UserName;
			}
		}

		[IgnoreDataMember]
		public string PersonnelNumber {
			get {
				return User.PersonnelNumber;
			}
		}

		/// <summary>
		/// The Default* values are whatever the User object currently holds, not values stored on
		/// this entry. Entries that share one User instance therefore all report the same defaults.
		/// </summary>
		[IgnoreDataMember]
		public double DefaultOvertimeStartsAt {
			get {
				return User.DefaultOvertimeStartsAt;
			}
		}

		[IgnoreDataMember]
		public bool DefaultExceptionForMinusWorkingTimeAccount {
			get {
				return User.DefaultExceptionForMinusWorkingTimeAccount;
			}
		}

		[IgnoreDataMember]
		public LeaveCarryForward DefaultLeaveCarryForward {
			get {
				return User.DefaultLeaveCarryForward;
			}
		}

		[IgnoreDataMember]
		public LeaveExpiration DefaultLeaveExpiration {
			get {
				return User.DefaultLeaveExpiration;
			}
		}

		/// <summary>
		/// Rights come from User, so they describe the entry's user, not the caller reading the
		/// report.
		/// </summary>
		[IgnoreDataMember]
		public UserRights Rights {
			get {
				return User.Rights;
			}
		}

		[IgnoreDataMember]
		public OvertimeCutMode DefaultOvertimeCutMode {
			get {
				return User.DefaultOvertimeCutMode;
			}
		}

		[IgnoreDataMember]
		public bool DefaultIsPaidOvertimeCalculated {
			get {
				return User.DefaultIsPaidOvertimeCalculated;
			}
		}
		[IgnoreDataMember]
		public DateTime DefaultBeginOfWork {
			get {
				return User.DefaultBeginOfWork;
			}
		}
		/// <summary>
		/// A user-level figure read through User. It is the same on every entry of that user and
		/// must not be summed across entries.
		/// </summary>
		[IgnoreDataMember]
		public double PreviousOvertime {
			get {
				return User.PreviousOvertime;
			}
		}

		[IgnoreDataMember]
		public double PreviousSickdays {
			get {
				return User.PreviousSickdays;
			}
		}
		[IgnoreDataMember]
		public string SaveAsName {
			get {
				return User.SaveAsName;
			}
		}

		[IgnoreDataMember]
		public double DefaultChargingJourneyTime {
			get {
				return User.DefaultChargingJourneyTime;
			}
		}

		[IgnoreDataMember]
		public Guid DefaultRegionId {
			get {
				return User.DefaultRegionId;
			}
		}

		[IgnoreDataMember]
		public string DefaultRegion {
			get {
				return User.DefaultRegion;
			}
		}

		[IgnoreDataMember]
		public Guid DefaultCountryId {
			get {
				return User.DefaultCountryId;
			}
		}

		[IgnoreDataMember]
		public string DefaultCountry {
			get {
				return User.DefaultCountry;
			}
		}

		[IgnoreDataMember]
		public double DefaultAnnualLeaveAsDays {
			get {
				return User.DefaultAnnualLeaveAsDays;
			}
		}

		/// <summary>
		/// Nullable, unlike DefaultAnnualLeaveAsDays, so callers see null when User has no value
		/// rather than 0.
		/// </summary>
		[IgnoreDataMember]
		public double? DefaultAnnualLeave {
			get {
				return User.DefaultAnnualLeave;
			}
		}

		[IgnoreDataMember]
		public LeaveCalculation DefaultLeaveCalculation {
			get {
				return User.DefaultLeaveCalculation;
			}
		}

		[IgnoreDataMember]
		public double DefaultLeavePerDay {
			get {
				return User.DefaultLeavePerDay;
			}
		}
		[IgnoreDataMember]
		public double DefaultMaximumOvertime {
			get {
				return User.DefaultMaximumOvertime;
			}
		}

		[IgnoreDataMember]
		public LeaveSettting LeaveSettting {
			get {
				return User.LeaveSettting;
			}
		}

		[IgnoreDataMember]
		public double DefaultRemainingLeaveAsDays {
			get {
				return User.DefaultRemainingLeaveAsDays;
			}
		}

		[IgnoreDataMember]
		public double DefaultAdditionalLeaveAsDays {
			get {
				return User.DefaultAdditionalLeaveAsDays;
			}
		}

		/// <summary>
		/// Read from User on each call. It reflects the User object attached to this entry, not the
		/// entry's own timestamps.
		/// </summary>
		[IgnoreDataMember]
		public DateTime? LastSyncTime {
			get {
				return User.LastSyncTime;
			}
		}

		[IgnoreDataMember]
		public UserAccountType UserAccountType {
			get {
				return User.UserAccountType;
			}
		}

		/// <summary>
		/// The user's address. EMailAddress further down is the customer's.
		/// </summary>
		[IgnoreDataMember]
		public string Email {
			get {
				return User.Email;
			}
		}

		[IgnoreDataMember]
		public bool IsUserInCoverage {
			get {
				return User.IsUserInCoverage;
			}
		}

		[IgnoreDataMember]
		public string TimeZone {
			get {
				return User.TimeZone;
			}
		}

		[IgnoreDataMember]
		public string BirthName {
			get {
				return User.BirthName;
			}
		}

		/// <summary>
		/// The user's private address. PostalAddress further down comes from Customer.
		/// </summary>
		[IgnoreDataMember]
		public string PrivatePostalAddress {
			get {
				return User.PrivatePostalAddress;
			}
		}

		[IgnoreDataMember]
		public DateTime? Birthday {
			get {
				return User.Birthday;
			}
		}

		[IgnoreDataMember]
		public string Birthplace {
			get {
				return User.Birthplace;
			}
		}

		[IgnoreDataMember]
		public string Nationality {
			get {
				return User.Nationality;
			}
		}

		[IgnoreDataMember]
		public DateTime? DateOfJoining {
			get {
				return User.DateOfJoining;
			}
		}

		[IgnoreDataMember]
		public string InsurancePolicyNumber {
			get {
				return User.InsurancePolicyNumber;
			}
		}
		[IgnoreDataMember]
		public bool IsMainJob {
			get {
				return User.IsMainJob;
			}
		}
		[IgnoreDataMember]
		public bool HasOtherJobs {
			get {
				return User.HasOtherJobs;
			}
		}
		[IgnoreDataMember]
		public string JobDescription {
			get {
				return User.JobDescription;
			}
		}		

		[IgnoreDataMember]
		public string BankingInstitut {
			get {
				return User.BankingInstitut;
			}
		}
		[IgnoreDataMember]
		public string InternationalBankAccountNumber {
			get {
				return User.InternationalBankAccountNumber;
			}
		}
		[IgnoreDataMember]
		public string BankIdentifierCode {
			get {
				return User.BankIdentifierCode;
			}
		}

		/// <summary>
		/// HourlyWage and Salary are read separately from User. This class computes no pay from
		/// them.
		/// </summary>
		[IgnoreDataMember]
		public double HourlyWage {
			get {
				return User.HourlyWage;
			}
		}

		[IgnoreDataMember]
		public double Salary {
			get {
				return User.Salary;
			}
		}

		[IgnoreDataMember]
		public string LogonName {
			get {
				return User.LogonName;
			}
		}

		[IgnoreDataMember]
		public LeaveCalculation DefaultPreviousLeaveCalculation {
			get {
				return User.DefaultPreviousLeaveCalculation;
			}
		}

		/// <summary>
		/// Nullable and passed through unchanged, so "not set" stays distinct from 0.
		/// </summary>
		[IgnoreDataMember]
		public double? DefaultPaidTime {
			get {
				return User.DefaultPaidTime;
			}
		}

		[IgnoreDataMember]
		public WagePayment DefaultWagePayment {
			get {
				return User.DefaultWagePayment;
			}
		}

		[IgnoreDataMember]
		public double DefaultLowerOvertimeLimit {
			get {
				return User.DefaultLowerOvertimeLimit;
			}
		}

		/// <summary>
		/// The four wage-payment flags are each read separately from User. This class does not
		/// relate them to DefaultWagePayment.
		/// </summary>
		[IgnoreDataMember]
		public bool IsDefaultWagePaymentBasedOnWorkingTimeModel {
			get {
				return User.IsDefaultWagePaymentBasedOnWorkingTimeModel;
			}
		}

		[IgnoreDataMember]
		public bool IsDefaultWagePaymentBasedOnFixedQuotaOfHours {
			get {
				return User.IsDefaultWagePaymentBasedOnFixedQuotaOfHours;
			}
		}

		[IgnoreDataMember]
		public bool IsDefaultWagePaymentBasedOnMaxQuotaOfHours {
			get {
				return User.IsDefaultWagePaymentBasedOnMaxQuotaOfHours;
			}
		}

		[IgnoreDataMember]
		public bool IsDefaultWagePaymentBasedOnFixedQuotaOfHoursUntilLimit {
			get {
				return User.IsDefaultWagePaymentBasedOnFixedQuotaOfHoursUntilLimit;
			}
		}

		[IgnoreDataMember]
		public WorkContract DefaultWorkContract {
			get {
				return User.DefaultWorkContract;
			}
		}

		/// <summary>
		/// Each contract-kind flag is read separately from User. Nothing here ties them to
		/// DefaultWorkContract.
		/// </summary>
		[IgnoreDataMember]
		public bool IsEmployeeByDefault {
			get {
				return User.IsEmployeeByDefault;
			}
		}

		[IgnoreDataMember]
		public bool IsFreelancerByDefault {
			get {
				return User.IsFreelancerByDefault;
			}
		}

		[IgnoreDataMember]
		public bool IsWageworkerByDefault {
			get {
				return User.IsWageworkerByDefault;
			}
		}

		[IgnoreDataMember]
		public bool IsShiftworkerByDefault {
			get {
				return User.IsShiftworkerByDefault;
			}
		}

		[IgnoreDataMember]
		public double? DefaultAdditionalLeave {
			get {
				return User.DefaultAdditionalLeave;
			}
		}

		[IgnoreDataMember]
		public double? DefaultRemainingLeave {
			get {
				return User.DefaultRemainingLeave;
			}
		}

		[IgnoreDataMember]
		public double DefaultPreviousLeavePerDay {
			get {
				return User.DefaultPreviousLeavePerDay;
			}
		}

		/// <summary>
		/// Nullable. Nothing here compares it with LogonTime to exclude entries after the leaving
		/// date.
		/// </summary>
		[IgnoreDataMember]
		public DateTime? DateOfLeaving {
			get {
				return User.DateOfLeaving;
			}
		}

		/// <summary>
		/// Team, Department and Branch names are read alongside their Id counterparts further down.
		/// The pairs come from User unchanged.
		/// </summary>
		[IgnoreDataMember]
		public string Team {
			get {
				return User.Team;
			}
		}

		[IgnoreDataMember]
		public string Department {
			get {
				return User.Department;
			}
		}

		[IgnoreDataMember]
		public string Branch {
			get {
				return User.Branch;
			}
		}

		[IgnoreDataMember]
		public string UserCode {
			get {
				return User.UserCode;
			}
		}

		[IgnoreDataMember]
		public Guid TeamId {
			get {
				return User.TeamId;
			}
		}

		[IgnoreDataMember]
		public Guid DepartmentId {
			get {
				return User.DepartmentId;
			}
		}

		[IgnoreDataMember]
		public Guid BranchId {
			get {
				return User.BranchId;
			}
		}

		[IgnoreDataMember]
		public string FurtherUserInformation {
			get {
				return User.FurtherUserInformation;
			}
		}
		/// <summary>
		/// User-level first and last entry times, which are the same on every entry of that user
		/// and not tied to this entry's LogonTime.
		/// </summary>
		[IgnoreDataMember]
		public DateTime? FirstEntry {
			get {
				return User.FirstEntry;
			}
		}
		[IgnoreDataMember]
		public DateTime? LastEntry {
			get {
				return User.LastEntry;
			}
		}

		/// <summary>
		/// Read from User. This entry does not compare its own dates against it.
		/// </summary>
		[IgnoreDataMember]
		public DateTime? LockedUpTo {
			get {
				return User.LockedUpTo;
			}
		}

		/// <summary>
		/// LogoffTime is nullable, and a null value compares unequal to DateTime.MinValue, so an
		/// entry with no logoff is not a duration entry. Only an explicit MinValue marks one, and
		/// an active entry never counts even then.
		/// </summary>
		[IgnoreDataMember]
		public bool IsDurationEntry => LogoffTime == DateTime.MinValue && !IsActiveTimeEntry;

		/// <summary>
		/// Order 530 sorts this member after every other ordered member, and all members without an
		/// Order come before any ordered ones. Changing an Order value moves the element on the
		/// wire for consumers that check element order.
		/// </summary>
		[DataMember(Order = 530)]
		public bool IsActiveTimeEntry { get; set; }

		/// <summary>
		/// This is the only group of pass-throughs that tolerates a missing relation. Without a
		/// ProjectUser this one yields Guid.Empty and the nullable ones below yield null, so
		/// callers must treat Guid.Empty as "no relation" rather than as a real id.
		/// </summary>
		[IgnoreDataMember]
		public Guid UserProjectId {
			get {
				return ProjectUser?.UserProjectId ?? Guid.Empty;
			}
		}

		/// <summary>
		/// Null means there is no relation, not "not allowed", so callers must test for false
		/// explicitly to tell the two apart.
		/// </summary>
		[IgnoreDataMember]
		public bool? IsAllowedToUseProject {
			get {
				return ProjectUser?.IsAllowedToUseProject;
			}
		}

		/// <summary>
		/// Null when the relation is missing and also when the relation itself holds null. Callers
		/// cannot tell these cases apart here.
		/// </summary>
		[IgnoreDataMember]
		public double? UserPricePerHour {
			get {
				return ProjectUser?.UserPricePerHour;
			}
		}

		[IgnoreDataMember]
		public double? UserMaxWorkingTime {
			get {
				return ProjectUser?.UserMaxWorkingTime;
			}
		}

		[IgnoreDataMember]
		public Guid? UserCustomerId {
			get {
				return ProjectUser?.UserCustomerId;
			}
		}

		[IgnoreDataMember]
		public double? UserChargingJourneyTime {
			get {
				return ProjectUser?.UserChargingJourneyTime;
			}
		}

		/// <summary>
		/// Each Customer pass-through throws while Customer is null. This is the entry's own
		/// Customer, not Project.Customer.
		/// </summary>
		[IgnoreDataMember]
		public Guid CustomerId {
			get {
				return Customer.CustomerId;
			}
		}

		[IgnoreDataMember]
		public string Website {
			get {
				return Customer.Website;
			}
		}

		[IgnoreDataMember]
		public string ContactPerson {
			get {
				return Customer.ContactPerson;
			}
		}

		[IgnoreDataMember]
		public string ContactPersonJobPosition {
			get {
				return Customer.ContactPersonJobPosition;
			}
		}

		/// <summary>
		/// The customer's address. Email further up is the user's.
		/// </summary>
		[IgnoreDataMember]
		public string EMailAddress {
			get {
				return Customer.EMailAddress;
			}
		}

		[IgnoreDataMember]
		public string PostalAddress {
			get {
				return Customer.PostalAddress;
			}
		}

		[IgnoreDataMember]
		public string PhoneNumber {
			get {
				return Customer.PhoneNumber;
			}
		}

		[IgnoreDataMember]
		public string FaxNumber {
			get {
				return Customer.FaxNumber;
			}
		}

		[IgnoreDataMember]
		public string MobileNumber {
			get {
				return Customer.MobileNumber;
			}
		}

		[IgnoreDataMember]
		public string Notes {
			get {
				return Customer.Notes;
			}
		}

		[IgnoreDataMember]
		public string VatRegNo {
			get {
				return Customer.VatRegNo;
			}
		}

		/// <summary>
		/// Reported as stored on Customer. This class does not hide entries of deleted customers.
		/// </summary>
		[IgnoreDataMember]
		public bool IsCustomerDeleted {
			get {
				return Customer.IsCustomerDeleted;
			}
		}

		[IgnoreDataMember]
		public string CustomerCode {
			get {
				return Customer.CustomerCode;
			}
		}

		[IgnoreDataMember]
		public string CustomerName {
			get {
				return Customer.CustomerName;
			}
		}

		[IgnoreDataMember]
		public string CustomerRefNr {
			get {
				return Customer.CustomerRefNr;
			}
		}

		/// <summary>
		/// The Project group resumes here. With the constructor's default Project these return that
		/// instance's values instead of throwing.
		/// </summary>
		[IgnoreDataMember]
		public Guid ParentProjectId {
			get {
				return Project.ParentProjectId;
			}
		}

		[IgnoreDataMember]
		public Guid ProjectOwnerId {
			get {
				return Project.ProjectOwnerId;
			}
		}

		[IgnoreDataMember]
		public string ProjectOwner {
			get {
				return Project.ProjectOwner;
			}
		}

		[IgnoreDataMember]
		public string ProjectDescription {
			get {
				return Project.ProjectDescription;
			}
		}

		[IgnoreDataMember]
		public string Currency {
			get {
				return Project.Currency;
			}
		}

		/// <summary>
		/// The project's price. It is neither copied into nor compared with the entry's stored
		/// PricePerHour.
		/// </summary>
		[IgnoreDataMember]
		public double ProjectPricePerHour {
			get {
				return Project.ProjectPricePerHour;
			}
		}

		[IgnoreDataMember]
		public string ProjectDisplayName {
			get {
				return Project.ProjectDisplayName;
			}
		}

		[IgnoreDataMember]
		public string ProjectName {
			get {
				return Project.ProjectName;
			}
		}

		/// <summary>
		/// Read from Project on each call, while NetAmount and GrossAmount are stored on the entry.
		/// </summary>
		[IgnoreDataMember]
		public double Vat {
			get {
				return Project.Vat;
			}
		}

		/// <summary>
		/// Passed through as a long with no conversion to a color type. BackgroundColor works the
		/// same way.
		/// </summary>
		[IgnoreDataMember]
		public long TextColor {
			get {
				return Project.TextColor;
			}
		}

		[IgnoreDataMember]
		public long BackgroundColor {
			get {
				return Project.BackgroundColor;
			}
		}

		[IgnoreDataMember]
		public DateTime? ReportingDate {
			get {
				return Project.ReportingDate;
			}
		}

		[IgnoreDataMember]
		public bool IsProjectDeleted {
			get {
				return Project.IsProjectDeleted;
			}
		}

		[IgnoreDataMember]
		public bool IsProjectDone {
			get {
				return Project.IsProjectDone;
			}
		}

		/// <summary>
		/// These state flags are each read from Project separately. This class does not derive them
		/// from ProjectLifeCycle or ProjectState.
		/// </summary>
		[IgnoreDataMember]
		public bool IsProjectActive {
			get {
				return Project.IsProjectActive;
			}
		}

		[IgnoreDataMember]
		public bool IsProjectInPlanning {
			get {
				return Project.IsProjectInPlanning;
			}
		}

		[IgnoreDataMember]
		public ProjectLifeCycle ProjectLifeCycle {
			get {
				return Project.ProjectLifeCycle;
			}
		}

		[IgnoreDataMember]
		public bool IsProjectTimeLimited {
			get {
				return Project.IsProjectTimeLimited;
			}
		}

		/// <summary>
		/// The project's own period, which this class does not compare with LogonTime or
		/// BookingDate.
		/// </summary>
		[IgnoreDataMember]
		public DateTime? StartDate {
			get {
				return Project.StartDate;
			}
		}

		[IgnoreDataMember]
		public DateTime? EndDate {
			get {
				return Project.EndDate;
			}
		}

		/// <summary>
		/// Each read builds a new list from the project's TaskList, so adding to or removing from
		/// the result never reaches the project. The result is null when the project's list is
		/// null, and reading it throws when Project itself is null.
		/// </summary>
		List<ReportTaskDto> IReportTimeEntry.TaskList => Project.TaskList;

		/// <summary>
		/// Unlike the public lists below, these explicit members return Project.UserRelations and
		/// Project.TaskList as is, with no ToList copy in this class.
		/// </summary>
		List<ReportProjectUserDto> IReportTimeEntry.UserRelations => Project.UserRelations;

		/// <summary>
		/// The IReportProject view returns the project's lists the same uncopied way as the
		/// IReportTimeEntry view.
		/// </summary>
		List<ReportTaskDto> IReportProject.TaskList => Project.TaskList;

		List<ReportProjectUserDto> IReportProject.UserRelations => Project.UserRelations;

		[IgnoreDataMember]
		public List<IReportTask> TaskList {
			get {
				// Read once into a local so the null test and the copy work on the same list. For
				// example, a project list of three tasks gives a new list of three, and removing
				// one from the result still leaves three on the project.
				var list = Project.TaskList;
				return list?.ToList<IReportTask>();
			}
		}

		[IgnoreDataMember]
		public string Tasks {
			get {
				return Project.Tasks;
			}
		}

		[IgnoreDataMember]
		public ProjectAvailability ProjectAvailability {
			get {
				return Project.ProjectAvailability;
			}
		}

		[IgnoreDataMember]
		public bool IsAvailableForAll {
			get {
				return Project.IsAvailableForAll;
			}
		}

		[IgnoreDataMember]
		public bool IsAvailableForSelected {
			get {
				return Project.IsAvailableForSelected;
			}
		}

		[IgnoreDataMember]
		public bool IsAvailableForNone {
			get {
				return Project.IsAvailableForNone;
			}
		}

		/// <summary>
		/// Same copy-on-read rule as TaskList: the result is a fresh list, it is null when
		/// Project.UserRelations is null, and changes to it are not written back.
		/// </summary>
		[IgnoreDataMember]
		public List<IReportProjectUser> UserRelations {
			get {
				var list = Project.UserRelations;
				return list?.ToList<IReportProjectUser>();
			}
		}

		/// <summary>
		/// Nullable count passed through, so a project that reports no count gives null, not 0.
		/// </summary>
		[IgnoreDataMember]
		public int? ProjectMembersCount {
			get {
				return Project.ProjectMembersCount;
			}
		}

		[IgnoreDataMember]
		public double? ProjectMaxWorkingTime {
			get {
				return Project.ProjectMaxWorkingTime;
			}
		}

		[IgnoreDataMember]
		public bool IsProjectMaxWorkingTimeExceedable {
			get {
				return Project.IsProjectMaxWorkingTimeExceedable;
			}
		}

		/// <summary>
		/// Only passed through. No rounding is applied here to LogonTime, LogoffTime or any stored
		/// duration.
		/// </summary>
		[IgnoreDataMember]
		public int RoundPrecisionInMinutes {
			get {
				return Project.RoundPrecisionInMinutes;
			}
		}

		[IgnoreDataMember]
		public Rounding Rounding {
			get {
				return Project.Rounding;
			}
		}

		/// <summary>
		/// The traffic-light thresholds are read from Project and not compared here with
		/// HoursWorked or any entry value.
		/// </summary>
		[IgnoreDataMember]
		public double YellowTrafficLight {
			get {
				return Project.YellowTrafficLight;
			}
		}

		[IgnoreDataMember]
		public double RedTrafficLight {
			get {
				return Project.RedTrafficLight;
			}
		}

		[IgnoreDataMember]
		public double? ProjectChargingJourneyTime {
			get {
				return Project.ProjectChargingJourneyTime;
			}
		}

		[IgnoreDataMember]
		public ProjectState ProjectState {
			get {
				return Project.ProjectState;
			}
		}

		/// <summary>
		/// Read alongside ProjectState. This class does not choose between the manual and the
		/// computed state.
		/// </summary>
		[IgnoreDataMember]
		public ProjectState ManualProjectState {
			get {
				return Project.ManualProjectState;
			}
		}

		[IgnoreDataMember]
		public string ProjectStateDescription {
			get {
				return Project.ProjectStateDescription;
			}
		}

		[IgnoreDataMember]
		public bool DontInheritCommonTasks {
			get {
				return Project.DontInheritCommonTasks;
			}
		}

		[IgnoreDataMember]
		public bool IsOrderBased {
			get {
				return Project.IsOrderBased;
			}
		}

		[IgnoreDataMember]
		public string Account {
			get {
				return Project.Account;
			}
		}

		[IgnoreDataMember]
		public string CostCenter {
			get {
				return Project.CostCenter;
			}
		}

		/// <summary>
		/// The OrderType value and the sector and contract flags below are each read from Project
		/// separately. None is derived from another here.
		/// </summary>
		[IgnoreDataMember]
		public OrderType OrderType {
			get {
				return Project.OrderType;
			}
		}

		[IgnoreDataMember]
		public bool IsPrivateSector {
			get {
				return Project.IsPrivateSector;
			}
		}

		[IgnoreDataMember]
		public bool IsPublicService {
			get {
				return Project.IsPublicService;
			}
		}

		[IgnoreDataMember]
		public bool IsSupplyOfTemporaryWorkers {
			get {
				return Project.IsSupplyOfTemporaryWorkers;
			}
		}

		[IgnoreDataMember]
		public bool IsServiceContract {
			get {
				return Project.IsServiceContract;
			}
		}

		[IgnoreDataMember]
		public bool IsContractToProduceAWork {
			get {
				return Project.IsContractToProduceAWork;
			}
		}

		[IgnoreDataMember]
		public string ContractId {
			get {
				return Project.ContractId;
			}
		}

		[IgnoreDataMember]
		public string PlaceOfServiceProvision {
			get {
				return Project.PlaceOfServiceProvision;
			}
		}

		[IgnoreDataMember]
		public string ManualProjectImage {
			get {
				return Project.ManualProjectImage;
			}
		}

		[IgnoreDataMember]
		public string AutomaticProjectImage {
			get {
				return Project.AutomaticProjectImage;
			}
		}

		[IgnoreDataMember]
		public bool IsProjectTimeSet {
			get {
				return Project.IsProjectTimeSet;
			}
		}

		/// <summary>
		/// Pool and work figures are project-wide, so they repeat on every entry of the project and
		/// must not be summed across entries.
		/// </summary>
		[IgnoreDataMember]
		public double SharedPool {
			get {
				return Project.SharedPool;
			}
		}

		[IgnoreDataMember]
		public double PrivatePool {
			get {
				return Project.PrivatePool;
			}
		}

		[IgnoreDataMember]
		public double ScheduledWork {
			get {
				return Project.ScheduledWork;
			}
		}

		[IgnoreDataMember]
		public double HoursWorked {
			get {
				return Project.HoursWorked;
			}
		}

		[IgnoreDataMember]
		public double AvailableWork {
			get {
				return Project.AvailableWork;
			}
		}

		/// <summary>
		/// Returns the project's default task, which can be a different object from this entry's
		/// own Task.
		/// </summary>
		[IgnoreDataMember]
		public IReportTask DefaultTask {
			get {
				return Project.DefaultTask;
			}
		}

		[IgnoreDataMember]
		public bool IsDescriptionMandatory {
			get {
				return Project.IsDescriptionMandatory;
			}
		}

		[IgnoreDataMember]
		public bool ShowAccountingDetails {
			get {
				return Project.ShowAccountingDetails;
			}
		}

		/// <summary>
		/// The Task pass-throughs read the instance the constructor created unless it was replaced.
		/// After deserialization they depend on Task having been present in the stream.
		/// </summary>
		[IgnoreDataMember]
		public string TaskDescription {
			get {
				return Task.TaskDescription;
			}
		}

		[IgnoreDataMember]
		public bool IsTaskDeleted {
			get {
				return Task.IsTaskDeleted;
			}
		}

		/// <summary>
		/// A task-level factor read from Task. It is unrelated to BudgetFactor, which is stored on
		/// the entry.
		/// </summary>
		[IgnoreDataMember]
		public double CostFactor {
			get {
				return Task.CostFactor;
			}
		}

		[IgnoreDataMember]
		public string TaskName {
			get {
				return Task.TaskName;
			}
		}

		[IgnoreDataMember]
		public string TaskCode {
			get {
				return Task.TaskCode;
			}
		}

		/// <summary>
		/// The only pass-through with a setter. It writes into the Task object, so a Task shared by
		/// several entries shows the new factor on all of them, and it reaches the wire only as
		/// part of Task.
		/// </summary>
		[IgnoreDataMember]
		public double WorktimeFactor {
			get {
				return Task.WorktimeFactor;
			}
			// Throws while Task is null, just as the getter does.
			set {
				Task.WorktimeFactor = value;
			}
		}

		[IgnoreDataMember]
		public string WorkTypeNo {
			get {
				return Task.WorkTypeNo;
			}
		}

		[IgnoreDataMember]
		public string OtherTypeNo {
			get {
				return Task.OtherTypeNo;
			}
		}

		[IgnoreDataMember]
		public string TaskNameId {
			get {
				return Task.TaskNameId;
			}
		}

		/// <summary>
		/// Passed through without being applied. This class does not limit LogonTime or LogoffTime
		/// by it.
		/// </summary>
		[IgnoreDataMember]
		public TimeRestriction WorkTimeRestriction {
			get {
				return Task.WorkTimeRestriction;
			}
		}

		[IgnoreDataMember]
		public double? MaxTaskWorkingTimePerDay {
			get {
				return Task.MaxTaskWorkingTimePerDay;
			}
		}

		/// <summary>
		/// Each Workday pass-through throws while Workday is null. Workday is not created by the
		/// constructor.
		/// </summary>
		[IgnoreDataMember]
		public bool IsBreakDefined {
			get {
				return Workday.IsBreakDefined;
			}
		}

		[IgnoreDataMember]
		public double ForceBreakAbove {
			get {
				return Workday.ForceBreakAbove;
			}
		}

		[IgnoreDataMember]
		public double EstimatedDuration {
			get {
				return Workday.EstimatedDuration;
			}
		}

		[IgnoreDataMember]
		public double EstimatedBreakTime {
			get {
				return Workday.EstimatedBreakTime;
			}
		}

		[IgnoreDataMember]
		public bool HasToWork {
			get {
				return Workday.HasToWork;
			}
		}

		[IgnoreDataMember]
		public double WorkmodelDefinedWorkTime {
			get {
				return Workday.WorkmodelDefinedWorkTime;
			}
		}

		[IgnoreDataMember]
		public double WorkmodelDefinedPaidTime {
			get {
				return Workday.WorkmodelDefinedPaidTime;
			}
		}

		[IgnoreDataMember]
		public double WorkmodelDefinedBreakTime {
			get {
				return Workday.WorkmodelDefinedBreakTime;
			}
		}

		/// <summary>
		/// The workday's planned begin, read from Workday. BeginOfCoreTime further down is the
		/// entry's own stored value.
		/// </summary>
		[IgnoreDataMember]
		public DateTime BeginOfWork {
			get {
				return Workday.BeginOfWork;
			}
		}

		[IgnoreDataMember]
		public DateTime EndOfWork {
			get {
				return Workday.EndOfWork;
			}
		}

		[IgnoreDataMember]
		public double EstimatedWorkTime {
			get {
				return Workday.EstimatedWorkTime;
			}
		}

		[IgnoreDataMember]
		public double EstimatedPaidTime {
			get {
				return Workday.EstimatedPaidTime;
			}
		}

		[IgnoreDataMember]
		public double FractionOfDay {
			get {
				return Workday.FractionOfDay;
			}
		}

		[IgnoreDataMember]
		public double EstimatedFractionOfDay {
			get {
				return Workday.EstimatedFractionOfDay;
			}
		}

		[IgnoreDataMember]
		public bool IsShortTimeWorkToday {
			get {
				return Workday.IsShortTimeWorkToday;
			}
		}

		/// <summary>
		/// Each ...Regular member is a separate Workday property next to its plain counterpart.
		/// This class reads both and merges neither.
		/// </summary>
		[IgnoreDataMember]
		public bool HasToWorkRegular {
			get {
				return Workday.HasToWorkRegular;
			}
		}

		[IgnoreDataMember]
		public double WorkmodelDefinedWorkTimeRegular {
			get {
				return Workday.WorkmodelDefinedWorkTimeRegular;
			}
		}

		[IgnoreDataMember]
		public double WorkmodelDefinedPaidTimeRegular {
			get {
				return Workday.WorkmodelDefinedPaidTimeRegular;
			}
		}

		[IgnoreDataMember]
		public double WorkmodelDefinedBreakTimeRegular {
			get {
				return Workday.WorkmodelDefinedBreakTimeRegular;
			}
		}

		[IgnoreDataMember]
		public DateTime BeginOfWorkRegular {
			get {
				return Workday.BeginOfWorkRegular;
			}
		}

		[IgnoreDataMember]
		public DateTime EndOfWorkRegular {
			get {
				return Workday.EndOfWorkRegular;
			}
		}

		[IgnoreDataMember]
		public bool IsBreakDefinedRegular {
			get {
				return Workday.IsBreakDefinedRegular;
			}
		}

		[IgnoreDataMember]
		public double ForceBreakAboveRegular {
			get {
				return Workday.ForceBreakAboveRegular;
			}
		}

		[IgnoreDataMember]
		public double EstimatedDurationRegular {
			get {
				return Workday.EstimatedDurationRegular;
			}
		}

		[IgnoreDataMember]
		public double EstimatedWorkTimeRegular {
			get {
				return Workday.EstimatedWorkTimeRegular;
			}
		}

		[IgnoreDataMember]
		public double EstimatedPaidTimeRegular {
			get {
				return Workday.EstimatedPaidTimeRegular;
			}
		}

		[IgnoreDataMember]
		public double EstimatedBreakTimeRegular {
			get {
				return Workday.EstimatedBreakTimeRegular;
			}
		}

		[IgnoreDataMember]
		public double FractionOfDayRegular {
			get {
				return Workday.FractionOfDayRegular;
			}
		}

		[IgnoreDataMember]
		public double EstimatedFractionOfDayRegular {
			get {
				return Workday.EstimatedFractionOfDayRegular;
			}
		}

		/// <summary>
		/// Read from Workday and not applied to any stored time here.
		/// </summary>
		[IgnoreDataMember]
		public double WorktimeOffset {
			get {
				return Workday.WorktimeOffset;
			}
		}

		[IgnoreDataMember]
		public bool DynamicWorktime {
			get {
				return Workday.DynamicWorktime;
			}
		}

		/// <summary>
		/// Unlike most values near it, core time is stored on this entry and serialized, so it can
		/// be set per entry. It does not come from Workday.
		/// </summary>
		[DataMember(Order = 460)]
		public DateTime? BeginOfCoreTime {
			get;
			set;
		}

		/// <summary>
		/// Nullable, so null means the entry has no core time. Neither bound is checked against the
		/// other.
		/// </summary>
		[DataMember(Order = 460)]
		public DateTime? EndOfCoreTime {
			get;
			set;
		}

		/// <summary>
		/// The night-shift and Saturday split values come from User. Here they are not serialized,
		/// while the computed surcharge amounts above (NightSurcharge*, SaturdayWorktime*) are
		/// stored on the entry.
		/// </summary>
		[IgnoreDataMember]
		public double? NightShiftStartTime {
			get {
				return User.NightShiftStartTime;
			}
		}

		/// <summary>
		/// The night-shift bounds are nullable and each is read separately from User. This class
		/// does not decide which end time applies.
		/// </summary>
		[IgnoreDataMember]
		public double? NightShiftEndTime1 {
			get {
				return User.NightShiftEndTime1;
			}
		}

		[IgnoreDataMember]
		public double? NightShiftEndTime2 {
			get {
				return User.NightShiftEndTime2;
			}
		}

		[IgnoreDataMember]
		public double? SaturdaySplitTime {
			get {
				return User.SaturdaySplitTime;
			}
		}

		/// <summary>
		/// The ...TypeNo strings are read from User one by one with no fallback, so a null on User
		/// comes back as null.
		/// </summary>
		[IgnoreDataMember]
		public string FixedSalaryTypeNo {
			get {
				return User.FixedSalaryTypeNo;
			}
		}

		[IgnoreDataMember]
		public string TemporaryHourlyWageTypeNo {
			get {
				return User.TemporaryHourlyWageTypeNo;
			}
		}

		[IgnoreDataMember]
		public string HourlyWageTypeNo {
			get {
				return User.HourlyWageTypeNo;
			}
		}

		[IgnoreDataMember]
		public string SicknessTypeNo {
			get {
				return User.SicknessTypeNo;
			}
		}

		[IgnoreDataMember]
		public string SicknessNotPaidTypeNo {
			get {
				return User.SicknessNotPaidTypeNo;
			}
		}

		[IgnoreDataMember]
		public string LeaveTypeNo {
			get {
				return User.LeaveTypeNo;
			}
		}

		[IgnoreDataMember]
		public string SpecialLeaveTypeNo {
			get {
				return User.SpecialLeaveTypeNo;
			}
		}

		[IgnoreDataMember]
		public string PaidOvertimeTypeNo {
			get {
				return User.PaidOvertimeTypeNo;
			}
		}

		[IgnoreDataMember]
		public string PaidOfficialBankHolidayTypeNo {
			get {
				return User.PaidOfficialBankHolidayTypeNo;
			}
		}

		[IgnoreDataMember]
		public string OfficialBankHolidayTypeNo {
			get {
				return User.OfficialBankHolidayTypeNo;
			}
		}

		[IgnoreDataMember]
		public string SaturdayWorkAmTypeNo {
			get {
				return User.SaturdayWorkAmTypeNo;
			}
		}

		[IgnoreDataMember]
		public string SaturdayWorkPmTypeNo {
			get {
				return User.SaturdayWorkPmTypeNo;
			}
		}

		[IgnoreDataMember]
		public string SundayWorkTypeNo {
			get {
				return User.SundayWorkTypeNo;
			}
		}

		[IgnoreDataMember]
		public string EveningShiftTypeNo {
			get {
				return User.EveningShiftTypeNo;
			}
		}

		[IgnoreDataMember]
		public string MorningShiftTypeNo {
			get {
				return User.MorningShiftTypeNo;
			}
		}

		[IgnoreDataMember]
		public string NightShiftTypeNo {
			get {
				return User.NightShiftTypeNo;
			}
		}

		[IgnoreDataMember]
		public string NightShiftCoreTypeNo {
			get {
				return User.NightShiftCoreTypeNo;
			}
		}

		[IgnoreDataMember]
		public string OvertimeTypeNo {
			get {
				return User.OvertimeTypeNo;
			}
		}

		[IgnoreDataMember]
		public string OnCallServiceTypeNo {
			get {
				return User.OnCallServiceTypeNo;
			}
		}

		[IgnoreDataMember]
		public string ShortTimeWorkTypeNo {
			get {
				return User.ShortTimeWorkTypeNo;
			}
		}

		[IgnoreDataMember]
		public string StatisticLeaveAsDaysTypeNo {
			get {
				return User.StatisticLeaveAsDaysTypeNo;
			}
		}

		[IgnoreDataMember]
		public string StatisticSickAsDaysTypeNo {
			get {
				return User.StatisticSickAsDaysTypeNo;
			}
		}

		[IgnoreDataMember]
		public string StatisticRemainingLeaveAsDaysTypeNo {
			get {
				return User.StatisticRemainingLeaveAsDaysTypeNo;
			}
		}

		[IgnoreDataMember]
		public string StatisticWorkAccountTypeNo {
			get {
				return User.StatisticWorkAccountTypeNo;
			}
		}

		/// <summary>
		/// Personal details are read from User on each call and never stored on the entry itself.
		/// </summary>
		[IgnoreDataMember]
		public Gender UserGender {
			get {
				return User.UserGender;
			}
		}

		[IgnoreDataMember]
		public string UserFirstName {
			get {
				return User.UserFirstName;
			}
		}

		[IgnoreDataMember]
		public string UserPrefix {
			get {
				return User.UserPrefix;
			}
		}

		[IgnoreDataMember]
		public string UserLastName {
			get {
				return User.UserLastName;
			}
		}

		[IgnoreDataMember]
		public string UserSuffix {
			get {
				return User.UserSuffix;
			}
		}

		[IgnoreDataMember]
		public string UserTitle {
			get {
				return User.UserTitle;
			}
		}

		[IgnoreDataMember]
		public string UserPhoneNumber {
			get {
				return User.UserPhoneNumber;
			}
		}

		[IgnoreDataMember]
		public string UserFaxNumber {
			get {
				return User.UserFaxNumber;
			}
		}

		[IgnoreDataMember]
		public string UserMobileNumber {
			get {
				return User.UserMobileNumber;
			}
		}

		[IgnoreDataMember]
		public string UserPostcode {
			get {
				return User.UserPostcode;
			}
		}

		[IgnoreDataMember]
		public string UserCity {
			get {
				return User.UserCity;
			}
		}

		[IgnoreDataMember]
		public string UserCountry {
			get {
				return User.UserCountry;
			}
		}

		[IgnoreDataMember]
		public string UserStreet {
			get {
				return User.UserStreet;
			}
		}

		[IgnoreDataMember]
		public string UserStreetNumber {
			get {
				return User.UserStreetNumber;
			}
		}

		[IgnoreDataMember]
		public string UserAddressAddition {
			get {
				return User.UserAddressAddition;
			}
		}

		[IgnoreDataMember]
		public string UserRoomNumber {
			get {
				return User.UserRoomNumber;
			}
		}

		/// <summary>
		/// Health-insurance values are read from User and not checked against each other.
		/// </summary>
		[IgnoreDataMember]
		public HealthInsuranceType HealthInsuranceType {
			get {
				return User.HealthInsuranceType;
			}
		}

		[IgnoreDataMember]
		public string HealthInsuranceId {
			get {
				return User.HealthInsuranceId;
			}
		}

		[IgnoreDataMember]
		public string HealthInsuranceName {
			get {
				return User.HealthInsuranceName;
			}
		}

		[IgnoreDataMember]
		public string HealthInsurancePolicyNumber {
			get {
				return User.HealthInsurancePolicyNumber;
			}
		}

		[IgnoreDataMember]
		public string RegisteredInCountry {
			get {
				return User.RegisteredInCountry;
			}
		}
		/// <summary>
		/// Attendance and project approval are two separate stored states. Neither is derived from
		/// the other or from IsActiveTimeEntry.
		/// </summary>
		[DataMember]
		public TimesApproval AttendanceTimesApproval { get; set; }

		[DataMember]
		public TimesApproval ProjectTimesApproval { get; set; }

		/// <summary>
		/// Stored next to BudgetWorktime100. The class does not multiply the factor into any time
		/// value.
		/// </summary>
		[DataMember]
		public double BudgetFactor { get; set; }

		[DataMember]
		public double BudgetWorktime100 { get; set; }

		/// <summary>
		/// Stored surcharge times. The matching EveningShiftTypeNo and MorningShiftTypeNo come from
		/// User and are not combined with them here.
		/// </summary>
		[DataMember]
		public double EveningSurchargeTime100 { get; set; }

		[DataMember]
		public double MorningSurchargeTime100 { get; set; }

		[DataMember]
		public double RemoteWork100 { get; set; }

		/// <summary>
		/// Stored alongside Worktime100. No factor is applied between the two in this class.
		/// </summary>
		[DataMember]
		public double UnfactoredWorktime100 { get; set; }

		/// <summary>
		/// A fractional day value stored with no conversion from Worktime100 or the workday's
		/// FractionOfDay.
		/// </summary>
		[DataMember]
		public double WorktimeAsDays { get; set; }
	}
}
