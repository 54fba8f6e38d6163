namespace TellaLin.Business.Client.Resources
{
    /// <summary>Column headers of the user group export (stands for the .resx-backed class).</summary>
    internal class UserGroupResource
    {
        internal static string GroupName => "Group-Name";
        internal static string SaveAsName => "Name";
        internal static string IsAssistant => "Assistant";
        internal static string Email => "E-Mail";
    }
}
