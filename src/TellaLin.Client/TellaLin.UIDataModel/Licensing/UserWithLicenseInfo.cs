/*
 * Holds a mutable copy of a user's IUser values together with that user's licenses indexed by app
 * key. The single-argument constructor reads the source user's values into backing fields and
 * auto-properties. The two-argument constructor chains to it and then fills Licenses, which
 * otherwise stays null. Most members are plain get/set wrappers, but entity identity is fixed, the
 * IUser view of annual vacation is an integer, and SaveAsName can only be set during construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Dao.Core;
using TellaLin.Dao.Licensing;
using TellaLin.Dao.Settings;
using TellaLin.Dao.Users;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.UIDataModel.Licensing
{
  /// <summary>
  /// Marking the type serializable lets formatters that honour this attribute write out all fields,
  /// including the referenced work models, watcher settings and license objects, which must
  /// themselves be serializable for that to succeed.
  /// </summary>
  [Serializable]
  public class UserWithLicenseInfo : IUser
  {
    private Guid userId;
    private string logonName;
    private UserRights rights;
    private bool defaultIsOvertimeCut;
    private DateTime defaultBeginOfWork;
    private bool selfEmployed;
    private bool employed;
    private double previousOvertime;
    private double previousSickdays;
    private string userName;
    /// <summary>
    /// Readonly, so only the constructor sets it; SaveAsName exposes it without a setter.
    /// </summary>
    private readonly string saveAsName;
    private double defaultChargingJourneyTime;
    private Guid defaultDistrictId;
    private Guid defaultCountryId;
    private double defaultAnnualVacation;
    private double defaultMaximumOvertime;
    private double defaultRemainingLeaveAsDays;
    private string md5PassHash;
    private OvertimeCutMode defaultOvertimeCutMode;
    /// <summary>
    /// Holds the same list instance the source user returned, so adding or removing work models
    /// through either object is visible through both.
    /// </summary>
    private List<IWorkModel> workModels;
    private IWorkModel defaultWorkModel;
    private INorneRexSettings watcherSettings;
    private Guid createdBy;
    private DateTime created;
    private Guid lastUpdateBy;
    private DateTime lastUpdate;

    /// <summary>
    /// A null user fails with NullReferenceException on the first read. Values are copied only at
    /// construction, so later changes to scalar values on the source user do not show here, while
    /// the WorkModels list stays shared with it.
    /// </summary>
    public UserWithLicenseInfo(IUser user)
    {
      userId = user.UserId;
      logonName = user.LogonName;
      rights = user.Rights;
      DefaultIsPaidOvertimeCalculated = user.DefaultIsPaidOvertimeCalculated;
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
      md5PassHash = user.Md5PassHash;
      DefaultOvertimeCutMode = user.DefaultOvertimeCutMode;
      workModels = user.WorkModels;
      defaultWorkModel = user.DefaultWorkModel;
      watcherSettings = user.WatcherSettings;
      createdBy = user.CreatedBy;
      created = user.Created;
      lastUpdateBy = user.LastUpdateBy;
      lastUpdate = user.LastUpdate;
      // From here on, values go through the public auto-properties rather than fields, which has
      // the same effect because those properties only store the value.
      LastSyncTime = user.LastSyncTime;
      UserAccountType = user.UserAccountType;
      Email = user.Email;
      LeaveSettting = user.LeaveSettting;
      DefaultAdditionalLeaveAsDays = user.DefaultAdditionalLeaveAsDays;
      PersonnelNumber = user.PersonnelNumber;
      DefaultOvertimeStartsAt = user.DefaultOvertimeStartsAt;
      DefaultLeaveCarryForward = user.DefaultLeaveCarryForward;
      DefaultLeaveExpiration = user.DefaultLeaveExpiration;
    }

    /// <summary>
    /// After the base copy, builds Licenses from the sequence with AppKey as the key. ToDictionary
    /// throws ArgumentNullException if the sequence or a key is null, and ArgumentException if two
    /// licenses share an AppKey, so callers must pass at most one license per app.
    /// </summary>
    public UserWithLicenseInfo(IUser user, IEnumerable<IUserLicense> license) : this(user)
    {
      Licenses = license.ToDictionary(key => key.AppKey, value => value);
    }

    #region IUser Members

    public Guid UserId
    {
      get { return userId; }
      set { userId = value; }
    }

    public string LogonName
    {
      get { return logonName; }
      set 
      { 
        logonName = value;
      }
    }

    public UserRights Rights
    {
      get { return rights; }
      set { rights = value; }
    }

    public OvertimeCutMode DefaultOvertimeCutMode
    {
      get { return defaultOvertimeCutMode; }
      set { defaultOvertimeCutMode = value; }
    }

    public bool DefaultIsOvertimeCut
    {
      get { return defaultIsOvertimeCut; }
      set { defaultIsOvertimeCut = value; }
    }

    public bool DefaultIsPaidOvertimeCalculated { get; set; }

    public DateTime DefaultBeginOfWork
    {
      get { return defaultBeginOfWork; }
      set { defaultBeginOfWork = value; }
    }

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

    public double DefaultAnnualVacation
    {
      get { return defaultAnnualVacation; }
      set { defaultAnnualVacation = value; }
    }

    /// <summary>
    /// The IUser view narrows the stored double to int by truncating toward zero, so 24.5 days
    /// reads as 24 and -1.5 reads as -1. Assigning through it stores the whole number, so 30
    /// becomes 30.0, while the public double property keeps fractions.
    /// </summary>
    int IUser.DefaultAnnualVacation { get => (int)defaultAnnualVacation; set => defaultAnnualVacation = value; }

    public bool DefaultIsOvertimePaid { get; set; }

    public double DefaultMaximumOvertime
    {
      get { return defaultMaximumOvertime; }
      set { defaultMaximumOvertime = value; }
    }

    public LeaveSettting LeaveSettting { get; set; }

    public double DefaultRemainingLeaveAsDays
    {
      get { return defaultRemainingLeaveAsDays; }
      set { defaultRemainingLeaveAsDays = value; }
    }

    public double DefaultAdditionalLeaveAsDays { get; set; }

    public string Md5PassHash
    {
      get { return md5PassHash; }
      set { md5PassHash = value; }
    }

    public List<IWorkModel> WorkModels
    {
      get { return workModels; }
      set { workModels = value; }
    }

    public IWorkModel DefaultWorkModel
    {
      get { return defaultWorkModel; }
      set { defaultWorkModel = value; }
    }

    public INorneRexSettings WatcherSettings
    {
      get { return watcherSettings; }
      set { watcherSettings = value; }
    }

    public DateTime LastSyncTime { get; set; }
    public UserAccountType UserAccountType { get; set; }
    public string Email { get; set; }

    public string PersonnelNumber { get; set; }

    public double DefaultOvertimeStartsAt { get; set; }

    public LeaveCarryForward DefaultLeaveCarryForward { get; set; }

    public LeaveExpiration DefaultLeaveExpiration { get; set; }

    /// <summary>
    /// Explicitly implemented, so Id is only reachable through an IEntity reference. Reads always
    /// give Guid.Empty and any write throws NotSupportedException, so code that assigns ids to
    /// entities must not be handed this object.
    /// </summary>
    Guid IEntity.Id
    {
        get { return Guid.Empty; } //no id, because UserWithLicenseInfo is only a temp. helper
        set { throw new NotSupportedException();}
    }

    /// <summary>
    /// Always reports false and rejects writes with NotSupportedException, so any caller that sets
    /// IsNew on this object gets that exception.
    /// </summary>
    public bool IsNew
    {
      get { return false; }  //no new, because UserWithLicenseInfo is only a temp. helper
      set { throw new NotSupportedException(); }
    }

    /// <summary>
    /// The private setter means only the two-argument constructor assigns it, so it is null after
    /// the single-argument constructor. Keys use the default string comparer, which is
    /// case-sensitive.
    /// </summary>
    public Dictionary<string, IUserLicense> Licenses { get; private set; }

    public Guid CreatedBy
    {
      get { return createdBy; }
      set { createdBy = value; }
    }

    public DateTime Created
    {
      get { return created; }
      set { created = value; }
    }

    public Guid LastUpdateBy
    {
      get { return lastUpdateBy; }
      set { lastUpdateBy = value; }
    }

    public DateTime LastUpdate
    {
      get { return lastUpdate; }
      set { lastUpdate = value; }
    }

    #endregion

    /// <summary>
    /// Neither constructor sets the properties below. Strings and object references start null,
    /// nullable values null, numbers zero, booleans false, and enums at their zero value.
    /// </summary>
    public string TimeZone { get; set; }
    public String AddressAddition { get; set; }
    public string BankIdentifierCode { get; set; }
    public String BankingInstitut { get; set; }
    public String BirthName { get; set; }
    public DateTime? Birthday { get; set; }
    public String Birthplace { get; set; }
    public String City { get; set; }
    public string Country { get; set; }
    public DateTime? DateOfJoining { get; set; }
    public DateTime? DateOfLeaving { get; set; }
    public double? DefaultAdditionalLeave { get; set; }
    public double? DefaultAnnualLeave { get; set; }
    public double DefaultAnnualLeaveAsDays { get; set; }
    public bool DefaultExceptionForMinusWorkingTimeAccount { get; set; }
    public LeaveCalculation DefaultLeaveCalculation { get; set; }
    public double DefaultLeavePerDay { get; set; }
    public double DefaultLowerOvertimeLimit { get; set; }
    public double? DefaultPaidTime { get; set; }
    public LeaveCalculation DefaultPreviousLeaveCalculation { get; set; }
    public double DefaultPreviousLeavePerDay { get; set; }
    public double? DefaultRemainingLeave { get; set; }
    public WagePayment DefaultWagePayment { get; set; }
    public String FaxNumber { get; set; }
    public String FirstName { get; set; }
    public String FurtherUserInformation { get; set; }
    public Gender Gender { get; set; }
    public bool? HasAttendanceTimesApproval { get; set; }
    public bool HasOtherJobs { get; set; }
    public string HealthInsuranceId { get; set; }
    public string HealthInsuranceName { get; set; }
    public string HealthInsurancePolicyNumber { get; set; }
    public HealthInsuranceType HealthInsuranceType { get; set; }
    public double HourlyWage { get; set; }
    public String InsurancePolicyNumber { get; set; }
    public string InternationalBankAccountNumber { get; set; }
    public bool IsMainJob { get; set; }
    public String JobDescription { get; set; }
    public String LastName { get; set; }
    public String MobileNumber { get; set; }
    public String Nationality { get; set; }
    public string OAuth2Provider { get; set; }
    public string OAuth2UserId { get; set; }
    public string PasswordSalt { get; set; }
    public String PhoneNumber { get; set; }
    public String Postcode { get; set; }
    public String Prefix { get; set; }
    public String PrivatePostalAddress { get; set; }
    public string RegisteredInCountry { get; set; }
    public String RoomNumber { get; set; }
    public double Salary { get; set; }
    public string Sha256PassHash { get; set; }
    public String Street { get; set; }
    public String StreetNumber { get; set; }
    public String Suffix { get; set; }
    public TimeZoneInfo TimeZoneInfo { get; set; }
    public String Title { get; set; }
    public Guid WatcherSettingsId { get; set; }
    public WorkContract WorkContract { get; set; }
    public string UserCode { get; set; }
    public ICoreUser CreatedByUser { get; set; }
    public ICoreUser LastUpdateByUser { get; set; }
    public bool IsRelatedToEmployer { get; set; }
    public bool IsFreedFromPensionInsurance { get; set; }
    /// <summary>
    /// Returns UserName when it has text and otherwise falls back to LogonName, which may itself be
    /// null or empty; with UserName "" and LogonName "abc" the result is "abc".
    /// </summary>
    public string ToAuditString() => !string.IsNullOrEmpty(UserName) ? UserName : LogonName;
  }
}
