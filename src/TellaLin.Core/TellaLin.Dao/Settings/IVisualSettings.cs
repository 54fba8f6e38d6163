using TellaLin.Enums.Settings;

namespace TellaLin.Dao.Settings
{
  /// <summary>
  /// Interface for time entry grid configuration
  /// </summary>
  public interface IVisualSettings
  {
    /// <summary>
    /// Time checkboxes for time entry configuration
    /// </summary>
    TimeEntryCheckbox TimeEntryCheckboxes { get; set; }

    /// <summary>
    /// Default showing of field detail in time enry list table
    /// </summary>
    bool DefaultShowAccountingDetails { get; set; }

    /// <summary>
    /// Sets, if the property IsDescriptionMandatory is marked in a user config as default, when users login for the first time
    /// </summary>
    bool DefaultIsDescriptionMandatory { get; set; }
  }
}
