/*
 * Records why a firmware download failed. It holds either the handler's non-success result code or
 * a caught exception with its category, and the download code fills one side and leaves the other
 * null.
 */
using System;
using Fendavel.MSystemHlp.SELROLIA.Firmware;

namespace WizFWUpdateNS.Shared.MView
{
    public class FWDownloadErrorInformation
    {
        public FWDownloadErrorInformation(DownloadResultCode? downloadResultcode, DownloadExceptions? downloadExceptions, Exception exception)
        {
            this.DownloadResultCode = downloadResultcode;
            this.DownloadExceptions = downloadExceptions;
            this.Exception = exception;
        }

        public DownloadResultCode? DownloadResultCode { get; set; }
        public Exception Exception { get; set; }
        public DownloadExceptions? DownloadExceptions { get; set; }


    }
}
