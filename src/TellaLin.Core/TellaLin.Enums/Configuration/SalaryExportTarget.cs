namespace TellaLin.Enums.Configuration
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum SalaryExportTarget
    {
        Aad,
        Datev,
        DatevLohnUndGehalt,
        DatevLuG,
        Easy,
        Excel,
        GFPImpulsLohnUndGehalt,
        Kusi,
        Lexware,
        Other,
        SBSLohnPlus
    }
}
