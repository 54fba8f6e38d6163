/*
 * A generic event type with no members; only its type argument tells instances apart.
 */
namespace TellaLin.Wpf.Extensions.CheckedList
{
    public class CheckableListChangeEvent<T>
    {
    }
}
