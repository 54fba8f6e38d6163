using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Configuration;

namespace TellaLin.Core.Services.ConfigurationService.Dto
{
    /// <summary>
    /// KnownType is needed so a contract typed as SalaryExportDto can carry either subclass.
    /// Without it DataContractSerializer rejects the derived instance.
    /// </summary>
    [DataContract]
    [KnownType(typeof(GlobalSalaryExportDto))]
    [KnownType(typeof(UserSalaryExportDto))]

    public class SalaryExportDto
    {
        /// <summary>
        /// Gets or sets the salary export type identifier for a fixed salary.
        /// Is a <see cref="SalaryExportTarget.Aad" />, this value is the wag type as Sting here, because there could be wagetypes that are not numeric 
        /// </summary>
        [DataMember]
        public string FixedSalaryTypeNo { get; set; }               //MBFIX

        /// <summary>
        /// Gets or sets the salary export type identifier for a temporary hourly wage.
        /// </summary>
        [DataMember]
        public string TemporaryHourlyWageTypeNo { get; set; }       //MBTAKW

        /// <summary>
        /// Gets or sets the salary export type identifier for a hourly wage.
        /// </summary>
        [DataMember]
        public string HourlyWageTypeNo { get; set; }                //MBSTD

        /// <summary>
        /// Gets or sets the salary export type identifier for sickness.
        /// </summary>
        [DataMember]
        public string SicknessTypeNo { get; set; }                  //MBMR

        /// <summary>
        /// Gets or sets the salary export type identifier for leave.
        /// </summary>
        [DataMember]
        public string LeaveTypeNo { get; set; }                     //MBUR

        /// <summary>
        /// Gets or sets the salary export type identifier for special leave.
        /// </summary>
        [DataMember]
        public string SpecialLeaveTypeNo { get; set; }              //MBSN

        /// <summary>
        ///     Gets or sets the salary export type identifier for paid overtime,
        /// an overtime hour that was payed out.
        /// </summary>
        [DataMember]
        public string PaidOvertimeTypeNo { get; set; }              //MBUEZ


        /// <summary>
        /// The AAD wage-type number for paid official bank holiday export.
        /// due to MFD_008 3.3.14 this should works together with DaysForAbsenceScheduleNoOfficialBankHoliday/MinimumHourNumberRatioOfficialBankHoliday as "exONLY_FULL_FTDAYS"
        /// </summary>
        [DataMember(Order = 430)]
        public string PaidOfficialBankHolidayTypeNo { get; set; }           // "FTEZ";

        /// <summary>
        /// Gets or sets the salary export type identifier for the paid bank holidays.
        /// </summary>
        [DataMember]
        public string OfficialBankHolidayTypeNo { get; set; }       //MBFT

        /// <summary>
        /// Gets or sets the salary export type identifier for the saturday until lunch.
        /// </summary>
        [DataMember]
        public string SaturdayWorkAmTypeNo { get; set; }            //MBSAVM

        /// <summary>
        /// Gets or sets the salary export type identifier for the sunday.
        /// </summary>
        [DataMember]
        public string SundayWorkTypeNo { get; set; }                //MBSOS

        /// <summary>
        /// Gets or sets the salary export type identifier for night shift.
        /// </summary>
        [DataMember]
        public string NightShiftTypeNo { get; set; }                //MBNS.. before Saterday split

        /// <summary>
        /// Gets or sets the salary export type identifier for the mandatory core time during the night shift.
        /// </summary>
        [DataMember]
        public string NightShiftCoreTypeNo { get; set; }            //MBNSK

        /// <summary>
        /// Gets or sets the salary export type identifier for the  overtime.
        /// </summary>
        [DataMember]
        public string OvertimeTypeNo { get; set; }                  //MBUE

        /// <summary>
        /// Gets or sets the salary export type identifier for the saturday after lunch.
        /// </summary>
        [DataMember(Order = 340)]
        public string SaturdayWorkPmTypeNo { get; set; }            //MBSAVN

        /// <summary>
        /// Gets or sets the salary export type identifier for the on call service.
        /// </summary>
        [DataMember(Order = 350)]
        public string OnCallServiceTypeNo { get; set; }             //MBBD

        /// <summary>
        /// Gets or sets the salary export type identifier for the short time work.
        /// </summary>
        [DataMember(Order = 390)]
        public string ShortTimeWorkTypeNo { get; set; }             //MBKA

        /// <summary>
        /// Gets or sets the salary export type identifier for not paid sickness.
        /// </summary>
        [DataMember(Order = 480)]
        public string SicknessNotPaidTypeNo { get; set; }           //MBMRune
    }

    /// <summary>
    /// Per-user override of the salary export codes. Like the base it is opted into the
    /// data contract.
    /// </summary>
    [DataContract]
    public class UserSalaryExportDto : SalaryExportDto
    {
        /// <summary>
        /// Identifies the user whose export codes and times these are.
        /// </summary>
        [DataMember]
        public Guid UserId { get; set; }

        /// <summary>
        /// Start of night shift time frame
        /// </summary>
        [DataMember]
        public TimeSpan? NightShiftStartTime { get; set; }

        /// <summary>
        /// End time of the night shift for time before midnight.
        /// If one value equal to zero then it's invalid.
        /// </summary>
        [DataMember]
        public TimeSpan? NightShiftEndTime1 { get; set; }

        /// <summary>
        /// End time of the night shift for time after midnight.
        /// If one value equal to zero then it's invalid.
        /// </summary>
        [DataMember]
        public TimeSpan? NightShiftEndTime2 { get; set; }

        /// <summary>
        /// Start of the saturday split time.
        /// If it has DateTime.MinValue or the same value as Night Shift start time then it's inactive.
        /// </summary>
        [DataMember]
        public TimeSpan? SaturdaySplitTime { get; set; }
        [DataMember]
        public string EveningShiftTypeNo { get; set; }

        [DataMember]
        public string MorningShiftTypeNo { get; set; }

        [DataMember]
        public TimeSpan? EveningShiftStartTime { get; set; }

        [DataMember]
        public TimeSpan? EveningShiftEndTime { get; set; }

        [DataMember]
        public TimeSpan? MorningShiftStartTime { get; set; }

        [DataMember]
        public TimeSpan? MorningShiftEndTime { get; set; }
    }
}
