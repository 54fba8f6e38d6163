/*
 * Upgrades the application's database one version at a time: each DatabaseUpdate subclass accepts
 * exactly one source version in CanVersionUpdated and stamps its own target version in
 * BeginUpdate. Every step names a pre script built from its version number and the database type;
 * only UpdateTo270 also names a post script, and UpdateTo390 and UpdateTo410 list extra SQL Server
 * files. BeginUpdate writes the new version and then opens a logical transaction, which
 * CommitUpdate commits through the same database provider. Only two steps do work in
 * InternalUpdate: UpdateTo270 turns per-month TP_SUMMARY rows into TP_YEARLYSUMMARY rows, using
 * the three entity classes at the end, and UpdateTo320 creates internal code tables. Read
 * together, the versions form one chain from 2.3 up to 4.20.
 */
using System;
using System.ComponentModel;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Utils;
using TellaLin.Business.UpdateHelper;
using TellaLin.Common.DataAccess;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.Updates
{
    /// <summary>
    /// Moves a database at version 2.3 to 2.60 using only its pre script.
    /// </summary>
    public class UpdateTo260 : DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            // Interpolating the enum gives its member name, so a TpDatabaseType member named X
            // yields "update260.X.sql".
            return $"update260.{dbType}.sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            // Returning null gives this step no post script file name.
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // The test is exact double equality, so only a stored version that reads back as
            // exactly 2.3 is accepted.
            return version == (2.3);
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            // The version is written before the logical transaction on the next line is opened, so
            // that write is not made inside it.
            SetVersion(connection, "2.60");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }

    /// <summary>
    /// Moves 2.6 to 2.70 and is the only step here that migrates data in code and names a post
    /// script.
    /// </summary>
    public class UpdateTo270 : DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            return $"update270.{dbType}.sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            // This is the only step in the chain that returns a post script name instead of null.
            return $"update270.{dbType}.post.sql";
        }

        protected override bool CanVersionUpdated(double version)
        {
            // The "2.60" that UpdateTo260 writes equals 2.6 as a number, because the trailing zero
            // does not change the double.
            return version == (2.6);
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
            // currentStep is passed by value, so the caller's step counter is not advanced here;
            // the helper uses it only in its progress messages.
            UpdateYearlySummary(connection, currentStep);
        }

        /// <summary>
        /// Builds one yearly row per user and year from the latest month in TP_SUMMARY, filling the
        /// leave fields year by year so each year can draw on the one before it.
        /// </summary>
        private void UpdateYearlySummary(ITellaLinConnection connection, int step)
        {
            // The mapper and its transaction are both disposed when the using blocks end, after
            // the Commit below has run.
            using (ObjectMapper mapper = CreateMapper(connection))
            using (Transaction trans = new Transaction(mapper))
            {
                // The inner query finds the highest CUR_MONTH for each USER and CUR_YEAR, and the
                // join keeps the row for that month, so each user-year contributes its
                // latest-month row. ToLookup then groups these rows by user, and users with no
                // TP_SUMMARY rows get no yearly rows at all.
                ILookup<Guid, UpdateTo270Summary> oldValues = mapper.SelectNative(typeof (UpdateTo270Summary), @"SELECT CUR.* FROM TP_SUMMARY cur INNER JOIN 
                (SELECT i.[USER] as [USER], i.CUR_YEAR as CUR_YEAR, MAX(i.CUR_MONTH) as CUR_MONTH FROM TP_SUMMARY i GROUP BY i.[USER], i.CUR_YEAR) i
                ON cur.[USER] = i.[USER] AND cur.CUR_YEAR = i.CUR_YEAR AND cur.CUR_MONTH = i.CUR_MONTH").Cast<UpdateTo270Summary>().ToLookup(up => up.UserId);

                foreach (IGrouping<Guid, UpdateTo270Summary> summaries in oldValues)
                {
                    // Loads the user's TP_ANWENDER row by the group key for its leave setting,
                    // default day counts and logon name.
                    UpdateTo270User user = (UpdateTo270User) mapper.FlatLoad(typeof (UpdateTo270User), summaries.Key);
                    // Ascending years make index i-1 the previous stored year, not always the
                    // previous calendar year: if the stored years are Y and Y+2, Y+2 draws on Y.
                    UpdateTo270Summary[] oldSummaries = summaries.OrderBy(s => s.Year).ToArray();
                    // Builds one new row per old row, with carry-forward 1 and expiration 13, the
                    // same values as the DefaultValue attributes on UpdateTo270YearlySummary. The
                    // two arrays therefore always have equal length.
                    UpdateTo270YearlySummary[] newSummaries =
                        oldSummaries.Select(
                            s =>
                                new UpdateTo270YearlySummary
                                {
                                    UserId = s.UserId,
                                    Year = s.Year,
                                    LeaveCarryForward = 1,
                                    LeaveExpiration = 13,
                                }).ToArray();

                    // Publishes one progress message per user, made of the translated text, the
                    // user's logon name and the step passed in.
                    PublishInformation(this,
                        StringHelper.Translate("{{en:Update yearly vacations for }{de:Aktualisieren der jährlichen Urlaubstage für }}") + user.LogonName,
                        step);

                    for (int i = 0; i < oldSummaries.Length && i < newSummaries.Length; i++)
                    {
                        // The first year has no predecessor, so its leave comes from the user's
                        // settings, while every later year takes its additional leave from the
                        // previous year's remaining days. With LeaveSettting 0,
                        // DefaultAdditionalLeaveAsDays 3, AnnualVacation 25 then 26, and 5 days
                        // remaining in the first year, the rows get additional 3 and annual 25,
                        // then additional 5 and annual 26. A LeaveSettting other than 0 or 1
                        // leaves both first-year values at the double default of 0.
                        if (i == 0)
                        {
                            //Calculate initial AnnualLeaveAsDays and AdditionalLeaveAsDays
                            if (user.LeaveSettting == 0) //LeaveAsDaysInYear
                            {
                                // Setting 0 keeps the year's own annual vacation and adds the
                                // user's default additional days.
                                newSummaries[i].AdditionalLeaveAsDays = user.DefaultAdditionalLeaveAsDays;
                                newSummaries[i].AnnualLeaveAsDays = oldSummaries[i].AnnualVacation;
                            }
                            if (user.LeaveSettting == 1) //RemainingLeaveAsDaysInYear
                            {
                                // Setting 1 treats the user's default remaining days as the first
                                // year's annual leave, with no additional days.
                                newSummaries[i].AdditionalLeaveAsDays = 0;
                                newSummaries[i].AnnualLeaveAsDays = user.DefaultRemainingLeaveAsDays;
                            }
                        }
                        else
                        {
                            //Calculate AdditionalLeaveAsDays
                            newSummaries[i].AdditionalLeaveAsDays = oldSummaries[i - 1].RemainingLeaveAsDaysInYear;
                            // Annual leave for every later year is that year's own AnnualVacation,
                            // whatever the user's setting.
                            newSummaries[i].AnnualLeaveAsDays = oldSummaries[i].AnnualVacation;
                        }
                        // LeaveAsDaysInYearNewPeriod maps to the LEAVE_AS_DAYS column and always
                        // starts at zero here.
                        newSummaries[i].LeaveAsDaysInYearNewPeriod = 0;
                        // The old LEAVE_AS_DAYS_YEAR value moves to LEAVE_AS_DAYS_UNTILEXPIRES,
                        // not to the new LEAVE_AS_DAYS column.
                        newSummaries[i].LeaveAsDaysInYearUntilExpiration = oldSummaries[i].LeaveAsDaysInYear;
                        newSummaries[i].SickAsDaysInYear = oldSummaries[i].SickAsDaysInYear;
                        // Each row is saved through the transaction's mapper, so it belongs to the
                        // transaction committed after the loop.
                        trans.Mapper.FlatSave(newSummaries[i]);
                    }
                }

                // Commit runs once, after every user has been processed, so all rows written by
                // this method are committed together.
                trans.Commit();
            }
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            SetVersion(connection, "2.70");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }

    /// <summary>
    /// Read-only mapping of the TP_SUMMARY columns that the yearly migration needs; it is only
    /// selected, never saved.
    /// </summary>
    [Table("TP_SUMMARY")]
    public class UpdateTo270Summary : Entity
    {
        #region Properties

        [PropertyName("USER")]
        public Guid UserId { get; set; }

        [PropertyName("CUR_YEAR")]
        public int Year { get; set; }

        [PropertyName("ANNUAL_VACATION")]
        public double AnnualVacation { get; set; }

        /// <summary>
        /// Copied unchanged into the new row's LEAVE_AS_DAYS_UNTILEXPIRES value for the same year.
        /// </summary>
        [PropertyName("LEAVE_AS_DAYS_YEAR")]
        public double LeaveAsDaysInYear { get; set; }

        /// <summary>
        /// Becomes the next stored year's AdditionalLeaveAsDays; the last year's value is not used
        /// anywhere.
        /// </summary>
        [PropertyName("REMAIN_LEAVE_AS_DAYS_YEAR")]
        public double RemainingLeaveAsDaysInYear { get; set; }

        /// <summary>
        /// Copied unchanged into the SICK_AS_DAYS column of the yearly row.
        /// </summary>
        [PropertyName("SICK_AS_DAYS_YEAR")]
        public double SickAsDaysInYear { get; set; }

        #endregion

        /// <summary>
        /// Returns a new, empty instance of this same mapping type.
        /// </summary>
        public override IValueObject CreateNewObject()
        {
            return new UpdateTo270Summary();
        }
    }

    /// <summary>
    /// Maps only the TP_ANWENDER columns that the migration reads for one user, loaded by key
    /// through FlatLoad.
    /// </summary>
    [Table("TP_ANWENDER")]
    public class UpdateTo270User : AuditEntity
    {
        #region Properties

        [PropertyName("LOGON")]
        public string LogonName { get; set; }

        /// <summary>
        /// The migration checks only for 0 and 1; any other value skips both first-year branches.
        /// </summary>
        [PropertyName("LEAVE_SETTING")]
        public int LeaveSettting { get; set; }

        /// <summary>
        /// Used as the first year's additional days only when LeaveSettting is 0.
        /// </summary>
        [PropertyName("ADDITIONAL_LEAVE_AS_DAYS")]
        public double DefaultAdditionalLeaveAsDays { get; set; }

        /// <summary>
        /// Used as the first year's annual leave only when LeaveSettting is 1.
        /// </summary>
        [PropertyName("REMAIN_LEAVE_AS_DAYS")]
        public double DefaultRemainingLeaveAsDays { get; set; }

        #endregion

        public override IValueObject CreateNewObject()
        {
            return new UpdateTo270User();
        }
    }

    /// <summary>
    /// Mapping of the TP_YEARLYSUMMARY rows that the 2.70 migration creates, one per user and year.
    /// </summary>
    [Table("TP_YEARLYSUMMARY")]
    public class UpdateTo270YearlySummary : Entity
    {
        #region Fields

        /// <summary>
        /// The same key value is passed to Unique on both UserId and Year, so both properties are
        /// marked with one shared key.
        /// </summary>
        private const int UNIQUE_KEY = 10;

        #endregion

        #region Properties

        [PropertyName("USER")]
        [ForeignKey(typeof(User), "Id", DeleteCascade.DoNothing), Unique(UNIQUE_KEY)]
        public Guid UserId { get; set; }

        /// <summary>
        /// Filled from TP_SUMMARY's CUR_YEAR for the matching latest-month row.
        /// </summary>
        [PropertyName("CUR_YEAR")]
        [Required, DefaultValue(0), Unique(UNIQUE_KEY)]
        public int Year { get; set; }

        [PropertyName("LEAVE_CARRYFORWARD")]
        [Required, DefaultValue(1)]
        public int LeaveCarryForward { get; set; }

        [PropertyName("LEAVE_EXPIRATION")]
        [Required, DefaultValue(13)]
        public int LeaveExpiration { get; set; }

        /// <summary>
        /// Days brought in from the previous stored year, or the user's default for the first year.
        /// </summary>
        [PropertyName("ADDITIONAL_LEAVE_AS_DAYS")]
        [Required, DefaultValue(0d)]
        public double AdditionalLeaveAsDays { get; set; }

        [PropertyName("ANNUAL_LEAVE_AS_DAYS")]
        [Required, DefaultValue(0d)]
        public double AnnualLeaveAsDays { get; set; }

        /// <summary>
        /// Holds the old LEAVE_AS_DAYS_YEAR figure after the migration.
        /// </summary>
        [PropertyName("LEAVE_AS_DAYS_UNTILEXPIRES")]
        [Required, DefaultValue(0d)]
        public double LeaveAsDaysInYearUntilExpiration { get; set; }

        /// <summary>
        /// Backed by the LEAVE_AS_DAYS column, which the migration sets to zero for every row.
        /// </summary>
        [PropertyName("LEAVE_AS_DAYS")]
        [Required, DefaultValue(0d)]
        public double LeaveAsDaysInYearNewPeriod { get; set; }

        [PropertyName("SICK_AS_DAYS")]
        [Required, DefaultValue(0d)]
        public double SickAsDaysInYear { get; set; }

        #endregion

        public override IValueObject CreateNewObject()
        {
            return new UpdateTo270YearlySummary();
        }
    }

    /// <summary>
    /// Moves 2.7 to 2.80 through its pre script alone; InternalUpdate is empty.
    /// </summary>
    public class UpdateTo280 : DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            return $"update280.{dbType}.sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // This matches the "2.70" written by UpdateTo270, because 2.70 and 2.7 are the same
            // double.
            return version == (2.7);
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            SetVersion(connection, "2.80");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }

    /// <summary>
    /// Moves 2.8 to 2.90 through its pre script alone.
    /// </summary>
    public class UpdateTo290 : DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            return $"update290.{dbType}.sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // Accepts only 2.8, the version written as "2.80" by UpdateTo280.
            return version == (2.8);
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            SetVersion(connection, "2.90");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }

    /// <summary>
    /// Moves 2.9 to 2.91; the two-digit minor number is stored as "2.91".
    /// </summary>
    public class UpdateTo291 : DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            return $"update291.{dbType}.sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // 2.9 and 2.91 are distinct doubles, so this step cannot run twice on the version it
            // writes.
            return version == (2.9);
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            SetVersion(connection, "2.91");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }

    /// <summary>
    /// Moves 2.91 to 3.20 and fills internal code tables after the pre script.
    /// </summary>
    public class UpdateTo320 : DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            return $"update320.{dbType}.sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // Accepts 2.91 exactly, the value written by UpdateTo291.
            return version == (2.91);
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
            // The factory is built with the "Tp" prefix and this update's LogService, then fills
            // four code tables one after another on the same connection.
            InternalCodeFactory icf = new InternalCodeFactory("Tp", LogService);
            icf.CreateInternalCodes(connection, InternalCodeFactory.CodeTable.Countries);
            icf.CreateInternalCodes(connection, InternalCodeFactory.CodeTable.TpDays);
            icf.CreateInternalCodes(connection, InternalCodeFactory.CodeTable.TpSetting);
            icf.CreateInternalCodes(connection, InternalCodeFactory.CodeTable.TpTemplates);
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            SetVersion(connection, "3.20");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }

    /// <summary>
    /// Moves 3.2 to 3.30 through its pre script alone.
    /// </summary>
    public class UpdateTo330 : DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            return $"update330.{dbType}.sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // The "3.20" written by UpdateTo320 compares equal to 3.2 here.
            return version == (3.2);
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            SetVersion(connection, "3.30");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }

    /// <summary>
    /// Moves 3.3 to 3.40 through its pre script alone.
    /// </summary>
    public class UpdateTo340 : DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            return $"update340.{dbType}.sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            return version == (3.3);
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            SetVersion(connection, "3.40");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }

    /// <summary>
    /// Moves 3.4 to 3.41 through its pre script alone.
    /// </summary>
    public class UpdateTo341 : DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            return $"update341.{dbType}.sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // Accepts 3.4, which is what "3.40" from UpdateTo340 equals as a number.
            return version == (3.4);
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            SetVersion(connection, "3.41");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }

    /// <summary>
    /// Moves 3.41 to 3.50 through its pre script alone.
    /// </summary>
    public class UpdateTo350 : DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            return $"update350.{dbType}.sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            return version == (3.41);
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            SetVersion(connection, "3.50");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }

    /// <summary>
    /// Moves 3.5 to 3.51 through its pre script alone.
    /// </summary>
    public class UpdateTo351 : DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            return $"update351.{dbType}.sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            return version == (3.5);
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            SetVersion(connection, "3.51");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }

    /// <summary>
    /// Moves 3.51 to 3.60 through its pre script alone.
    /// </summary>
    public class UpdateTo360 : DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            return $"update360.{dbType}.sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            return version == (3.51);
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            SetVersion(connection, "3.60");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }

    /// <summary>
    /// Moves 3.6 to 3.70 through its pre script alone.
    /// </summary>
    public class UpdateTo370 : DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            return $"update370.{dbType}.sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            return version == (3.6);
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            SetVersion(connection, "3.70");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }

    /// <summary>
    /// Moves 3.7 to 3.80 through its pre script alone.
    /// </summary>
    public class UpdateTo380 : DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            return $"update380.{dbType}.sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            return version == (3.7);
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            SetVersion(connection, "3.80");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }

    /// <summary>
    /// Moves 3.8 to 3.81 through its pre script alone.
    /// </summary>
    public class UpdateTo381 : DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            return $"update381.{dbType}.sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            return version == (3.8);
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            SetVersion(connection, "3.81");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }

    /// <summary>
    /// Moves 3.81 to 3.90 and, besides its pre script, lists two extra SQL Server files.
    /// </summary>
    public class UpdateTo390 : DatabaseUpdate
    {
        /// <summary>
        /// The two trigger script file names this step returns from ExternalSqlServerFiles; most
        /// other steps here do not override it.
        /// </summary>
        protected override string[] ExternalSqlServerFiles { get; } =
        {
            "UpdateProjectTrigger390.sql",
            "UpdateProjectUserTrigger390.sql"
        };

        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            return $"update390.{dbType}.sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // Accepts 3.81, the version written by UpdateTo381.
            return version == (3.81);
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            SetVersion(connection, "3.90");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }

    /// <summary>
    /// Moves 3.9 to 4.10 and lists one extra SQL Server file besides its pre script.
    /// </summary>
    public class UpdateTo410 : DatabaseUpdate
    {
        /// <summary>
        /// The single retention script file name this step returns from ExternalSqlServerFiles.
        /// </summary>
        protected override string[] ExternalSqlServerFiles { get; } =
        {
            "Retention.sqlServer.sql"
        };

        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            return $"update410.{dbType}.sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // The "3.90" written by UpdateTo390 compares equal to 3.9 here.
            return version == (3.9);
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            SetVersion(connection, "4.10");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }

    /// <summary>
    /// Moves 4.1 to 4.20, the last version this chain reaches.
    /// </summary>
    public class UpdateTo420 : DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            return $"update420.{dbType}.sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // Written without parentheses, but it is the same exact comparison as in the other
            // steps; it matches the "4.10" written by UpdateTo410.
            return version == 4.1;
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            SetVersion(connection, "4.20");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }
}
