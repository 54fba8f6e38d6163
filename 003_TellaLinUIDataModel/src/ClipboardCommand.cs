namespace TellaLin.UIDataModel
{
    /// <summary>
    /// Tells the paste side whether the source entries should be removed (Move) or kept (Copy).
    /// </summary>
    public enum ClipboardCommand
    {
        None = 0,
        Move = 1,
        Copy = 2
    }
}
