namespace TellaLin.Dao.Settings
{
  /// <summary>
  /// Interface for the type numbers of the salary export
  /// </summary>
  public interface ISalaryExportSettings
  {
    /// <summary>
    /// The typefor the record containing the fixed wage number
    /// </summary>
    string FixedSalaryTypeNo { get; set; }

    /// <summary>
    /// The typefor the record containing the temporary hourly wage number
    /// </summary>
    string TemporaryHourlyWageTypeNo { get; set; }

    /// <summary>
    /// The typefor the record containing the hourly wage number
    /// </summary>
    string HourlyWageTypeNo { get; set; }

    /// <summary>
    /// The typefor the sickness number
    /// </summary>
    string SicknessTypeNo { get; set; }

    /// <summary>
    /// The typefor the leave number
    /// </summary>
    string LeaveTypeNo { get; set; }

    /// <summary>
    /// The typefor the not paid sickness number
    /// </summary>
    string SicknessNotPaidTypeNo { get; set; }

    /// <summary>
    /// The typefor the special leave number
    /// </summary>
    string SpecialLeaveTypeNo { get; set; }

    /// <summary>
    /// The typefor the overtime number
    /// </summary>
    string PaidOvertimeTypeNo { get; set; }

    /// <summary>
    /// The typefor the paid official bank holiday number
    /// </summary>
    string PaidOfficialBankHolidayTypeNo { get; set; }

    /// <summary>
    /// The typefor the not paid official bank holiday number
    /// </summary>
    string OfficialBankHolidayTypeNo { get; set; }

    /// <summary>
    /// The typefor the SaturdayWork number am
    /// </summary>
    string SaturdayWorkAmTypeNo { get; set; }

    /// <summary>
    /// The typefor the SaturdayWork number pm
    /// </summary>
    string SaturdayWorkPmTypeNo { get; set; }

    /// <summary>
    /// The typefor the SundayWork number
    /// </summary>
    string SundayWorkTypeNo { get; set; }

    /// <summary>
    /// The typefor the NightShift number
    /// </summary>
    string NightShiftTypeNo { get; set; }

    /// <summary>
    /// The typefor the NightShkiftCore number
    /// </summary>
    string NightShiftCoreTypeNo { get; set; }

    /// <summary>
    /// The typefor the Overtime number
    /// </summary>
    string OvertimeTypeNo { get; set; }

    /// <summary>
    /// The typefor the OnCallService number
    /// </summary>
    string OnCallServiceTypeNo { get; set; }

    /// <summary>
    /// The typefor the ShortTimeWork number
    /// </summary>
    string ShortTimeWorkTypeNo { get; set; }
  }
}
