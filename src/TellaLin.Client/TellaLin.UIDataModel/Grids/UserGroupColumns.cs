/*
 * Grid column indices for user-group rows, numbered 0 to 3.
 */
namespace TellaLin.UIDataModel.Grids
{
    public enum UserGroupColumns
    {
        GroupName = 0,
        UserName = 1,
        IsAssistent = 2,
        EMail = 3
    }
}
