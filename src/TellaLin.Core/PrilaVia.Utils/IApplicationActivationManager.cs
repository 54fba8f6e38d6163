/*
 * COM import of the Windows activation manager, with which a packaged app is started by its app
 * user model id, either with arguments, for files, or for a protocol. The methods are listed in
 * the order of the native interface, which calls through IUnknown depend on.
 */
using System;
using System.Runtime.InteropServices;

namespace PrilaVia.Utils
{
    /// <summary>
    /// The Windows activation manager interface (IID fixed by Windows).
    /// </summary>
    [ComImport, Guid("2e941141-7f97-4756-ba1d-9decde894a3d"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IApplicationActivationManager
    {
        nint ActivateApplication([In] string appUserModelId, [In] string arguments, [In] ActivateOptions options, out uint processId);

        nint ActivateForFile([In] string appUserModelId, [In] nint itemArray, [In] string verb, out uint processId);

        nint ActivateForProtocol([In] string appUserModelId, [In] nint itemArray, out uint processId);
    }

    /// <summary>
    /// The values are bits and can be combined: NoErrorUI | NoSplashScreen gives 6.
    /// </summary>
    [Flags]
    public enum ActivateOptions
    {
        None = 0,
        DesignMode = 1,
        NoErrorUI = 2,
        NoSplashScreen = 4
    }
}
