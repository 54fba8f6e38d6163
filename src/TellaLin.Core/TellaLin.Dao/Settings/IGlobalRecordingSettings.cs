namespace TellaLin.Dao.Settings
{
  public interface IGlobalRecordingSettings
  {
    bool IsAdHocProjectCreationAllowed { get; set; }
    /// <summary>
    /// Name of an ad hoc created project; "{BARCODE}" is replaced by the scanned code
    /// </summary>
    string ProjectNameTemplate { get; set; }
  }
}
