/*
 * Declares the Win32 appbar message codes and the APPBARDATA structure sent with them, laid out
 * sequentially to match native memory.
 */
using System;
using System.Runtime.InteropServices;

// interop types are not public and don't have to comply with CLS...
#pragma warning disable 3001
#pragma warning disable 3003
namespace ObmeRia.View.Helper
{
    #region ABM Messages
    /// <summary>
    /// Members take implicit values 0 to 10 in order, so reordering or inserting one changes the
    /// code sent.
    /// </summary>
    enum ABMsg : uint
    {
        ABM_NEW,
        ABM_REMOVE,
        ABM_QUERYPOS,
        ABM_SETPOS,
        ABM_GETSTATE,
        ABM_GETTASKBARPOS,
        ABM_ACTIVATE,
        ABM_GETAUTOHIDEBAR,
        ABM_SETAUTOHIDEBAR,
        ABM_WINDOWPOSCHANGED,
        ABM_SETSTATE
    }
    #endregion

    [StructLayout(LayoutKind.Sequential)]
    struct APPBARDATA {
		public UInt32 cbSize;
		public IntPtr hWnd;
		public UInt32 uCallbackMessage;
		public UInt32 uEdge;
		public RECT rc;
		public IntPtr lParam;
	}
}
#pragma warning restore 3001
#pragma warning restore 3003
