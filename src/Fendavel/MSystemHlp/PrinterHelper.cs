using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Fendavel.MSystemHlp.OS;

namespace Fendavel.MSystemHlp
{
    /// <summary>
    /// Printers of this PC: installed printers and connections (WMI Win32_Printer), the default
    /// printer (winspool), the printer dialogs of printui.dll, and printing plain text.
    /// </summary>
    public static class PrinterHelper
    {
        /// <summary>Raised when a printer connection started by ConnectToPrinterDlg is done.</summary>
        public static class PrinterInstallFinishedEvent
        {
            public static event GenericEventHandler<PrinterInstallFinishedEventArgs> GenericEvent;

            internal static void Raise(PrinterInstallFinishedEventArgs e)
            {
                GenericEventHandler<PrinterInstallFinishedEventArgs> handler = GenericEvent;
                if (handler != null)
                    handler(e);
            }
        }

        private const int SW_SHOWNORMAL = 1;

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetDefaultPrinterW(StringBuilder pszBuffer, ref int pcchBuffer);

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetDefaultPrinterW(string pszPrinter);

        [DllImport("printui.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern void PrintUIEntryW(IntPtr hwnd, IntPtr hinst, string lpszCmdLine, int nCmdShow);

        /// <summary>
        /// The name of the default printer; returns 0 on success, else the Win32 error
        /// (ERROR_FILE_NOT_FOUND when there is no default printer).
        /// </summary>
        public static int GetDefaultPrinter(ref string printerName)
        {
            int size = 0;
            GetDefaultPrinterW(null, ref size);
            int error = Marshal.GetLastWin32Error();
            if (error != (int)SystemErrorCodes.ERROR_INSUFFICIENT_BUFFER)
                return error == 0 ? (int)SystemErrorCodes.ERROR_FILE_NOT_FOUND : error;
            StringBuilder buffer = new StringBuilder(size);
            if (!GetDefaultPrinterW(buffer, ref size))
                return Marshal.GetLastWin32Error();
            printerName = buffer.ToString();
            return 0;
        }

        public static SystemErrorCodes SetDefaultPrinter(string printerName)
        {
            if (string.IsNullOrEmpty(printerName))
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            if (!SetDefaultPrinterW(printerName))
                return (SystemErrorCodes)Marshal.GetLastWin32Error();
            return SystemErrorCodes.ERROR_SUCCESS;
        }

        /// <summary>
        /// True when a printer (or printer connection) named printerPath, e.g. "\\host\printer", is
        /// installed; installedPrinterName gets its name as Windows writes it.
        /// </summary>
        public static bool IsPrinterInstalled(string printerPath, ref string installedPrinterName)
        {
            return FindPrinter(printerPath, false, ref installedPrinterName);
        }

        /// <summary>
        /// True when a local printer has this name or share name; installedPrinterName gets the
        /// printer's name.
        /// </summary>
        public static bool IsLocalPrinter(string printerName, ref string installedPrinterName)
        {
            return FindPrinter(printerName, true, ref installedPrinterName);
        }

        private static bool FindPrinter(string name, bool localOnly, ref string installedPrinterName)
        {
            if (string.IsNullOrEmpty(name))
                return false;
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Name, ShareName, Local FROM Win32_Printer"))
                using (ManagementObjectCollection printers = searcher.Get())
                {
                    foreach (ManagementBaseObject printer in printers)
                    {
                        string printerName = printer["Name"] as string;
                        string shareName = printer["ShareName"] as string;
                        bool local = printer["Local"] is bool && (bool)printer["Local"];
                        if (localOnly && !local)
                            continue;
                        if (string.Equals(printerName, name, StringComparison.OrdinalIgnoreCase)
                            || (localOnly && string.Equals(shareName, name, StringComparison.OrdinalIgnoreCase)))
                        {
                            installedPrinterName = printerName;
                            return true;
                        }
                    }
                }
            }
            catch (ManagementException ex)
            {
                OutputHelper.WriteLine("PrinterHelper.FindPrinter: " + ex.Message);
            }
            catch (COMException ex)
            {
                OutputHelper.WriteLine("PrinterHelper.FindPrinter: " + ex.Message);
            }
            return false;
        }

        /// <summary>Opens the print queue window of the printer (printui /o).</summary>
        public static SystemErrorCodes PrintJobQueueDlg(IntPtr hwndOwner, string printerName)
        {
            if (string.IsNullOrEmpty(printerName))
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            return RunPrintUI(hwndOwner, "/o /n \"" + printerName + "\"");
        }

        /// <summary>
        /// Connects this PC to the network printer printerPath (printui /in, which shows its driver
        /// dialogs when needed). The connection runs on its own thread; PrinterInstallFinishedEvent
        /// tells when it is done. Returns at once with ERROR_SUCCESS.
        /// </summary>
        public static SystemErrorCodes ConnectToPrinterDlg(IntPtr hwndOwner, string printerPath)
        {
            if (string.IsNullOrEmpty(printerPath))
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            Thread worker = new Thread(() =>
            {
                SystemErrorCodes rc = RunPrintUI(hwndOwner, "/in /n \"" + printerPath + "\"");
                PrinterInstallFinishedEvent.Raise(new PrinterInstallFinishedEventArgs(printerPath, rc));
            });
            worker.IsBackground = true;
            worker.SetApartmentState(ApartmentState.STA);
            worker.Start();
            return SystemErrorCodes.ERROR_SUCCESS;
        }

        private static SystemErrorCodes RunPrintUI(IntPtr hwndOwner, string commandLine)
        {
            try
            {
                PrintUIEntryW(hwndOwner, IntPtr.Zero, commandLine, SW_SHOWNORMAL);
                int error = Marshal.GetLastWin32Error();
                return (SystemErrorCodes)error;
            }
            catch (DllNotFoundException)
            {
                return SystemErrorCodes.ERROR_NOT_SUPPORTED;
            }
            catch (EntryPointNotFoundException)
            {
                return SystemErrorCodes.ERROR_NOT_SUPPORTED;
            }
        }

        /// <summary>
        /// Prints text on the default printer as the document documentName, with header as bold
        /// first line of the first page; long text runs on over further pages.
        /// </summary>
        public static void PrintText(string documentName, string text, string header)
        {
            string[] lines = (text ?? string.Empty).Replace("\r\n", "\n").Split('\n');
            int nextLine = 0;
            bool firstPage = true;
            using (PrintDocument document = new PrintDocument())
            using (Font font = new Font(FontFamily.GenericMonospace, 9f))
            using (Font headerFont = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold))
            {
                document.DocumentName = documentName;
                document.PrintPage += (sender, e) =>
                {
                    float y = e.MarginBounds.Top;
                    if (firstPage && !string.IsNullOrEmpty(header))
                    {
                        e.Graphics.DrawString(header, headerFont, Brushes.Black, e.MarginBounds.Left, y);
                        y += headerFont.GetHeight(e.Graphics) * 2;
                    }
                    firstPage = false;
                    float lineHeight = font.GetHeight(e.Graphics);
                    while (nextLine < lines.Length && y + lineHeight <= e.MarginBounds.Bottom)
                    {
                        e.Graphics.DrawString(lines[nextLine], font, Brushes.Black, e.MarginBounds.Left, y);
                        y += lineHeight;
                        nextLine++;
                    }
                    e.HasMorePages = nextLine < lines.Length;
                };
                document.Print();
            }
        }
    }
}
