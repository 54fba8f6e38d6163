/*
 * Presents one report row by combining a time entry with its user, project and workday behind the
 * four interfaces, so report code can bind to a single object. Every interface member reads and
 * writes straight through to the matching wrapped object, and nothing is copied or cached, so
 * setters change the wrapped objects themselves. Null user, project or workday sources are
 * replaced by shared empty placeholders, while the time entry has no fallback. The only values
 * computed here are the net and gross amounts, which combine the entry's work time with the
 * project's rate and VAT.
 */
using System;
using TellaLin.Dao.Enums;
using TellaLin.Enums.TimeEntries;

using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;

namespace TellaLin.Dao.Reports
{

	/// <summary>
	/// This class provides access to all combined information from a timeentry, a user and the project
	/// </summary>
	public class ReportTimeEntry : ITimeEntry, IUser, IProject, IWorkday
	{

		/// <summary>
		/// Never replaced with a placeholder; a null entry makes every ITimeEntry member, NetAmount
		/// and GrossAmount throw NullReferenceException when read.
		/// </summary>
		private readonly ITimeEntry entry;
		private readonly IUser user;
		private readonly IProject project;
		private readonly IWorkday workday;

		/// <summary>
		/// These three static placeholders are shared by every instance built with a null source,
		/// so a setter called on such a wrapper writes into the shared object and the change shows
		/// up in every other wrapper that fell back to it.
		/// </summary>
		private static readonly User EmptyUser = new User();
		private static readonly Project EmptyProject = new Project();
		private static readonly Workday EmptyWorkday = new Workday(false);


		/// <summary>
		/// Initializes a new instance of the <see cref="ReportTimeEntry"/> class.
		/// </summary>
		/// <param name="sourceEntry">The entry.</param>
		/// <param name="sourceUser">The user.</param>
		/// <param name="sourceProject">The project.</param>
		/// <param name="sourceWorkday">The workday.</param>
		public ReportTimeEntry(ITimeEntry sourceEntry, IUser sourceUser, IProject sourceProject,
			IWorkday sourceWorkday)
		{
			entry = sourceEntry;
			// The ?? fallbacks let user, project and workday members return the placeholders'
			// values instead of throwing when a report row has no matching user, project or
			// workday.
			user = sourceUser ?? EmptyUser;
			project = sourceProject ?? EmptyProject;
			workday = sourceWorkday ?? EmptyWorkday;
		}

		/// <summary>
		/// Gets the net amount = Worktime * Rate.
		/// </summary>
		public double NetAmount
		{
			// Hours come from the entry's WorkTime100 and the rate from the project, e.g. 7.5
			// hours at 80.0 per hour gives 600.0.
			get { return WorkTime100 * PricePerHour; }
		}

		/// <summary>
		/// Gets the gross amount = (worktime * rate) * ( 1 + vat)
		/// </summary>
		public double GrossAmount
		{
			// Vat is a percentage divided by 100 as a double, so a net of 600.0 with Vat 19 gives
			// 600.0 * 1.19 = 714.0; Vat 0 returns the net amount unchanged.
			get { return NetAmount * (1 + (Vat/100));}
		}

		#region IUser Members

		/// <summary>
		/// User members go to the wrapped user or, if none was passed, to the shared placeholder
		/// User; setters write through in both cases.
		/// </summary>
		public string LogonName
		{
			get { return user.LogonName; }
			set { user.LogonName = value; }
		}

		public UserRights Rights
		{
			get { return user.Rights; }
			set { user.Rights = value; }
		}

		public bool DefaultIsOvertimeCut
		{
			get { return user.DefaultIsOvertimeCut; }
			set { user.DefaultIsOvertimeCut = value; }
		}

		public bool DefaultIsOvertimePaid
		{
			get { return user.DefaultIsOvertimePaid; }
			set { user.DefaultIsOvertimePaid = value; }
		}

		public DateTime DefaultBeginOfWork
		{
			get { return user.DefaultBeginOfWork; }
			set { user.DefaultBeginOfWork = value; }
		}

		public bool SelfEmployed
		{
			get { return user.SelfEmployed; }
			set { user.SelfEmployed = value; }
		}

		public bool Employed
		{
			get { return user.Employed; }
			set { user.Employed = value; }
		}

		public double PreviousOvertime
		{
			get { return user.PreviousOvertime; }
			set { user.PreviousOvertime = value; }
		}

		public double PreviousSickdays
		{
			get { return user.PreviousSickdays; }
			set { user.PreviousSickdays = value; }
		}

		public string UserName
		{
			get { return user.UserName; }
			set { user.UserName = value; }
		}

		public string SaveAsName
		{
			get { return user.SaveAsName; }
		}

		public double DefaultChargingJourneyTime
		{
			get { return user.DefaultChargingJourneyTime; }
			set { user.DefaultChargingJourneyTime = value; }
		}

		public Guid DefaultDistrictId
		{
			get { return user.DefaultDistrictId; }
			set { user.DefaultDistrictId = value; }
		}

		public Guid DefaultCountryId
		{
			get { return user.DefaultCountryId; }
			set { user.DefaultCountryId = value; }
		}

		public int DefaultAnnualVacation
		{
			get { return user.DefaultAnnualVacation; }
			set { user.DefaultAnnualVacation = value; }
		}

		public double DefaultMaximumOvertime
		{
			get { return user.DefaultMaximumOvertime; }
			set { user.DefaultMaximumOvertime = value; }
		}

		public double DefaultRemainingLeaveAsDays
		{
			get { return user.DefaultRemainingLeaveAsDays; }
			set { user.DefaultRemainingLeaveAsDays = value; }
		}

		public string Md5PassHash
		{
			get { return user.Md5PassHash; }
			set { user.Md5PassHash = value; }
		}

		#endregion

		#region IProject Members

		/// <summary>
		/// With no project source these members read the empty placeholder Project, so a row still
		/// shows, with the name, rate and VAT of a new Project.
		/// </summary>
		public string ProjectName
		{
			get { return project.ProjectName; }
			set { project.ProjectName = value; }
		}

		public bool IsProjectDeleted
		{
			get { return project.IsProjectDeleted; }
			set { project.IsProjectDeleted = value; }
		}

		public bool IsProjectTimeLimited
		{
			get { return project.IsProjectTimeLimited; }
		}

		public DateTime StartDate
		{
			get { return project.StartDate; }
			set { project.StartDate = value; }
		}

		public DateTime EndDate
		{
			get { return project.EndDate; }
			set { project.EndDate = value; }
		}

		public string Currency
		{
			get { return project.Currency; }
			set { project.Currency = value; }
		}

		/// <summary>
		/// Feeds NetAmount, so setting it changes the wrapped project and every amount computed
		/// from it afterwards.
		/// </summary>
		public double PricePerHour
		{
			get { return project.PricePerHour; }
			set { project.PricePerHour = value; }
		}

		public double Vat
		{
			get { return project.Vat; }
			set { project.Vat = value; }
		}

		public long TextColor
		{
			get { return project.TextColor; }
			set { project.TextColor = value; }
		}

		public long BackgroundColor
		{
			get { return project.BackgroundColor; }
			set { project.BackgroundColor = value; }
		}

		public string ProjectDescription
		{
			get { return project.ProjectDescription; }
			set { project.ProjectDescription = value; }
		}

		#endregion

		#region ITimeEntry Members

		public Guid TimeEntryId
		{
			get { return entry.TimeEntryId; }
			set { entry.TimeEntryId = value; }
		}

		/// <summary>
		/// IUser and ITimeEntry both declare UserId, and this single property serves both from the
		/// time entry, so the wrapped user's own UserId is never read; with a placeholder user the
		/// row still reports the entry's user id.
		/// </summary>
		public Guid UserId
		{
			get { return entry.UserId; }
			set { entry.UserId = value; }
		}

		public DateTime LogonTime
		{
			get { return entry.LogonTime; }
			set { entry.LogonTime = value; }
		}

		public double LogonTime100
		{
			get { return entry.LogonTime100; }
			set { entry.LogonTime100 = value; }
		}

		public DateTime LogoffTime
		{
			get { return entry.LogoffTime; }
			set { entry.LogoffTime = value; }
		}

		public double LogoffTime100
		{
			get { return entry.LogoffTime100; }
			set { entry.LogoffTime100 = value; }
		}

		public string Description
		{
			get { return entry.Description; }
			set { entry.Description = value; }
		}

		public TimeEntryType Usage
		{
			get { return entry.Usage; }
			set { entry.Usage = value; }
		}

		public bool IsWorkTime
		{
			get { return entry.IsWorkTime; }
			set { entry.IsWorkTime = value; }
		}

		public bool IsTakeOvertime
		{
			get { return entry.IsTakeOvertime; }
			set { entry.IsTakeOvertime = value; }
		}

		public bool IsBankHoliday
		{
			get { return entry.IsBankHoliday; }
			set { entry.IsBankHoliday = value; }
		}

		public bool IsSickness
		{
			get { return entry.IsSickness; }
			set { entry.IsSickness = value; }
		}

		public bool IsLeave
		{
			get { return entry.IsLeave; }
			set { entry.IsLeave = value; }
		}

		public bool IsDrivingTime
		{
			get { return entry.IsDrivingTime; }
			set { entry.IsDrivingTime = value; }
		}

		public double BreakTime100
		{
			get { return entry.BreakTime100; }
			set { entry.BreakTime100 = value; }
		}

		public DateTime BreakTime
		{
			get { return entry.BreakTime; }
			set { entry.BreakTime = value; }
		}

		public DateTime LogonDate
		{
			get { return entry.LogonDate; }
			set { entry.LogonDate = value; }
		}

		public DateTime LogoffDate
		{
			get { return entry.LogoffDate; }
			set { entry.LogoffDate = value; }
		}

		public double Duration100
		{
			get { return entry.Duration100; }
			set { entry.Duration100 = value; }
		}

		/// <summary>
		/// Get-only, like the other derived entry values below (leave, sickness, driving time,
		/// taken overtime, work time and days); they come from the wrapped entry and can't be
		/// changed through this wrapper.
		/// </summary>
		public TimeSpan DurationTimeSpan
		{
			get { return entry.DurationTimeSpan; }
		}

		public double DurationAsDay
		{
			get { return entry.DurationAsDay; }
			set { entry.DurationAsDay = value; }
		}

		/// <summary>
		/// The hours NetAmount multiplies by the rate; setting it changes the wrapped entry and
		/// therefore both amounts.
		/// </summary>
		public double WorkTime100
		{
			get { return entry.WorkTime100; }
			set { entry.WorkTime100 = value; }
		}

		public double LeaveAsDays
		{
			get { return entry.LeaveAsDays; }
		}

		public double Leave100
		{
			get { return entry.Leave100; }
		}

		public TimeSpan Leave
		{
			get { return entry.Leave; }
		}

		public double SickAsDays
		{
			get { return entry.SickAsDays; }
		}

		public double Sick100
		{
			get { return entry.Sick100; }
		}

		public TimeSpan Sick
		{
			get { return entry.Sick; }
		}

		public double DrivingTimeAsDays
		{
			get { return entry.DrivingTimeAsDays; }
		}

		public double DrivingTime100
		{
			get { return entry.DrivingTime100; }
		}

		public TimeSpan DrivingTime
		{
			get { return entry.DrivingTime; }
		}

		public double TakenOvertimeAsDays
		{
			get { return entry.TakenOvertimeAsDays; }
		}

		public double TakenOvertime100
		{
			get { return entry.TakenOvertime100; }
		}

		public TimeSpan TakenOvertime
		{
			get { return entry.TakenOvertime; }
		}

		public TimeSpan Worktime
		{
			get { return entry.Worktime; }
		}

		public bool IsPaid
		{
			get { return entry.IsPaid; }
			set { entry.IsPaid = value; }
		}

		public int Days
		{
			get { return entry.Days; }
		}

		public bool IsVirtual
		{
			get { return entry.IsVirtual; }
			set { entry.IsVirtual = value; }
		}

		/// <summary>
		/// Taken from the time entry, not from the wrapped project, so it reflects the entry even
		/// when the project source was null.
		/// </summary>
		public Guid ProjectId
		{
			get { return entry.ProjectId; }
			set { entry.ProjectId = value; }
		}

		#endregion

		#region IWorkday Members

		public bool HasToWork
		{
			get { return workday.HasToWork; }
			set { workday.HasToWork = value; }
		}

		public bool IsTimeFrameDefined
		{
			get { return workday.IsTimeFrameDefined; }
			set { workday.IsTimeFrameDefined = value; }
		}

		public DateTime BeginOfWork
		{
			get { return workday.BeginOfWork; }
			set { workday.BeginOfWork = value; }
		}

		public DateTime EndOfWork
		{
			get { return workday.EndOfWork; }
			set { workday.EndOfWork = value; }
		}

		public bool IsBreakDefined
		{
			get { return workday.IsBreakDefined; }
			set { workday.IsBreakDefined = value; }
		}

		public DateTime BeginOfBreak
		{
			get { return workday.BeginOfBreak; }
			set { workday.BeginOfBreak = value; }
		}

		public DateTime EndOfBreak
		{
			get { return workday.EndOfBreak; }
			set { workday.EndOfBreak = value; }
		}

		public double EstimatedWorkTime
		{
			get { return workday.EstimatedWorkTime; }
			set { workday.EstimatedWorkTime = value; }
		}

		public double EstimatedBreakTime
		{
			get { return workday.EstimatedBreakTime; }
		}

		#endregion
	}
}
