/*
 * Three leader kinds valued 0 to 2, with DirectLeader as the default value 0.
 */
namespace TellaLin.Enums.Groups
{
    public enum LeaderType
    {
        DirectLeader, ClassAdmin, FreeLeader
    }
}
