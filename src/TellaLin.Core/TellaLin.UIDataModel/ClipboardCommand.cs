/*
 * Lists clipboard operations; Cut, CopyAll and All share the values of Move and Copy.
 */
namespace TellaLin.Enums.Core
{
    public enum ClipboardCommand
    {
        None = 0,
        Move = 1,
        Copy = 2,
        Cut = Move,
        CopyAll = Copy,
        All = Copy
    }
}
