/*
 * Maps a user row of TP_ANWENDER: logon and password hash fields, rights, work contract, overtime
 * and leave defaults, and personal, banking and contact details. Several setters normalize or
 * couple values: logon names are lowercased and codes uppercased, clearing the overtime cut mode
 * also clears the paid-overtime flag, and the first work contract assigned is remembered so
 * EmployeeStateChanged can report a later change. Leave amounts live in private stored fields that
 * are read and written only through LeaveHelper. Each of those calls is keyed by a calculation
 * mode and a per-day factor, so the value read depends on those settings at read time. Explicit
 * IUser members adapt the interface by converting types or passing values through
 * ObjectHelper.Clone, and UserStub helpers supply the display name and time zone.
 */
using PrilaVia.Data;
using PrilaVia.Model.PublicHolidays;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Core;
using TellaLin.Dao.Settings;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using PrilaVia.Utils;

namespace TellaLin.Dao.Users
{
    /// <summary>
    /// Besides the table mapping, the class is marked Serializable, so every field belongs to its
    /// serialized state, including the private leave stores and orgWorkContract.
    /// </summary>
    [Table("TP_ANWENDER")]
    [WeakReferenced]
    [Serializable]
    public class User : AuditEntity, IUser
    {
        /// <summary>
        /// Gives every new user an empty work-model list, an empty UserName and Md5PassHash, and
        /// zero carry-over values. Sha256PassHash, PasswordSalt and WorkContract are left unset
        /// here, so orgWorkContract stays null until WorkContract is first assigned.
        /// </summary>
        public User()
        {
            WorkModels = new List<IWorkModel>();

            UserName = string.Empty;

            // The bitwise OR grants both rights together; no other flag is set for a new user.
            Rights = UserRights.Timerecording | UserRights.Presettings;

            Md5PassHash = string.Empty;
            PreviousSickdays = 0;
            PreviousOvertime = 0;
        }

        #region Properties

        /// <summary>
        /// Alias for the inherited Id: reading or writing it reads or writes Id directly.
        /// </summary>
        [Ignore]
        public Guid UserId
        {
            get { return Id; }
            set { Id = value; }
        }

        /// <summary>
        /// Starts empty, and the setter maps null to empty, so LogonName never returns null;
        /// ToAuditString falls back to it.
        /// </summary>
        private string logonName = string.Empty;

        [PropertyName("LOGON")]
        [Unique]
        public string LogonName
        {
            get { return logonName; }
            set
            {
                // ToLower follows the current culture; e.g. "Admin" becomes "admin" and null
                // becomes an empty string.
                logonName = value?.ToLower() ?? string.Empty;
            }
        }

        /// <summary>
        /// 32 characters fits an MD5 digest written as hex; the constructor sets this to empty,
        /// while the SHA-256 hash and the salt stay null.
        /// </summary>
        [PropertyName("MD5")]
        [PropertyLength(32)]
        [IgnoreForAudit]
        public string Md5PassHash { get; set; }

        /// <summary>
        /// 64 characters fits a SHA-256 digest written as hex.
        /// </summary>
        [PropertyName("SHA256")]
        [PropertyLength(64)]
        [IgnoreForAudit]
        public string Sha256PassHash { get; set; }

        [PropertyName("PWSALT")]
        [IgnoreForAudit]
        public string PasswordSalt { get; set; }

        [PropertyName("RIGHTS")]
        public UserRights Rights { get; set; }

        [PropertyName("LASTSYNC")]
        [IgnoreForAudit]
        public DateTime LastSyncTime { get; set; }

        [PropertyName("ACCOUNTTYPE")]
        [DefaultValue(UserAccountType.Default)]
        [Required]
        [IgnoreForAudit]
        public UserAccountType UserAccountType { get; set; }
        
        [PropertyName("EMAIL")]
        [PropertyLength(255)]
        public string Email { get; set; }

        #endregion

        #region Default-Werte für User

        /// <summary>
        /// Default OT-Modus für Benutzer
        /// </summary>
        [PropertyName("CUTMODE")]
        [DefaultValue(OvertimeCutMode.NotSet)]
        public OvertimeCutMode DefaultOvertimeCutMode
        {
            get { return defaultOvertimeCutMode; }
            set 
            { 
                defaultOvertimeCutMode = value;
                // Setting NotSet also resets the paid flag, so order matters. A paid flag assigned
                // before the mode becomes NotSet is lost, while one assigned afterwards stays; any
                // other mode leaves the flag as it is.
                if (value == OvertimeCutMode.NotSet)
                {
                    DefaultIsPaidOvertimeCalculated = false;
                }
            }
        }

        /// <summary>
        /// Also cleared whenever DefaultOvertimeCutMode is set to NotSet, and exposed to IUser as
        /// DefaultIsOvertimePaid.
        /// </summary>
        [PropertyName("CALC_PAID_OVERTIME")]
        [Required]
        [DefaultValue(false)]
        public bool DefaultIsPaidOvertimeCalculated { get; set; }

        /// <summary>
        /// Default Startzeit der Geltung des OT
        /// </summary>
        [PropertyName("BEGIN_WORK")]
        public DateTime DefaultBeginOfWork { get; set; }

        [PropertyName("WORKCONTRACT")]
        public WorkContract WorkContract
        {
            get { return workContract; }
            set
            {
                workContract = value;
                // Only the first assignment becomes the baseline. E.g. PartTimeEmployee first and
                // then SelfEmployed makes EmployeeStateChanged true, and setting PartTimeEmployee
                // again makes it false; nothing in this class resets the baseline.
                if (!orgWorkContract.HasValue)
                    orgWorkContract = workContract;
            }
        }

        /// <summary>
        /// Sollarbeitszeit für Überstundenkappung
        /// </summary>
        [PropertyName("PAID_TIME")]
        public double? DefaultPaidTime { get; set; }

        [PropertyName("WAGE_PAYMENT")]
        [DefaultValue(WagePayment.AccordingToFactor)]
        public WagePayment DefaultWagePayment { get; set; }

        [PropertyName("LOWER_OVERTIME")]
        public double DefaultLowerOvertimeLimit { get; set; }

        [Ignore]
        public bool SelfEmployed
        {
            // Reads the backing field, so it always agrees with WorkContract; the setter below
            // goes through WorkContract, so it can also fix the orgWorkContract baseline if no
            // contract was set before.
            get { return workContract == WorkContract.SelfEmployed; }
            // Clearing it makes a self-employed user a full-time employee; other contracts stay.
            set
            {
                if (value)
                    WorkContract = WorkContract.SelfEmployed;
                else if (SelfEmployed)
                    WorkContract = WorkContract.FullTimeEmployee;
            }
        }

        [Ignore]
        public bool EmployeeStateChanged
        {
            get
            {
                // False while no contract has ever been assigned; otherwise true whenever the
                // current contract differs from the first one assigned.
                return orgWorkContract.HasValue ? orgWorkContract.Value != WorkContract : false;
            }
        }

        [Ignore]
        public bool Employed
        {
            // Only full-time, part-time and demand-oriented contracts count; SelfEmployed and any
            // other value give false.
            get { return workContract == WorkContract.FullTimeEmployee || workContract == WorkContract.PartTimeEmployee || workContract == WorkContract.DemandOriented; }
        }

        /// <summary>
        /// Stundenübertrag aus letztem Jahr	 
        /// </summary>
        [PropertyName("PREV_OVERTIME")]
        public double PreviousOvertime { get; set; }

        /// <summary>
        /// Krank bezahlte Tage letztes Jahr
        /// </summary>
        [PropertyName("SICK_AS_DAYS")]
        public double PreviousSickdays { get; set; }

        /// <summary>
        /// Starts empty; SaveAsName and ToAuditString both read it, and ToAuditString falls back to
        /// LogonName when it is empty.
        /// </summary>
        [PropertyName("USERNAME")]
        public string UserName { get; set; }

        #endregion

        #region Relations

        /// <summary>
        /// Created empty by the constructor, so a new user has a non-null list unless it is
        /// replaced with null.
        /// </summary>
        [PropertyName("WORKMODELLIST")]
        [BindPropertyTo(typeof(WorkModel))]
        [IgnoreForAudit]
        public List<IWorkModel> WorkModels { get; set; }

        [PropertyName("DEFAULT_WORKMODEL")]
        [IgnoreForAudit]
        public WorkModel DefaultWorkModel { get; set; }

        INorneRexSettings IUser.WatcherSettings
        {
            get { return WatcherSettings; }
            // The getter hands out the stored object. The setter stores whatever
            // ObjectHelper.Clone returns for the NorneRexSettings type, and because it goes
            // through WatcherSettings, WatcherSettingsId follows that result.
            set { WatcherSettings = PrilaVia.Utils.ObjectHelper.Clone<NorneRexSettings, INorneRexSettings>(value); }
        }

        IWorkModel IUser.DefaultWorkModel
        {
            get { return DefaultWorkModel; }
            // Same pattern as the watcher settings: the value passes through ObjectHelper.Clone as
            // a WorkModel before it is stored.
            set { DefaultWorkModel = PrilaVia.Utils.ObjectHelper.Clone<WorkModel, IWorkModel>(value); }
        }

        bool IUser.DefaultIsOvertimeCut
        {
            // True for every mode except NotSet. Assigning true changes nothing; assigning false
            // sets NotSet, which also clears DefaultIsPaidOvertimeCalculated.
            get { return DefaultOvertimeCutMode != OvertimeCutMode.NotSet; }
            set { if (!value) DefaultOvertimeCutMode = OvertimeCutMode.NotSet; }
        }

        bool IUser.DefaultIsOvertimePaid
        {
            get { return DefaultIsPaidOvertimeCalculated; }
            set { DefaultIsPaidOvertimeCalculated = value; }
        }

        int IUser.DefaultAnnualVacation
        {
            // The int view truncates the day count toward zero, e.g. 25.5 days reads as 25; the
            // setter widens the int back to double and goes through the LeaveHelper-backed
            // DefaultAnnualLeaveAsDays.
            get { return (int)DefaultAnnualLeaveAsDays; }
            set { DefaultAnnualLeaveAsDays = value; }
        }
        
        [PropertyName("WATCHER_SETTINGS")]
        [IgnoreForAudit]
        public NorneRexSettings WatcherSettings
        {
            get { return watcherSettings; }
            set
            {
                watcherSettings = value;
                // Keeps WatcherSettingsId in step with the object; null gives Guid.Empty.
                WatcherSettingsId = value != null ? value.Id : Guid.Empty;
            }
        }

        /// <summary>
        /// Setting the id directly leaves the watcherSettings object untouched, so the two can
        /// differ until WatcherSettings is assigned again.
        /// </summary>
        [PropertyName("WATCHER_SETTINGS")]
        [IgnoreForAudit]
        public Guid WatcherSettingsId { get; set; }

        #endregion

        #region Ignore

        [Ignore]
        public string SaveAsName
        {
            get
            {
                // UserName and LogonName both feed UserStub.GetSaveAsName, the same helper
                // UserLogonView uses.
                return UserStub.GetSaveAsName(this.UserName, this.LogonName);
            }
        }

        #endregion

        #region PropertyName begins with "DefaultOverride"

        /// <summary>
        /// Default Stunden-Wert für Fahrtzeiten (vergütet)
        /// Stundenwert pro 60 Minuten
        /// </summary>
        [PropertyName("PERCENT_DRIVINGTIME")]
        [DefaultValue(0d)]
        [Required]
        public double DefaultChargingJourneyTime { get; set; }

        /// <summary>
        /// Refers by Guid to a District's Id, per the ForeignKey attribute; it stays Guid.Empty
        /// when never set.
        /// </summary>
        [PropertyName("DISTRICT")]
        [ForeignKey(typeof(District), "Id")]
        public Guid DefaultDistrictId { get; set; }

        /// <summary>
        /// Refers by Guid to a Country's Id in the same way; this is separate from the two-letter
        /// Country string below.
        /// </summary>
        [PropertyName("COUNTRY")]
        [ForeignKey(typeof(Country), "Id")]
        public Guid DefaultCountryId { get; set; }

        [PropertyName("ANNUAL_VACATION")]
        [DefaultValue(0d)]
        [Required]
        public double DefaultAnnualLeaveAsDays
        {
            // Computed on each read from DefaultLeaveCalculation, both stored leave fields and
            // DefaultLeavePerDay, so changing the mode or the per-day value can change the result
            // without touching the stored fields.
            get { return LeaveHelper.GetLeaveAsDays(DefaultLeaveCalculation, storedDefaultAnnualLeaveAsDays, storedDefaultAnnualLeave, DefaultLeavePerDay); }
            // The out argument means LeaveHelper always overwrites storedDefaultAnnualLeaveAsDays,
            // and the ref argument lets it update the stored amount too; the mode and per-day
            // value in effect at call time are the ones used.
            set { LeaveHelper.SetLeaveAsDays(DefaultLeaveCalculation, out storedDefaultAnnualLeaveAsDays, ref storedDefaultAnnualLeave, DefaultLeavePerDay, value); }
        }

        [PropertyName("ANNUAL_LEAVE")]
        public double? DefaultAnnualLeave
        {
            // The amount depends only on the calculation mode and its own stored field; the setter
            // fills that field through an out argument, so each call replaces it.
            get { return LeaveHelper.GetLeave(DefaultLeaveCalculation, storedDefaultAnnualLeave); }
            set { LeaveHelper.SetLeave(DefaultLeaveCalculation, out storedDefaultAnnualLeave, value); }
        }

        [PropertyName("LEAVE_CALCULATION")]
        [DefaultValue(LeaveCalculation.Hours)]
        [Required]
        public LeaveCalculation DefaultLeaveCalculation { get; set; }

        /// <summary>
        /// Conversion factor for the annual leave pair, and also the multiplier in the fallbacks of
        /// DefaultAdditionalLeave and DefaultRemainingLeave.
        /// </summary>
        [PropertyName("LEAVE_PER_DAY")]
        [DefaultValue(8)]
        [Required]
        public double DefaultLeavePerDay { get; set; }

        [PropertyName("MAX_OVERTIME")]
        [DefaultValue(0d)]
        [Required]
        public double DefaultMaximumOvertime { get; set; }

        /// <summary>
        /// Leistungsbezogene Beschäftigungen.
        /// </summary>
        [PropertyName("LEAVE_SETTING")]
        [DefaultValue(LeaveSettting.Default)]
        [Required]
        public LeaveSettting LeaveSettting { get; set; }

        /// <summary>
        /// Governs the additional and remaining leave pairs in place of DefaultLeaveCalculation.
        /// </summary>
        [PropertyName("PREV_LEAVE_CALCULATION")]
        [DefaultValue(LeaveCalculation.Hours)]
        [Required]
        public LeaveCalculation DefaultPreviousLeaveCalculation { get; set; }

        /// <summary>
        /// Per-day factor passed to LeaveHelper for the additional and remaining leave pairs.
        /// </summary>
        [PropertyName("PREV_LEAVE_PER_DAY")]
        [DefaultValue(8)]
        [Required]
        public double DefaultPreviousLeavePerDay { get; set; }

        [PropertyName("ADDITIONAL_LEAVE_AS_DAYS")]
        [DefaultValue(0d)]
        [Required]
        public double DefaultAdditionalLeaveAsDays
        {
            // Same pattern as DefaultAnnualLeaveAsDays, but driven by the previous-year mode and
            // per-day value.
            get { return LeaveHelper.GetLeaveAsDays(DefaultPreviousLeaveCalculation, storedDefaultAdditionalLeaveAsDays, storedDefaultAdditionalLeave, DefaultPreviousLeavePerDay); }
            set { LeaveHelper.SetLeaveAsDays(DefaultPreviousLeaveCalculation, out storedDefaultAdditionalLeaveAsDays, ref storedDefaultAdditionalLeave, DefaultPreviousLeavePerDay, value); }
        }

        [PropertyName("ADDITIONAL_LEAVE")]
        [DefaultValue(0d)]
        public double? DefaultAdditionalLeave
        {
            get
            {
                var add_leave = LeaveHelper.GetLeave(DefaultPreviousLeaveCalculation, storedDefaultAdditionalLeave);
                // When LeaveHelper returns null, the amount is derived as the day count times
                // DefaultLeavePerDay, e.g. 2 days at 8 gives 16.
                return add_leave ?? (this.DefaultAdditionalLeaveAsDays * DefaultLeavePerDay);
            }
            // Writes only the stored amount; the day count is read from its own field together
            // with this amount.
            set { LeaveHelper.SetLeave(DefaultPreviousLeaveCalculation, out storedDefaultAdditionalLeave, value); }
        }

        /// <summary>
        /// Backing stores for the additional leave pair; only the LeaveHelper calls in its
        /// accessors write them.
        /// </summary>
        private double storedDefaultAdditionalLeaveAsDays;
        private double? storedDefaultAdditionalLeave;

        [PropertyName("REMAIN_LEAVE_AS_DAYS")]
        [DefaultValue(0d)]
        [Required]
        public double DefaultRemainingLeaveAsDays
        {
            get { return LeaveHelper.GetLeaveAsDays(DefaultPreviousLeaveCalculation, storedDefaultRemainingLeaveAsDays, storedDefaultRemainingLeave, DefaultPreviousLeavePerDay); }
            set { LeaveHelper.SetLeaveAsDays(DefaultPreviousLeaveCalculation, out storedDefaultRemainingLeaveAsDays, ref storedDefaultRemainingLeave, DefaultPreviousLeavePerDay, value); }
        }

        [PropertyName("REMAIN_LEAVE")]
        [DefaultValue(0d)]
        public double? DefaultRemainingLeave
        {
            get 
            { 
                var remain_leave = LeaveHelper.GetLeave(DefaultPreviousLeaveCalculation, storedDefaultRemainingLeave);
                // Same fallback as the additional leave, e.g. 1.5 remaining days at a
                // DefaultLeavePerDay of 8 gives 12.
                return remain_leave ?? (this.DefaultRemainingLeaveAsDays * DefaultLeavePerDay);
            }
            set { LeaveHelper.SetLeave(DefaultPreviousLeaveCalculation, out storedDefaultRemainingLeave, value); }
        }

        #region private-Felder

        private TellaLin.Enums.Users.WorkContract workContract;
        private TellaLin.Enums.Users.OvertimeCutMode defaultOvertimeCutMode;
        /// <summary>
        /// Null until the first WorkContract assignment and fixed after that; EmployeeStateChanged
        /// compares against it.
        /// </summary>
        private WorkContract? orgWorkContract;
        /// <summary>
        /// Stored halves of the annual and remaining leave pairs, touched only through LeaveHelper
        /// in the accessors above.
        /// </summary>
        private double storedDefaultAnnualLeaveAsDays;
        private double? storedDefaultAnnualLeave;
        private double storedDefaultRemainingLeaveAsDays;
        private double? storedDefaultRemainingLeave;
        /// <summary>
        /// Holds the code exactly as upper-cased by the setter, including blank values, which the
        /// UserCode getter reports as null.
        /// </summary>
        private string userCode;
        /// <summary>
        /// Backing field for WatcherSettings; only that setter keeps WatcherSettingsId in step with
        /// it.
        /// </summary>
        private NorneRexSettings watcherSettings;

        #endregion private-Felder

        #endregion

        #region Additional no DB Properties

        [PropertyName("PERSONNEL_NUMBER")]
        [PropertyLength(255)]
        public string PersonnelNumber { get; set; }

        /// <summary>
        /// [Stunde - z.B.192 | 9:00] Überstunden ab dieser Grenze
        /// </summary>
        [PropertyName("OVERTIME_STARTS")]
        [DefaultValue(0d)]
        [Required]
        public double DefaultOvertimeStartsAt { get; set; }
        /// <summary>
        /// [true|false] Erst ab dem erreichten Wert als positiver Zeitkonto starten (wie DefaultOvertimeStartsAt aber für negative Zeitkonten)   
        /// </summary>
        [PropertyName("OVERTIME_STARTS_EXCEPTION")]
        public bool DefaultExceptionForMinusWorkingTimeAccount { get; set; }

        /// <summary>
        /// Angabe wie übertragbare Resturlaub behandelt wird.
        /// </summary>
        [PropertyName("LEAVE_CARRYFORWARD")]
        [DefaultValue(LeaveCarryForward.TransferRemainingLeave)]
        [Required]
        public LeaveCarryForward DefaultLeaveCarryForward { get; set; }

        /// <summary>
        /// Angabe wann ein Stundenübertrag nach Jahresabschluss verfällt.
        /// </summary>
        [PropertyName("LEAVE_EXPIRATION")]
        [DefaultValue(LeaveExpiration.DecemberOfNextYear)]
        [Required]
        public LeaveExpiration DefaultLeaveExpiration { get; set; }

        [PropertyName("TIMEZONE")]
        public string TimeZone { get; set; }

        [Ignore]
        public TimeZoneInfo TimeZoneInfo
        {
            // Resolved again on every read, not cached, by passing the whole user to
            // UserStub.GetTimeZoneInfo.
            get { return UserStub.GetTimeZoneInfo(this); }
        }

        /// <summary>
        /// Geburtsname
        /// </summary>
        [PropertyName("BIRTHNAME")]
        public String BirthName { get; set; }

        [PropertyName("PRIVATE_ADDRESS")]
        [PropertyLength(2000)]
        public String PrivatePostalAddress { get; set; }

        /// <summary>
        /// Geburtsdatum
        /// </summary>
        [PropertyName("BIRTHDAY")]
        public DateTime? Birthday { get; set; }

        /// <summary>
        /// Geburtsort
        /// </summary>
        [PropertyName("BIRTHPLACE")]
        public String Birthplace { get; set; }

        /// <summary>
        /// Staatsangehörigkeit
        /// </summary>
        [PropertyName("NATIONALITY")]
        public String Nationality { get; set; }

        /// <summary>
        /// Datum des Eintritts ins Unternehmen
        /// </summary>
        [PropertyName("DATE_JOINING")]
        public DateTime? DateOfJoining { get; set; }

        /// <summary>
        /// Datum des Ausscheidens
        /// </summary>
        [PropertyName("DATE_LEAVING")]
        public DateTime? DateOfLeaving { get; set; }

        /// <summary>
        /// Versicherungsnummer
        /// </summary>
        [PropertyName("INSURANCE_NO")]
        public String InsurancePolicyNumber { get; set; }

        /// <summary>
        /// Hauptbeschäftigung
        /// </summary>
        [PropertyName("MAIN_JOB")]
        [DefaultValue(true)]
        public bool IsMainJob { get; set; }

        /// <summary>
        /// Weitere Beschäftigungen vorhanden
        /// </summary>
        [PropertyName("OTHER_JOBS")]
        [DefaultValue(false)]
        public bool HasOtherJobs { get; set; }

        /// <summary>Not stored: no column holds it.</summary>
        [Ignore]
        public bool IsRelatedToEmployer { get; set; }

        /// <summary>Not stored: no column holds it.</summary>
        [Ignore]
        public bool IsFreedFromPensionInsurance { get; set; }

        /// <summary>
        /// Bezeichnung des Tätigkeitsfeldes
        /// </summary>
        [PropertyName("JOB_DESCRIPTION")]
        public String JobDescription { get; set; }

        #region Banking

        /// <summary>
        /// Bankinstitut
        /// </summary>
        [PropertyName("BANKING_INSTITUT")]
        public String BankingInstitut { get; set; }

        [PropertyName("IBAN")]
        [PropertyLength(52)]
        public string InternationalBankAccountNumber { get; set; }

        [PropertyName("SWIFT")]
        [PropertyLength(24)]
        public string BankIdentifierCode { get; set; }

        /// <summary>
        /// Stundenlohn (für Gehaltsliste)
        /// </summary>
        [PropertyName("HOURLY_WAGE")]
        public double HourlyWage { get; set; }
        /// <summary>
        /// Gehalt (für Gehaltsliste)
        /// </summary>
        [PropertyName("SALARY")]
        public double Salary { get; set; }
        #endregion

        /// <summary>
        /// Zusätzliche Informationen (Freitexfeld)
        /// </summary>
        [PropertyName("FURTHER_USER_INFO")]
        [PropertyLength(4000)]
        public String FurtherUserInformation { get; set; }

        /// <summary>
        /// Interne Ausweisnummer
        /// </summary>
        [PropertyName("INT_CODE")]
        [PropertyLength(32)]
        public string UserCode
        {
            get 
            { 
                // Blank and whitespace-only codes read as null, e.g. "  " is stored but returned
                // as null.
                return String.IsNullOrWhiteSpace(userCode) ? null : this.userCode; 
            }
            set 
            { 
                // Upper-cased with the invariant culture, e.g. "ab12" becomes "AB12"; null stays
                // null.
                this.userCode = value == null ? null : value.ToUpperInvariant();
            }
        }

        #endregion //Additional no DB Properties

        #region ICoreUser-Properties

        /// <summary>
        /// Anrede des Benutzers.
        /// </summary>
        [PropertyName("GENDER")]
        [DefaultValue(Gender.NotSet)]
        public Gender Gender { get; set; }



        /// <summary>
        /// Vorname des Benutzers.
        /// </summary>
        [PropertyName("FIRSTNAME")]
        public String FirstName { get; set; }

        /// <summary>
        /// Namenszusatz vor dem Nachnamen.
        /// </summary>
        [PropertyName("PREFIX")]
        public String Prefix { get; set; }

        /// <summary>
        /// Nachname des Benutzers.
        /// </summary>
        [PropertyName("LASTNAME")]
        public String LastName { get; set; }

        /// <summary>
        /// Namenszusatz nach dem Nachnamen.
        /// </summary>
        [PropertyName("SUFFIX")]
        public String Suffix { get; set; }

        /// <summary>
        /// Akademischer Grad / Berufsbezeichnung.
        /// </summary>
        [PropertyName("TITLE")]
        public String Title { get; set; }

        /// <summary>
        /// Telefonnummer des Benutzers.
        /// </summary>
        [PropertyName("PHONE")]
        public String PhoneNumber { get; set; }

        /// <summary>
        /// Faxnummer des Benutzers.
        /// </summary>
        [PropertyName("FAX")]
        public String FaxNumber { get; set; }

        /// <summary>
        /// Mobilnummer des Benutzers.
        /// </summary>
        [PropertyName("MOBILE")]
        public String MobileNumber { get; set; }

        /// <summary>
        /// Postleitzahl
        /// </summary>
        [PropertyName("POSTCODE")]
        public String Postcode { get; set; }

        /// <summary>
        /// Ort
        /// </summary>
        [PropertyName("CITY")]
        public String City { get; set; }

        /// <summary>
        /// Staat nach ISO 3166-1
        /// </summary>
        [PropertyName("COUNTRY_ISO")]
        [PropertyLength(2)]
        public string Country { get; set; }

        /// <summary>
        /// Straße
        /// </summary>
        [PropertyName("STREET")]
        public String Street { get; set; }

        /// <summary>
        /// Hausnummer (Präfix)
        /// </summary>
        [PropertyName("STREET_NO")]
        public String StreetNumber { get; set; }

        /// <summary>
        /// Hausnummer (Suffix)
        /// </summary>
        [PropertyName("ADDRESS_ADD")]
        public String AddressAddition { get; set; }

        /// <summary>
        /// Zimmernummer.
        /// </summary>
        [PropertyName("ROOM_NO")]
        public String RoomNumber { get; set; }

        /// <summary>
        /// Sitz des Arbeitgebers.
        /// </summary>
        [PropertyName("REGISTERED_ISO")]
        [PropertyLength(2)]
        public string RegisteredInCountry { get; set; }

        /// <summary>
        /// Art der Krankenversicherung.
        /// </summary>
        [PropertyName("HEALTH_INSURANCE")]
        [DefaultValue(HealthInsuranceType.NotSet)]
        public HealthInsuranceType HealthInsuranceType { get; set; }

        /// <summary>
        /// Knr Krankenkasse 
        /// </summary>
        [PropertyName("HEALTH_INSURANCE_ID")]
        public string HealthInsuranceId { get; set; }

        /// <summary>
        /// Name der Krankenkasse (Auswahl)
        /// </summary>
        [PropertyName("HEALTH_INSURANCE_NAME")]
        public string HealthInsuranceName { get; set; }

        /// <summary>
        /// Krankenversicherungsnummer
        /// </summary>
        [PropertyName("HEALTH_INSURANCE_NO")]
        public string HealthInsurancePolicyNumber { get; set; }

        [PropertyName("OAUTH2_ID")]
        [IgnoreForAudit]
        public string OAuth2UserId { get; set; }

        [PropertyName("OAUTH2_PROV")]
        [IgnoreForAudit]
        public string OAuth2Provider { get; set; }

        /// <summary>
        /// Nullable so that null, the default, stays distinct from an explicit false.
        /// </summary>
        [PropertyName("ATTENDANCE_TIMES_APPROVAL")]
        [DefaultValue(null)]
        public bool? HasAttendanceTimesApproval { get; set; }

        #endregion ICoreUser-Properties

        #region IValueObject-Members

        /// <summary>
        /// Builds a fresh instance through the constructor, so it starts with the constructor's
        /// defaults rather than this object's values.
        /// </summary>
        public override IValueObject CreateNewObject()
        {
            return new User();
        }
        #endregion IValueObject-Members

        #region IAuditEntity-Members

        public String ToAuditString()
        {
            // Falls back to LogonName when UserName is null or empty; since LogonName never
            // returns null, the result is at worst an empty string.
            return !String.IsNullOrEmpty(this.UserName) ? this.UserName : this.LogonName;
        }
        #endregion IAuditEntity-Members
    }
}
