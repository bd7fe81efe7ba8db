/*
 * Opens and closes compiled HTML help windows through the HtmlHelp function exported by
 * hhctrl.ocx. ShowHelp chooses the command by whether a reference value is given, and it reports
 * success when a window handle comes back; CloseHtmlHelpAll sends the close-all command.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace MCommon
{
    public class CHMHelp
    {
        [DllImport("hhctrl.ocx", EntryPoint = "HtmlHelp", SetLastError = true)]
        private static extern IntPtr HtmlHelp(
                        IntPtr hWndCaller,
                        string helpFile,
                        uint command,
                        uint data);

        /// <param name="helpfile">Hilfdatei-Name .chm</param>
        /// <param name="data">Verweis im INDEX.dat der .chm (z.B.: com.lib.main.connect.third_serial)</param>
        public bool ShowHelp(IntPtr parentWnd, string helpfile, uint data)
        {
            bool ret = false;
            IntPtr hWnd = IntPtr.Zero;

            // A non-zero data selects the keyword lookup command; zero opens the help file at its
            // default topic and passes 0 as data.
            if(data != 0)
                hWnd = HtmlHelp(parentWnd, helpfile, 0x000F /*HH_KEYWORD_LOOKUP*/, data);
            else
                hWnd = HtmlHelp(parentWnd, helpfile, 0x0000 /*HH_DISPLAY_TOPIC*/, 0);


            // A zero handle from HtmlHelp maps to false, and any other handle maps to true.
            if (hWnd == IntPtr.Zero)
                ret = false;
            else
                ret = true;

            return ret;
        }

        /// <summary>
        /// Schlißt alles
        /// </summary>
        public void CloseHtmlHelpAll()
        {
            HtmlHelp(IntPtr.Zero, null, 0x0012 /*HH_CLOSE_ALL*/, 0);
        }
    }
}
