/*
 * Member kinds of a group, numbered 0 to 5, with None as the default value 0.
 */
namespace TellaLin.Enums.Groups
{
    public enum GroupMemberType
    {
        None, Fix, Directory, Assistant, Administrator, MasterAdmin
    }
}
