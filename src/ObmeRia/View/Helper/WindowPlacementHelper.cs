/*
 * Saves and restores the Win32 placement of WPF windows by calling user32 GetWindowPlacement and
 * SetWindowPlacement on the window's HWND, which WindowInteropHelper yields as zero until the
 * window has one. WINDOWPLACEMENTWrapper holds a placement in a class for storage. The restore
 * paths build a rectangle from a saved or current position and ask ScreenHelper whether it is
 * visible or where to move it. They then pass a placement through RestoreWindowPlacement, which
 * sets length and flags and replaces a minimized state.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using MWindowsFormsHlp;

namespace ObmeRia.View.Helper
{
    /// <summary>
    /// Boxes the WINDOWPLACEMENT struct in a serializable class; reading wp copies the struct, so
    /// edits to that copy leave the stored one unchanged.
    /// </summary>
    [Serializable]
    public class WINDOWPLACEMENTWrapper
    {
        public WINDOWPLACEMENT wp;
        public WINDOWPLACEMENTWrapper()
        {
        }
        public WINDOWPLACEMENTWrapper(WINDOWPLACEMENT wndPlacement)
        {
            this.wp = wndPlacement;
        }
    }
    public class WindowPlacementHelper
    {
        #region Private Methods
        const int SW_SHOWNORMAL = 1;
        const int SW_SHOWMINIMIZED = 2;

        [DllImport("user32.dll")]
        static extern bool SetWindowPlacement(IntPtr hWnd, [In] ref WINDOWPLACEMENT lpwndpl);

        [DllImport("user32.dll")]
        static extern bool GetWindowPlacement(IntPtr hWnd, out WINDOWPLACEMENT lpwndpl);
        #endregion

        #region Public Methods
        /// <summary>
        /// Sets length as Win32 requires, clears flags, and turns a saved minimized state (2) into
        /// normal (1) so the window does not reopen minimized; other show values pass through. The
        /// struct is a by-value parameter, so the caller's copy is not changed. Returns the Win32
        /// result.
        /// </summary>
        public static bool RestoreWindowPlacement(Window wnd, WINDOWPLACEMENT wndPlacement)
        {
            wndPlacement.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
            wndPlacement.flags = 0;
            wndPlacement.showCmd = (wndPlacement.showCmd == SW_SHOWMINIMIZED ? SW_SHOWNORMAL : wndPlacement.showCmd);

            var hwnd = new WindowInteropHelper(wnd).Handle;
            return SetWindowPlacement(hwnd, ref wndPlacement);
        }

        public static void RestoreWindowPlacementAndAdjustPosition(Window wnd, WINDOWPLACEMENTWrapper wndPlacementWrapperToSet)
        {
            // NaN marks that no minimum width is given, so no centering is done when no placement
            // is saved.
            RestoreWindowPlacementAndAdjustPosition(wnd, double.NaN, wndPlacementWrapperToSet);
        }

        /// <summary>
        /// Uses the saved normal rectangle if one is given, else the window's current WPF bounds,
        /// centered on the primary screen when minWidth is a number. A placement is applied only
        /// when the top-left is off screen and ScreenHelper finds a new position, or when it is on
        /// screen and a saved placement exists, which is then applied as saved.
        /// </summary>
        public static void RestoreWindowPlacementAndAdjustPosition(Window wnd, double minWidth, WINDOWPLACEMENTWrapper wndPlacementWrapperToSet)
        {
            Rect rect;
            if (wndPlacementWrapperToSet != null)
            {
                var wndPlacementToSet = wndPlacementWrapperToSet.wp;

                rect = new Rect(new Point(wndPlacementToSet.normalPosition.Left, wndPlacementToSet.normalPosition.Top), new Point(wndPlacementToSet.normalPosition.Right, wndPlacementToSet.normalPosition.Bottom));
            }
            else
            {
                rect = new Rect(wnd.Left, wnd.Top, wnd.Width, wnd.Height);
                if (!double.IsNaN(minWidth))
                {
                    Rect centeredRectOnMainScreen = new Rect();
                    ScreenHelper.GetCenteredRectOnPrimaryScreen(rect, minWidth, out centeredRectOnMainScreen);
                    rect = centeredRectOnMainScreen;
                }
            }

            Rect screenRect = new Rect();
            // The casts truncate toward zero, so a Top of -0.6 becomes 0; note the helper takes
            // top before left.
            if (!ScreenHelper.IsTopLeftOnScreen((int)rect.Top, (int)rect.Left))
            {
                if (ScreenHelper.GetNewPositionForWindow(rect, out screenRect))
                {
                    WINDOWPLACEMENT wndPlacementToSet;
                    wndPlacementToSet = new WINDOWPLACEMENT();
                    wndPlacementToSet.maxPosition = new POINT(-1, -1);
                    wndPlacementToSet.minPosition = new POINT(-1, -1);
                    wndPlacementToSet.normalPosition = new RECT((int)(screenRect.Left), (int)(screenRect.Top), (int)(screenRect.Right), (int)(screenRect.Bottom));

                    // Manual keeps WPF from applying its own startup positioning over the
                    // placement set next.
                    wnd.WindowStartupLocation = WindowStartupLocation.Manual;
                    RestoreWindowPlacement(wnd, wndPlacementToSet);
                }
            }
            else { if (wndPlacementWrapperToSet != null) RestoreWindowPlacement(wnd, wndPlacementWrapperToSet.wp); }
        }

        /// <summary>
        /// Returns the Win32 result. On false the out value is the struct with only its length set.
        /// </summary>
        public static bool GetWindowPlacement(Window wnd, out WINDOWPLACEMENT wndPlacmement)
        {
            wndPlacmement = new WINDOWPLACEMENT();
            // Win32 checks length before it fills the struct.
            wndPlacmement.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));

            var hwnd = new WindowInteropHelper(wnd).Handle;
            return GetWindowPlacement(hwnd, out wndPlacmement);
        }

        /// <summary>
        /// Reads the current placement and lets ScreenHelper derive a new rectangle from its normal
        /// position and the given offsets. The window is left untouched when the helper returns
        /// false; otherwise the rectangle is applied as a new normal placement.
        /// </summary>
        public static void SetInitialPlacementForMiniNM(Window wnd, double xOffset, double yOffset)
        {
            WINDOWPLACEMENT wndPlacmement;
            GetWindowPlacement(wnd, out wndPlacmement);

            Rect screenRect = new Rect();

            var rc1 = new Rect(new Point(wndPlacmement.normalPosition.Left, wndPlacmement.normalPosition.Top), new Point(wndPlacmement.normalPosition.Right, wndPlacmement.normalPosition.Bottom));

            if (!ScreenHelper.GetInitialPositionForMiniNM(rc1, out screenRect, xOffset, yOffset)) return;

            WINDOWPLACEMENT wndPlacementToSet;
            wndPlacementToSet = new WINDOWPLACEMENT();
            wndPlacementToSet.maxPosition = new POINT(-1, -1);
            wndPlacementToSet.minPosition = new POINT(-1, -1);
            wndPlacementToSet.normalPosition = new RECT((int)(screenRect.Left), (int)(screenRect.Top), (int)(screenRect.Right), (int)(screenRect.Bottom));

            wnd.WindowStartupLocation = WindowStartupLocation.Manual;
            RestoreWindowPlacement(wnd, wndPlacementToSet);
        }
        #endregion
    }
}
