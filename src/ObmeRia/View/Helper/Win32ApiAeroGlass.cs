/*
 * Thin managed layer over the desktop window manager and GDI calls used for glass effects. Each
 * public Dwm wrapper first asks OSInfo.IsOSWinXP. When that reports XP, the wrapper skips the
 * native call and returns a neutral value (false or 0), so dwmapi.dll is never bound there. The
 * raw dwmapi imports are kept private in InterOp. MARGINS and DWM_BLURBEHIND are passed by
 * reference and must keep the field order of their native counterparts.
 */
using Fendavel.MSystemHlp.OS;
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace ObmeRia.View.Helper
{
    /// <summary>
    /// WIN7 AERO EFFEkT
    /// </summary>
    public static class Win32ApiAeroGlass
    {
        #region API Call MARGIN
        /// <summary>
        /// Sequential layout keeps Left, Right, Top and Bottom in declaration order, which is the
        /// order the native MARGINS expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MARGINS
        {
            public int Left;
            public int Right;
            public int Top;
            public int Bottom;

            /// <summary>
            /// WPF thickness values are doubles; each side is truncated toward zero, so 10.7
            /// becomes 10 and -1.5 becomes -1.
            /// </summary>
            public MARGINS(Thickness t)
            {
                this.Left = (int)t.Left;
                this.Right = (int)t.Right;
                this.Top = (int)t.Top;
                this.Bottom = (int)t.Bottom;
            }
        };

        //See http://blogs.msdn.com/b/greg_schechter/archive/2007/02/16/stupid-glass-tricks.aspx
        [DllImport("gdi32.dll", EntryPoint = "CreateRectRgn")]
        public static extern IntPtr CreateRectRgn(int nLeftRect, int nTopRect, int nRightRect, int nBottomRect);

        /// <summary>
        /// Frees GDI objects such as the region from CreateRectRgn; the caller owns that handle and
        /// must release it.
        /// </summary>
        [DllImport("gdi32.dll")]
        internal static extern bool DeleteObject(IntPtr hObject);
        #endregion

        #region API Call BLUR BEHIND
        /// <summary>
        /// Direkt von der API übernommen
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/aa969508(v=vs.85).aspx
        /// </summary>
        public struct DWM_BLURBEHIND
        {
            /// <summary>
            /// Direkt von der API übernommen
            /// http://msdn.microsoft.com/en-us/library/windows/desktop/aa969508(v=vs.85).aspx
            /// </summary>
            public int dwFlags;

            /// <summary>
            /// Direkt von der API übernommen
            /// http://msdn.microsoft.com/en-us/library/windows/desktop/aa969508(v=vs.85).aspx
            /// </summary>
            public bool bEnable;

            /// <summary>
            /// Direkt von der API übernommen
            /// http://msdn.microsoft.com/en-us/library/windows/desktop/aa969508(v=vs.85).aspx
            /// </summary>
            public IntPtr hrgnBlur;

            /// <summary>
            /// Direkt von der API übernommen
            /// http://msdn.microsoft.com/en-us/library/windows/desktop/aa969508(v=vs.85).aspx
            /// </summary>
            public bool bTransitionOnMaximized;
        }
        #endregion

        public static bool DwmIsCompositionEnabled()
        {
            bool retval = false;

            // P/Invoke resolves a DLL only on the first call into it, so guarding the call is
            // enough to keep dwmapi.dll unloaded on XP.
            if (OSInfo.IsOSWinXP() == false)
            {
                retval = InterOp.DwmIsCompositionEnabled();
            }
            return retval;
        }

        public static void DwmExtendFrameIntoClientArea(IntPtr hWnd, ref MARGINS pMarInset)
        {
            if (OSInfo.IsOSWinXP() == false)
            {
                InterOp.DwmExtendFrameIntoClientArea(hWnd, ref pMarInset);
            }
        }

        public static int DwmEnableBlurBehindWindow(IntPtr hwnd, ref DWM_BLURBEHIND pbb)
        {
            int retval = 0;

            // Returns 0 when the call is skipped, otherwise the native HRESULT unchanged.
            if (OSInfo.IsOSWinXP() == false)
            {
                retval = InterOp.DwmEnableBlurBehindWindow(hwnd, ref pbb);
            }
            return retval;
        }

        private static class InterOp
        {
            /// <summary>
            /// With PreserveSig false the runtime checks the native HRESULT: a failure throws, and
            /// the bool comes from the native out parameter.
            /// </summary>
            [DllImport("dwmapi.dll", PreserveSig = false)]
            internal static extern bool DwmIsCompositionEnabled();

            [DllImport("dwmapi.dll")]
            internal static extern void DwmExtendFrameIntoClientArea(IntPtr hWnd, ref MARGINS pMarInset);

            [DllImport("dwmapi.dll")]
            internal static extern int DwmEnableBlurBehindWindow(IntPtr hwnd, ref DWM_BLURBEHIND pbb);
        }
    }
}
