namespace TellaLin.UIDataModel.Grids
{
    public enum UserGroupColumns
    {
        /// <summary>
        /// Columns of the user group grid, each with a fixed number.
        /// </summary>
        GroupName = 0,
        SaveAsName = 1,
        IsAssistant = 2,
        Email = 3
    }
}
