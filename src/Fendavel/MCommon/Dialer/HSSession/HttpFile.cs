using System;

using System.Net;
using System.Security.Cryptography.X509Certificates;


namespace MCommon.Dialer.HSSession
{
    /// <summary>
    /// This class is one object which holds all the information that will be received
    /// upon GET action
    /// </summary>
    public class HttpFile
    {
        /// <summary>
        /// Stays null until a response arrives; the header getters check it for null before reading.
        /// </summary>
        public WebHeaderCollection Headers { get; set; }
        public X509Certificate ServicePoint_Certificate { get; set; }
        public Uri Address { get; set; }
        public HttpStatusCode StatusCode { get; set; }
        /// <summary>
        /// Internal, so callers outside the assembly see only the HTTP and web status fields.
        /// </summary>
        internal WLANERRES NavigateCode { get; set; }
        public WebExceptionStatus WebStatus { get; set; }
        public string WebExceptionStatusMessage { get; set; }
        public string Content { get; set; }
        public bool IsFinished { get; set; }

        public HttpFile()
        {
            IsFinished = false;
        }

        // get the response content (can be only one)
        public string GetContent()
        {
            // Until IsFinished is set, the getters return an empty string or null rather than
            // partial data.
            string strRetVal = string.Empty;
            if (this.IsFinished == true)
            {
                strRetVal = this.Content;
            }
            return strRetVal;
        }

        // Query "Info" (some see Response) as number: 403, 200 ...etc.
        public HttpStatusCode QueryInfoStatusCode()
        {
            return this.StatusCode;
        }
        // Since there was a 302 response, quearyNewLocation will retrun
        // the Location header.
        public string GetNewLocationOnRedirect()
        {
            string strRetVal = string.Empty;
            if (this.IsFinished == true)
            {
                // Returns null, not empty, when the header is missing; null is also possible if
                // IsFinished was set on the start-failure path, where Headers is never assigned.
                strRetVal = this.Headers != null ? this.Headers.Get("Location") : null;
            }
            return strRetVal;
        }

        // Query "Refresh" will retrun the Refresh header if such exist.
        public string GetRefresh()
        {
            string strRetVal = string.Empty;
            if (this.IsFinished == true)
            {
                // A Refresh header holds a delay and an optional URL; it is returned raw for the
                // caller to parse.
                strRetVal = this.Headers != null ? this.Headers.Get("Refresh") : null;
            }
            return strRetVal;
        }

        public X509Certificate Getsecurity_Certificate()
        {
            X509Certificate pRetVal = null;
            if (this.IsFinished == true)
            {
                pRetVal = this.ServicePoint_Certificate;
            }
            return pRetVal;
        }

        /// <summary>
        /// Writes the content received to the file, for a look at what a gateway sent; a file that
        /// cannot be written is skipped, as the dump must not disturb the session.
        /// </summary>
        public void Save2File(string FileName)
        {
            try
            {
                System.IO.File.WriteAllText(FileName, GetContent() ?? string.Empty);
            }
            catch (Exception e)
            {
                Fendavel.MSystemHlp.OutputHelper.WriteLine("HttpFile.Save2File " + FileName + ": " + e.Message);
            }
        }
    }
}
