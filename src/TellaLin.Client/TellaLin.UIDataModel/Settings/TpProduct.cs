/*
 * Defines the product lines a TP application can identify itself as.
 */
namespace TellaLin.UIDataModel.Settings
{
    /// <summary>
    /// TP Application import product lines
    /// </summary>
    public enum TpProduct
    {
        TellaLinPro,
        TellaLinOne,
        TellaLinTeam
    }
}
