/*
 * Declares the User32 SetForegroundWindow import that ExplorerUtils uses.
 */
using System;
using System.Runtime.InteropServices;

namespace Fendavel.DeskbandUtilities;

public static class Interop {
    [DllImport("User32.dll", CharSet = CharSet.Auto)]
    public static extern bool SetForegroundWindow([In]nint windowHandle);
}
