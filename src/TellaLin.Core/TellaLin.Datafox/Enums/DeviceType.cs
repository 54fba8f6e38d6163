/*
 * Device models a terminal can be stored as. The values are explicit, so reordering members does
 * not change their numbers, and Unknown is 0.
 */
namespace TellaLin.Datafox.Enums
{
    public enum DeviceType
    {
        Unknown = 0,
        PZE = 1,
        MasterIV = 2,
        Basic = 3,
        BasicWithRelayOut = 4,
        AEMaster = 5,
        AEMaster4 = 6,
        Evo = 7,
        Evo28 = 8,
        Evo35 = 9,
        Evo35Universal = 10,
        Evo35Window = 11,
        Evo43 = 12,
        M400s = 13,
        WebService = 14,
        Stm32 = 15,
        Adms = 16,
        Sikumi = 17,
        TokimekiWatch = 18,
        AiphoneIX = 19
    }
}
