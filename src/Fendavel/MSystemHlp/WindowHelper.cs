using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Fendavel.MSystemHlp
{
    public static class WindowHelper
    {
        private const int SW_RESTORE = 9;

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool IsIconic(IntPtr hWnd);

        /// <summary>
        /// Brings the main window of the other running instance (a process with the name of this one,
        /// in this session) to the foreground, restoring it when it is minimized.
        /// </summary>
        public static void BringProcessWithNameOfCurrentProcessToForeground()
        {
            using (Process current = Process.GetCurrentProcess())
            {
                foreach (Process other in Process.GetProcessesByName(current.ProcessName))
                {
                    using (other)
                    {
                        if (other.Id == current.Id || other.SessionId != current.SessionId)
                            continue;
                        IntPtr hWnd = other.MainWindowHandle;
                        if (hWnd == IntPtr.Zero)
                            continue;
                        if (IsIconic(hWnd))
                            ShowWindow(hWnd, SW_RESTORE);
                        SetForegroundWindow(hWnd);
                        return;
                    }
                }
            }
        }
    }
}
