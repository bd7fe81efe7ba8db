/*
 * Downloads a firmware information XML file as one component of the chain run by
 * ComponentListEngine. Setting Check makes the component pending. Start then asks FileDownload to
 * fetch the file from Locations.GetUpdateIniUri into the update directory under the program data
 * path, replacing the local copy. A download that starts is reported as asynchronous, and
 * FirmwareXMLDownloadResultHandler later logs the outcome, clears Check and signals the engine to
 * continue. A download that fails to start clears Check at once.
 */
#define INETACTION_DEBUG

using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.Web;
using Fendavel.MSystemHlp.HSDB;
using Fendavel.MSystemHlp.SELROLIA.Firmware;
using static Fendavel.MSystemHlp.SELROLIA.Firmware.Manager;
using LORRAVEX.Model.INetAvailManager.Components;

namespace LORRAVEX.Model.INetAvailManager
{
    internal class FirmwareXmlComp : ComponentBase, IComponent
    {
        internal static FirmwareXmlComp Create(IComponentContext context, IINetAvailManagerSignal iINetAvailManagerSignal)
        {
            return new FirmwareXmlComp(context, iINetAvailManagerSignal);
        }

        private readonly IINetAvailManagerSignal _iINetAvailManagerSignal;
        /// <summary>
        /// Serializes overlapping calls to SignalOnline4FirmwareXMLDownload only; the result
        /// handler runs without it.
        /// </summary>
        private object _firmwareXMLDownloadLock = new object();
        private bool isFirmwareXMLDownload;

        internal FirmwareXmlComp(IComponentContext context, IINetAvailManagerSignal iINetAvailManagerSignal)
            : base(context, ComponentType.FirmwareXml)
        {
            _iINetAvailManagerSignal = iINetAvailManagerSignal;
        }

        bool IComponent.IsPending()
        {
            return (Check);
        }

        /// <summary>
        /// The engine sees this component as pending exactly while this flag is true. Both the
        /// start-failure path and the result handler clear it, so each set leads to one download
        /// attempt.
        /// </summary>
        internal bool Check
        {
            get
            {
                return (this.isFirmwareXMLDownload);
            }
            set
            {
                this.isFirmwareXMLDownload = value;
            }
        }

        bool IComponent.Start()
        {
            return (SignalOnline4FirmwareXMLDownload());
        }

        void IComponent.Clear()
        { }

        /// <summary>
        /// Returns true, meaning finished, when nothing is to be done or the download could not be
        /// started. Returns false once a download is running, so the engine keeps waiting for the
        /// handler's SignalFinishedAction.
        /// </summary>
        internal bool SignalOnline4FirmwareXMLDownload()
        {
            this.DebugOutINETACTION(">> SignalOnline4FirmwareXMLDownload: pending? " + (this.isFirmwareXMLDownload).ToString());
            if (this.isFirmwareXMLDownload)
            {
                lock (this._firmwareXMLDownloadLock)
                {
                    string downloadDir = Locations.GetUpdateDirectory(new Locations(this._iINetAvailManagerSignal.GetNMProgramDataPath()));
                    string localFilename = "SELROLIA-Firmware-Information.xml";
                    string downloadUri = Locations.GetUpdateIniUri();

                    Fendavel.MSystemHlp.Web.FileRequest.DownloadResultEventHandler eventHandlerFirmwareXMLDownload = (sender, e) =>
                    {
                        this.FirmwareXMLDownloadResultHandler(sender, e);
                    };

                    // Resuming is allowed, no proxy settings are passed, and the result callback
                    // is not requested on the UI thread.
                    SystemErrorCodes retVal = FileDownload.StartDownloadAndReplace
                    (
                        downloadUri //string url, 
                        , downloadDir //string localDirectory, 
                        , localFilename //string localFileName, 
                        , true //bool allowResume, 
                        , null //InternetProxySettings proxySettings, 
                        , false //bool resultCallbackInvokeOnUIThread, 
                        , OutputHelper.WriteLine //OutputHelper.DebugOut debugOut, 
                        , eventHandlerFirmwareXMLDownload //FileRequest.DownloadResultEventHandler downloadResult
                    );

                    if (retVal != SystemErrorCodes.NoError)
                    {
                        OutputHelper.WriteLine("Download of XML information file failed, reason: {0}", retVal);
                        // Clearing Check here keeps the engine from picking this component again
                        // right away after a failed start.
                        this.isFirmwareXMLDownload = false;
                        return true;
                    } //if (retVal != SystemErrorCodes.NoError)
                } //lock (_firmwareXMLDownloadLock)
            } //if (this.isFirmwareXMLDownload)
            else
            {
                return true;
            }
            return false;
        }

        private void FirmwareXMLDownloadResultHandler(object sender, Fendavel.MSystemHlp.Web.FileRequest.DownloadResultEventArgs e)
        {
            this.DebugOutINETACTION(">> FirmwareXMLDownloadResultHandler with result: {0}" + e.DownloadError);
            if (e.Success)
            {
                OutputHelper.WriteLine("Downloaded Firmware information file to: {0}", e.LocalFilename);
            } //if (e.Success)
            else
            {
                switch (e.DownloadError)
                {
                    case Fendavel.MSystemHlp.Web.HttpRequest.DownloadResultError.NoError:
                        // Success false together with DownloadError NoError is contradictory, so
                        // this case is asserted rather than logged as a failure.
                        OutputHelper.AssertAndWriteLine("Mismatch for DownloadResultEventArgs.DownloadError: {0} and DownloadResultEventArgs.Success: {1}",
                            e.DownloadError,
                            e.Success);
                        break;
                    default:
                        OutputHelper.WriteLine("Could not download Firmware information file, reason: {0}", e.DownloadError);
                        break;
                } // switch (e.DownloadError)
            } //else (e.Success)
            // Runs for success and failure alike, so a failed download is not retried until Check
            // is set again. Passing true lets the chain continue with the next component.
            this.isFirmwareXMLDownload = false;
            base._context.SignalFinishedAction(true, this);
        }
    } //internal class FirmwareXmlComp 
} //namespace LORRAVEX.Model.INetAvailManager
