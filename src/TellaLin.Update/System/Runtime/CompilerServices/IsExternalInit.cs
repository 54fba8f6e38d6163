/*
 * Declares IsExternalInit, which init accessors and records require on older frameworks.
 */
namespace System.Runtime.CompilerServices
{
    using System.ComponentModel;

    [EditorBrowsable (EditorBrowsableState.Never)]
    public record IsExternalInit
    {
    }
}
