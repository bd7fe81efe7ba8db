/*
 * Wraps one device service behind its control URL and service type, turning each public method
 * into one SOAP action sent through the inherited proxy's InvokeSOAPMessage. Every action builds
 * four StringCollection argument lists, passes them with the action name, and returns the proxy's
 * CTOTR64ActionResult. Actions with an output read it from index 0 of the last list and copy it
 * into a new response object only when the result is ACTIONRESULT_OK, so on any other result the
 * caller's ref argument is left as it was passed. Exceptions never leave these methods: each one
 * becomes a result marked ACTIONRESULT_CLIENTEXCEPTION carrying the exception text, so callers
 * must test eResult instead of catching. The constructor stores the two strings every call reuses,
 * and Dispose forwards to the base.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Collections.Specialized;
using Microsoft.VisualBasic;
namespace FENLENOR.InternetGatewayDevice.DeviceConfig
{
	public sealed class CDeviceConfig: FENLENOR.CDeviceService
	{
		public CDeviceConfig(string pstrServiceType, string pstrControlURL, CHTTPSOAPWebProxy phttpsoapproxy): base (phttpsoapproxy)
		{
			// OK turns true only once both assignments have run, so the finally block disposes the
			// base only when construction failed partway, and the exception still propagates to
			// the caller.
			bool OK=false;
			try
			{
				this.pstrServiceType = pstrServiceType;
				this.pstrControlURL = pstrControlURL;
				OK=true;
			}
			finally
			{
				if(!OK) base.Dispose(true);
			}
		}
	    private void Class_Initialize_Renamed()
	    {
	    }

	    /// <summary>
	    /// Sends two empty lists, a third list holding one vbNullString placeholder, and an empty
	    /// fourth list that the proxy is read back from.
	    /// </summary>
	    public CTOTR64ActionResult GetPersistentData(ref GetPersistentDataResponse pCGetPersistentDataResponse)
	    {
		    CTOTR64ActionResult ActionResult=null;
		    try
		    {
			    StringCollection ArgumentItemsIn= new StringCollection();
			    ArgumentItemsIn.Insert(0, Constants.vbNullString);
			    StringCollection ArgumentItemsRet= new StringCollection();
			    // If the proxy returns null, reading eResult on the next line throws a
			    // NullReferenceException, which the catch below turns into a client-exception
			    // result.
			    ActionResult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, SOAPFunctionNames.INVOKESOAPACTION_GETPERSISTENTDATA, new StringCollection(), new StringCollection(), ArgumentItemsIn, ArgumentItemsRet);
                if(CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ActionResult.eResult) {
                    // 0: NewPersistentData
                    pCGetPersistentDataResponse = new GetPersistentDataResponse();
					// On OK the proxy must have put at least one item in ArgumentItemsRet; if it
					// is empty, the indexer throws ArgumentOutOfRangeException, the catch reports
					// a client exception, and the ref argument stays unchanged.
					pCGetPersistentDataResponse.NewPersistentData = ArgumentItemsRet[0];
                }
		    }
		    catch (Exception exception)
		    {
                // Any failure, whether from the proxy, a null result or an empty return list, ends
                // here; exception.ToString() keeps the type, message and stack trace in
                // strSOAPFaultstring.
                ActionResult = new CTOTR64ActionResult();
			    ActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
			    ActionResult.strSOAPFaultstring = exception.ToString();
		    }
		    return ActionResult;
	    }
	    /// <summary>
	    /// Write-style action: the first list holds one vbNullString placeholder, the second holds
	    /// the value, the last two are empty, and nothing is read back, so the proxy's result is
	    /// returned as is.
	    /// </summary>
	    public CTOTR64ActionResult SetPersistentData (string strPersistentData)
	    {
		    CTOTR64ActionResult ActionResult=null;
		    try
		    {
			    StringCollection ArgumentItemsOut= new StringCollection();
			    ArgumentItemsOut.Insert(0, Constants.vbNullString);
			    StringCollection ArgumentItemsIn= new StringCollection();
			    ArgumentItemsIn.Insert(0, strPersistentData);
			    ActionResult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, SOAPFunctionNames.INVOKESOAPACTION_SETPERSISTENTDATA, ArgumentItemsOut, ArgumentItemsIn, new StringCollection(), new StringCollection());
		    }
		    catch (Exception exception)
		    {
                ActionResult = new CTOTR64ActionResult();
			    ActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
			    ActionResult.strSOAPFaultstring = exception.ToString();
		    }
		    return ActionResult;
	    }

	    /// <summary>
	    /// Same write pattern as SetPersistentData, with the session ID as the single value in the
	    /// second list.
	    /// </summary>
	    public CTOTR64ActionResult ConfigurationStarted (string strNewSessionID)
	    {
		    CTOTR64ActionResult ActionResult=null;
		    try
		    {
			    StringCollection ArgumentItemsOut= new StringCollection();
			    ArgumentItemsOut.Insert(0, Constants.vbNullString);
			    StringCollection ArgumentItemsIn= new StringCollection();
			    ArgumentItemsIn.Insert(0, strNewSessionID);
			    ActionResult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, SOAPFunctionNames.INVOKESOAPACTION_CONFIGURATIONSTARTED, ArgumentItemsOut, ArgumentItemsIn, new StringCollection(), new StringCollection());
		    }
		    catch (Exception exception)
		    {
                ActionResult = new CTOTR64ActionResult();
			    ActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
			    ActionResult.strSOAPFaultstring = exception.ToString();
		    }
		    return ActionResult;
	    }

	    /// <summary>
	    /// Read-style action built like GetPersistentData; on OK the status string is taken from
	    /// index 0 of the return list.
	    /// </summary>
	    public CTOTR64ActionResult ConfigurationFinished (ref ConfigurationFinishedResponse pConfigurationFinishedResponse)
	    {
		    CTOTR64ActionResult ActionResult=null;
		    try
		    {
			    StringCollection ArgumentItemsIn= new StringCollection();
			    ArgumentItemsIn.Insert(0,Constants.vbNullString);
			    StringCollection ArgumentItemsRet= new StringCollection();
			    ActionResult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, SOAPFunctionNames.INVOKESOAPACTION_CONFIGURATIONFINISHED, (new StringCollection()), (new StringCollection()), ArgumentItemsIn, ArgumentItemsRet);
                if(CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ActionResult.eResult) {
                    // 0: NewStatus
                    pConfigurationFinishedResponse = new ConfigurationFinishedResponse();
					pConfigurationFinishedResponse.NewStatus = ArgumentItemsRet[0];
                }
		    }
		    catch (Exception exception)
		    {
                ActionResult = new CTOTR64ActionResult();
			    ActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
			    ActionResult.strSOAPFaultstring = exception.ToString();
		    }
		    return ActionResult;
	    }

	    /// <summary>
	    /// No arguments in any direction: all four lists are empty and only the action's result
	    /// comes back.
	    /// </summary>
	    public CTOTR64ActionResult FactoryReset()
	    {
		    CTOTR64ActionResult ActionResult=null;
		    try
		    {
			    ActionResult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, SOAPFunctionNames.INVOKESOAPACTION_FACTORYRESET, (new StringCollection()), (new StringCollection()), (new StringCollection()), (new StringCollection()));
		    }
		    catch (Exception exception)
		    {
                ActionResult = new CTOTR64ActionResult();
			    ActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
			    ActionResult.strSOAPFaultstring = exception.ToString();
		    }
		    return ActionResult;
	    }

	    /// <summary>
	    /// Built the same way as FactoryReset, with only the action name changed.
	    /// </summary>
	    public CTOTR64ActionResult Reboot()
	    {
		    CTOTR64ActionResult ActionResult=null;
		    try
		    {
			    ActionResult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, SOAPFunctionNames.INVOKESOAPACTION_REBOOT, (new StringCollection()), (new StringCollection()), (new StringCollection()), (new StringCollection()));
		    }
		    catch (Exception exception)
		    {
                ActionResult = new CTOTR64ActionResult();
			    ActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
			    ActionResult.strSOAPFaultstring = exception.ToString();
		    }
		    return ActionResult;
	    }

	    /// <summary>
	    /// Read-style action; on OK the generated UUID is copied from index 0 of the return list
	    /// into a new response object.
	    /// </summary>
	    public CTOTR64ActionResult X_GenerateUUID (ref X_GenerateUUIDResponse pX_GenerateUUIDResponse)
	    {
		    CTOTR64ActionResult ActionResult=null;
		    try
		    {
			    StringCollection ArgumentItemsIn= new StringCollection();
			    ArgumentItemsIn.Insert(0, Constants.vbNullString);
			    StringCollection ArgumentItemsRet= new StringCollection();
			    ActionResult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, SOAPFunctionNames.INVOKESOAPACTION_X_GENERATEUUID, (new StringCollection()), (new StringCollection()), ArgumentItemsIn, ArgumentItemsRet);
                if(CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ActionResult.eResult) {
                    // 0: NewUUID
                    pX_GenerateUUIDResponse = new X_GenerateUUIDResponse();
					pX_GenerateUUIDResponse.NewUUID = ArgumentItemsRet[0];
                }
		    }
		    catch (Exception exception)
		    {
                ActionResult = new CTOTR64ActionResult();
			    ActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
			    ActionResult.strSOAPFaultstring = exception.ToString();
		    }
		    return ActionResult;
	    }

	    /// <summary>
	    /// Read-style action; on OK the configuration file name from index 0 of the return list
	    /// goes into a new response object.
	    /// </summary>
	    public CTOTR64ActionResult GetConfiguration (ref GetConfigurationResponse pCGetConfigurationResponse)
	    {
		    CTOTR64ActionResult ActionResult=null;
		    try
		    {
			    StringCollection ArgumentItemsIn= new StringCollection();
			    ArgumentItemsIn.Insert(0, Constants.vbNullString);
			    StringCollection ArgumentItemsRet= new StringCollection();
			    ActionResult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, SOAPFunctionNames.INVOKESOAPACTION_GETCONFIGURATION, new StringCollection(), new StringCollection(), ArgumentItemsIn, ArgumentItemsRet);
                if(CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == ActionResult.eResult) {
                    // 0: NewConfigurationFilename
                    pCGetConfigurationResponse = new GetConfigurationResponse();
					pCGetConfigurationResponse.NewConfigurationFilename = ArgumentItemsRet[0];
                }
		    }
		    catch (Exception exception)
		    {
                ActionResult = new CTOTR64ActionResult();
			    ActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
			    ActionResult.strSOAPFaultstring = exception.ToString();
		    }
		    return ActionResult;
	    }

	    /// <summary>
	    /// Write-style action with NewConfigFile as the single value in the second list; a null
	    /// value is inserted as it is, because nothing here checks it.
	    /// </summary>
	    public CTOTR64ActionResult SetConfiguration (string NewConfigFile)
	    {
		    CTOTR64ActionResult ActionResult=null;
		    try
		    {
			    StringCollection ArgumentItemsOut= new StringCollection();
			    ArgumentItemsOut.Insert(0, Constants.vbNullString);
			    StringCollection ArgumentItemsIn= new StringCollection();
			    ArgumentItemsIn.Insert(0, NewConfigFile);
			    ActionResult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, SOAPFunctionNames.INVOKESOAPACTION_SETCONFIGURATION, ArgumentItemsOut, ArgumentItemsIn, new StringCollection(), new StringCollection());
		    }
		    catch (Exception exception)
		    {
                ActionResult = new CTOTR64ActionResult();
			    ActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
			    ActionResult.strSOAPFaultstring = exception.ToString();
		    }
		    return ActionResult;
	    }

		#region IDisposable Support
		[HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
            // Both branches pass the same flag on to the base. The explicit managed cleanup runs
            // inside a finally block, so under .NET Framework a thread abort cannot cut it off
            // partway.
            if(disposing) {
				// Call the base
				try
				{
				}
				finally
				{
					base.Dispose(true);
				}
            } else {
                base.Dispose(false);
			}
		}
		#endregion
	}
}
