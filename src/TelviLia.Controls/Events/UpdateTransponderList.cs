/*
 * Declares a public class with no members, so its instances carry no data beyond their type.
 */
namespace TellaLin.TelviLia.Controls.Events
{
    public class UpdateTransponderList
    {
    }
}
