/*
 * Binds the cdecl entry points of the 32-bit DeskbandUtils32 library. DeskbandUtilitiesShell
 * assigns these to its delegate fields when the OS architecture is X86, and calls Init, Release,
 * show, hide, live display, update and status through its dispatcher-based error wrapper.
 */
using System;
using System.Runtime.InteropServices;

namespace Fendavel.DeskbandUtilities;

/// <summary>
/// Return codes arrive as DeskbandUtilError values: 0 is success, 1 and 2 become exceptions in the
/// shell, and any other code is only traced.
/// </summary>
static class Interop32 {
    //=======================================================================
    //                 Message passing Safe API
    [DllImport("DeskbandUtils32.dll", CallingConvention=CallingConvention.Cdecl)]
    public static extern DeskbandUtilError Init();

    /// <summary>
    /// Called from the shell's Dispose.
    /// </summary>
    [DllImport("DeskbandUtils32.dll", CallingConvention=CallingConvention.Cdecl)]
    public static extern DeskbandUtilError Release();

    [DllImport("DeskbandUtils32.dll", CallingConvention= CallingConvention.Cdecl)]
    public static extern DeskbandUtilError ShowDeskband();

    [DllImport("DeskbandUtils32.dll", CallingConvention= CallingConvention.Cdecl)]
    public static extern DeskbandUtilError HideDeskband();

    /// <summary>
    /// The delegate is marshalled as an unmanaged function pointer that the library can invoke with
    /// OM22DeskbandCommands values.
    /// </summary>
    [DllImport("DeskbandUtils32.dll", CallingConvention= CallingConvention.Cdecl)]
    public static extern DeskbandUtilError StartDeskbandLiveDisplay([In]SIMPLE_MESSAGE_CALLBACK callback);

    /// <summary>
    /// Each string is passed in only, as a null-terminated UTF-16 pointer.
    /// </summary>
    [DllImport("DeskbandUtils32.dll", CallingConvention= CallingConvention.Cdecl)]
    public static extern DeskbandUtilError UpdateBandwidth([In][MarshalAs(UnmanagedType.LPWStr)] string upload,
                                                   [In][MarshalAs(UnmanagedType.LPWStr)] string download,
                                                   [In][MarshalAs(UnmanagedType.LPWStr)] string upload_unit,
                                                   [In][MarshalAs(UnmanagedType.LPWStr)]string download_unit);

    /// <summary>
    /// The result is a DeskbandStatus, not an error code; the shell maps only 1 (visible) to true.
    /// </summary>
    [DllImport("DeskbandUtils32.dll", CallingConvention= CallingConvention.Cdecl)]
    public static extern DeskbandStatus IsVisible();

    [DllImport("DeskbandUtils32.dll", CallingConvention= CallingConvention.Cdecl)]
    public static extern DeskbandUtilError SetupDeskbandWatcher([In]VISIBILITY_CHANGED_CALLBACK callback);

    [DllImport("DeskbandUtils32.dll", CallingConvention= CallingConvention.Cdecl)]
    public static extern DeskbandUtilError SendOM22StatusToDeskband(OM22Stati status,nint hwnd);
}
