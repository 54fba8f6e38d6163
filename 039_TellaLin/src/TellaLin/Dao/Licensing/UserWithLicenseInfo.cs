/*
 * Copies a user's values into a standalone IUser object that also carries a dictionary of licenses
 * keyed by application key, so a license check can read the user and the licenses from one object.
 * The constructor takes every copied value from the source user at once and may file one license.
 * After that the two objects are independent, and further licenses go in through the Licenses
 * dictionary. The IUser members are plain field-backed or auto-implemented properties with no
 * validation.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Core;
using TellaLin.Dao.Enums;
using TellaLin.Dao.Users;

namespace TellaLin.Dao.Licensing
{
	/// <summary>
	/// Extend user object with licenses to speed up license checks.
	/// </summary>
	[Serializable]
	public class UserWithLicenseInfo : AuditEntityStub, IUser
	{
		#region Variables

		private Guid userId;
		private string logonName;
		private UserRights rights;
		private bool defaultIsOvertimeCut;
		private bool defaultIsOvertimePaid;
		private DateTime defaultBeginOfWork;
		private bool selfEmployed;
		private bool employed;
		private double previousOvertime;
		private double previousSickdays;
		private string userName;
		/// <summary>
		/// Read-only after construction; it is also the text ToAuditString returns, so the audit
		/// label stays the one the source user had when the copy was made.
		/// </summary>
		private readonly string saveAsName;
		private double defaultChargingJourneyTime;
		private Guid defaultDistrictId;
		private Guid defaultCountryId;
		private int defaultAnnualVacation;
		private double defaultMaximumOvertime;

		/// <summary>
		/// Created with the object and never replaced, so every caller of Licenses works on this
		/// same instance; Dictionary.Add throws on a duplicate or null key.
		/// </summary>
		private readonly Dictionary<string, UserLicense> licenses = new Dictionary<string, UserLicense>();
		private double defaultRemainingLeaveAsDays;
		private string md5PassHash;

		#endregion

		#region Constructors

		/// <summary>
		/// The source user must be non-null, since its members are read without a check. Only the
		/// values listed here are copied: WatcherSettings, Email, UserCode, TimeZone,
		/// DefaultWorkModel and Md5PassHash are not, so they keep their default values until set. A
		/// null license leaves Licenses empty.
		/// </summary>
		public UserWithLicenseInfo(IUser user, UserLicense license)
		{
			Id = user.Id;
			userId = user.UserId;
			logonName = user.LogonName;
			rights = user.Rights;
			defaultIsOvertimeCut = user.DefaultIsOvertimeCut;
			defaultIsOvertimePaid = user.DefaultIsOvertimePaid;
			defaultBeginOfWork = user.DefaultBeginOfWork;
			selfEmployed = user.SelfEmployed;
			employed = user.Employed;
			previousOvertime = user.PreviousOvertime;
			previousSickdays = user.PreviousSickdays;
			userName = user.UserName;
			saveAsName = user.SaveAsName;
			defaultChargingJourneyTime = user.DefaultChargingJourneyTime;
			defaultDistrictId = user.DefaultDistrictId;
			defaultCountryId = user.DefaultCountryId;
			defaultAnnualVacation = user.DefaultAnnualVacation;
			defaultMaximumOvertime = user.DefaultMaximumOvertime;
			defaultRemainingLeaveAsDays = user.DefaultRemainingLeaveAsDays;
			// The license is filed under its AppKey; a null AppKey makes Dictionary.Add throw
			// ArgumentNullException.
			if (license != null) Licenses.Add(license.AppKey, license);
		}

		#endregion

		#region IUser Members

		public Guid UserId
		{
			get { return userId; }
			set { userId = value; }
		}

		public string LogonName
		{
			get { return logonName; }
			set { logonName = value; }
		}

		public UserRights Rights
		{
			get { return rights; }
			set { rights = value; }
		}

		public bool DefaultIsOvertimeCut
		{
			get { return defaultIsOvertimeCut; }
			set { defaultIsOvertimeCut = value; }
		}

		public bool DefaultIsOvertimePaid
		{
			get { return defaultIsOvertimePaid; }
			set { defaultIsOvertimePaid = value; }
		}

		public DateTime DefaultBeginOfWork
		{
			get { return defaultBeginOfWork; }
			set { defaultBeginOfWork = value; }
		}

		public TellaLin.Dao.Settings.INorneRexSettings WatcherSettings { get; set; }

		public string Email { get; set; }

		public string UserCode { get; set; }

		public string TimeZone { get; set; }

		/// <summary>
		/// Returns the name captured at construction, so later renames of the source user do not
		/// show up here.
		/// </summary>
		public string ToAuditString() => SaveAsName;

		public IWorkModel DefaultWorkModel { get; set; }

		public bool SelfEmployed
		{
			get { return selfEmployed; }
			set { selfEmployed = value; }
		}

		public bool Employed
		{
			get { return employed; }
			set { employed = value; }
		}

		public double PreviousOvertime
		{
			get { return previousOvertime; }
			set { previousOvertime = value; }
		}

		public double PreviousSickdays
		{
			get { return previousSickdays; }
			set { previousSickdays = value; }
		}

		public string UserName
		{
			get { return userName; }
			set { userName = value; }
		}

		public string SaveAsName
		{
			get { return saveAsName; }
		}

		public double DefaultChargingJourneyTime
		{
			get { return defaultChargingJourneyTime; }
			set { defaultChargingJourneyTime = value; }
		}

		public Guid DefaultDistrictId
		{
			get { return defaultDistrictId; }
			set { defaultDistrictId = value; }
		}

		public Guid DefaultCountryId
		{
			get { return defaultCountryId; }
			set { defaultCountryId = value; }
		}

		public int DefaultAnnualVacation
		{
			get { return defaultAnnualVacation; }
			set { defaultAnnualVacation = value; }
		}

		public double DefaultMaximumOvertime
		{
			get { return defaultMaximumOvertime; }
			set { defaultMaximumOvertime = value; }
		}

		public double DefaultRemainingLeaveAsDays
		{
			get { return defaultRemainingLeaveAsDays; }
			set { defaultRemainingLeaveAsDays = value; }
		}

		public string Md5PassHash
		{
			get { return md5PassHash; }
			set { md5PassHash = value; }
		}

		#endregion
		
		/// <summary>
		/// Gets a dictionary with licenses stored under the public key of the application.
		/// </summary>
		/// <value>The licenses.</value>
		public Dictionary<string, UserLicense> Licenses
		{
			// Exposes the live dictionary, not a copy, so adding or removing entries here changes
			// what later license checks on this object see.
			get { return licenses; }
		}
	}
}
