namespace TellaLin.Dao.Enums
{
    /// <summary>
    /// Physical removes the row; Logical keeps it, marked as deleted.
    /// </summary>
    public enum DeleteMode
    {
        Physical,
        Logical
    }
}
