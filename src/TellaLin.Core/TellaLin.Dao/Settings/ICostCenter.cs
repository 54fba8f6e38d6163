namespace TellaLin.Dao.Settings
{
  /// <summary>
  /// Interface for CostCenter
  /// </summary>
  public interface ICostCenter
  {
    /// <summary>
    /// Cost center for stated sick days
    /// </summary>
    string SicknessCostcenter { get; set; }

    /// <summary>
    /// Cost center for stated holidays
    /// </summary>
    string LeaveCostcenter { get; set; }

    /// <summary>
    /// Cost center for stated official bank holidays
    /// </summary>
    string OfficialBankHolidayCostCenter { get; set; }

    /// <summary>
    /// Cost center for stated corrections
    /// </summary>
    string CorrectionCostCenter { get; set; }

    /// <summary>
    /// Cost center for stated special leaves
    /// </summary>
    string SpecialLeaveCostCenter { get; set; }
  }
}
