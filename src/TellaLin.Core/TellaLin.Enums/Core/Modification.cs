namespace TellaLin.Enums.Core
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum Modification
    {
        Create,
        Delete,
        Edit,
        Modify,
        New,
        Removed,
        Save
    }
}
