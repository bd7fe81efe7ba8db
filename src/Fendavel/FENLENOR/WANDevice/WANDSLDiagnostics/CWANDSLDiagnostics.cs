/*
 * Exposes three remote actions of one device service. SetLoopDiagnosticsState sends a state,
 * GetLoopDiagnosticsState reads a state under the same argument name, and
 * GetLoopDiagnosticsResults fetches ten values into a CLoopDiagnosticsResults. Each builds
 * parallel StringCollections of StringTable names and text values and calls InvokeSOAPMessage on
 * the inherited proxy with the stored control URL and service type. Every method catches any
 * exception and returns it as an ACTIONRESULT_CLIENTEXCEPTION result carrying the exception text,
 * and data comes back through ref parameters only after an OK result.
 */
namespace FENLENOR.WANDevice.WANDSLDiagnostics
{
    using System;
    using System.Collections.Specialized;
    using FENLENOR;
    using EmbeddedResources;

    public sealed class CWANDSLDiagnostics : CDeviceService
    {
        /// <summary>
        /// Stores the two strings every action sends. If storing them throws, the finally block
        /// disposes the base with true before the exception escapes.
        /// </summary>
        public CWANDSLDiagnostics(string pstrServiceType, string pstrControlURL, CHTTPSOAPWebProxy phttpsoapproxy) : base(phttpsoapproxy)
        {
            bool initialized = false;
            try
            {
                this.pstrServiceType = pstrServiceType;
                this.pstrControlURL = pstrControlURL;
                initialized = true;
            }
            finally
            {
                if (!initialized)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Cleanup hook for this class, run by Dispose(true) ahead of the base; it releases
        /// nothing.
        /// </summary>
        private void ReleaseResources()
        {
        }

        /// <summary>
        /// Sends the state text as given under one input name and asks for no outputs, so only the
        /// returned result reports the outcome. The value is not checked here.
        /// </summary>
        public CTOTR64ActionResult SetLoopDiagnosticsState(string strNewLoopDiagnosticsState)
        {
            StringCollection strarrInArgumentNames;
            CTOTR64ActionResult result = null;
            try
            {
                strarrInArgumentNames = new StringCollection();
                strarrInArgumentNames.Insert(0, StringTable.Get(17953));
                StringCollection strarrInArgumentValues = new StringCollection();
                strarrInArgumentValues.Insert(0, strNewLoopDiagnosticsState);
                result = httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, StringTable.Get(18000), strarrInArgumentNames, strarrInArgumentValues, new StringCollection(), new StringCollection());
            }
            catch (Exception exception)
            {
                result = new CTOTR64ActionResult();
                result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                result.strSOAPFaultstring = exception.ToString();
            }
            return result;
        }

        /// <summary>
        /// Reads the state under the same StringTable entry that SetLoopDiagnosticsState uses as
        /// its input name, so the text read here can be sent back to it unchanged. On a result
        /// other than OK, the ref argument keeps the caller's value.
        /// </summary>
        public CTOTR64ActionResult GetLoopDiagnosticsState(ref GetLoopDiagnosticsStateResponse pGetLoopDiagnosticsStateResponse)
        {
            StringCollection strarrOutArgumentNames, strarrOutArgumentValues;
            CTOTR64ActionResult result = null;
            try
            {
                strarrOutArgumentNames = new StringCollection();
                strarrOutArgumentNames.Insert(0, StringTable.Get(17953));
                strarrOutArgumentValues = new StringCollection();
                result = httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, StringTable.Get(18047), new StringCollection(), new StringCollection(), strarrOutArgumentNames, strarrOutArgumentValues);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
                {
                    pGetLoopDiagnosticsStateResponse = new GetLoopDiagnosticsStateResponse();
                    pGetLoopDiagnosticsStateResponse.NewLoopDiagnosticsState = strarrOutArgumentValues[0];
                }
            }
            catch (Exception exception)
            {
                result = new CTOTR64ActionResult();
                result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                result.strSOAPFaultstring = exception.ToString();
            }
            return result;
        }

        /// <summary>
        /// Asks for ten outputs with no inputs. Positions 0 to 4 are parsed with Convert.ToInt32,
        /// so "-35" becomes -35, while text that is not a number or lies outside the Int32 range
        /// throws and the call ends as CLIENTEXCEPTION.
        /// </summary>
        public CTOTR64ActionResult GetLoopDiagnosticsResults(ref CLoopDiagnosticsResults pcLoopDiagnosticsResults)
        {
            StringCollection strarrOutArgumentValues;
            CTOTR64ActionResult result = null;
            try
            {
                StringCollection strarrOutArgumentNames = new StringCollection();
                strarrOutArgumentNames.Insert(0, StringTable.Get(18094));
                strarrOutArgumentNames.Insert(1, StringTable.Get(18117));
                strarrOutArgumentNames.Insert(2, StringTable.Get(18140));
                strarrOutArgumentNames.Insert(3, StringTable.Get(18163));
                strarrOutArgumentNames.Insert(4, StringTable.Get(18186));
                strarrOutArgumentNames.Insert(5, StringTable.Get(18209));
                strarrOutArgumentNames.Insert(6, StringTable.Get(18232));
                strarrOutArgumentNames.Insert(7, StringTable.Get(18253));
                strarrOutArgumentNames.Insert(8, StringTable.Get(18274));
                strarrOutArgumentNames.Insert(9, StringTable.Get(18297));
                strarrOutArgumentValues = new StringCollection();
                result = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, StringTable.Get(18322), new StringCollection(), new StringCollection(), strarrOutArgumentNames, strarrOutArgumentValues);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == result.eResult)
                {
                    // The caller's variable points at this object from here on. If, say, the value
                    // at position 2 fails to parse, the caller keeps an object with the first two
                    // values set and the rest at their defaults, alongside a CLIENTEXCEPTION
                    // result.
                    pcLoopDiagnosticsResults = new CLoopDiagnosticsResults();
                    int uiNewACTPSDds = Convert.ToInt32(strarrOutArgumentValues[0]);
                    pcLoopDiagnosticsResults.NewACTPSDds = uiNewACTPSDds;
                    int uiNewACTPSDus = Convert.ToInt32(strarrOutArgumentValues[1]);
                    pcLoopDiagnosticsResults.NewACTPSDus = uiNewACTPSDus;
                    int uiNewACTATPds = Convert.ToInt32(strarrOutArgumentValues[2]);
                    pcLoopDiagnosticsResults.NewACTATPds = uiNewACTATPds;
                    int uiNewACTATPus = Convert.ToInt32(strarrOutArgumentValues[3]);
                    pcLoopDiagnosticsResults.NewACTATPus = uiNewACTATPus;
                    int uiNewHLINSCds = Convert.ToInt32(strarrOutArgumentValues[4]);
                    pcLoopDiagnosticsResults.NewHLINSCds = uiNewHLINSCds;
                    // The last five outputs are read as text without conversion, so they cannot
                    // cause a parse failure; like the first five they are stored in the order of
                    // the results class.
                    pcLoopDiagnosticsResults.NewHLINpsds = strarrOutArgumentValues[5];
                    pcLoopDiagnosticsResults.NewQLNpsds = strarrOutArgumentValues[6];
                    pcLoopDiagnosticsResults.NewSNRpsds = strarrOutArgumentValues[7];
                    pcLoopDiagnosticsResults.NewBITSpsds = strarrOutArgumentValues[8];
                    pcLoopDiagnosticsResults.NewGAINSpsds = strarrOutArgumentValues[9];
                }
            }
            catch (Exception exception)
            {
                result = new CTOTR64ActionResult();
                result.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
                result.strSOAPFaultstring = exception.ToString();
            }
            return result;
        }

        /// <summary>
        /// With disposing true, the empty hook runs, and the finally block still disposes the base
        /// with true if it throws. With false, only the base is called.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.ReleaseResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
