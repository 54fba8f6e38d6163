/*
 * Exposes a COM class to managed code: each call on its three extern methods goes to the COM
 * object, which returns its raw result as nint and a process ID through the out parameter.
 */
using System.Runtime.InteropServices;

namespace PrilaVia.Utils
{
    /// <summary>
    /// With ComImport, new creates the COM object registered under this GUID, and the runtime
    /// routes the extern methods to it.
    /// </summary>
    [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.Guid("45BA127D-10A8-46EA-8AB7-56EA9078943C")]
    public class ApplicationActivationManager : IApplicationActivationManager
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern nint ActivateApplication([In] string appUserModelId, [In] string arguments, [In] ActivateOptions options, out uint processId);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern nint ActivateForFile([In] string appUserModelId, [In] nint itemArray, [In] string verb, out uint processId);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public extern nint ActivateForProtocol([In] string appUserModelId, [In] nint itemArray, out uint processId);
    }
}
