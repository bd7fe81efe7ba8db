using System;
using Fendavel.MSystemHlp.OS;

namespace Fendavel.MSystemHlp
{
    /// <summary>Data of PrinterHelper.PrinterInstallFinishedEvent: which printer, and the result.</summary>
    public class PrinterInstallFinishedEventArgs : EventArgs
    {
        public PrinterInstallFinishedEventArgs(string printerPath, SystemErrorCodes result)
        {
            PrinterPath = printerPath;
            Result = result;
        }

        public string PrinterPath { get; private set; }

        public SystemErrorCodes Result { get; private set; }
    }
}
