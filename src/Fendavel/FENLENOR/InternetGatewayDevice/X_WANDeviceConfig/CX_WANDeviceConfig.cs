/*
 * Wraps three SOAP actions of one device service, reading a WAN access mode, setting it together
 * with a SIM card PIN, and reading a mobile device state. Every action packs its argument and
 * output names and values into parallel StringCollections and sends them through the shared proxy,
 * using the control URL and service type stored by the constructor. Exceptions never leave an
 * action: they come back as a client-exception result carrying the exception text, so callers
 * check the result code instead of catching.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.ExceptionServices;
using System.Security;




namespace FENLENOR.InternetGatewayDevice.X_WANDeviceConfig
{
	public sealed class CX_WANDeviceConfig : CDeviceService
	{

		public CX_WANDeviceConfig(String pstrServiceType, String pstrControlURL, CHTTPSOAPWebProxy phttpsoapproxy)
			: base(phttpsoapproxy)
		{
			// The flag turns true only after both values are stored, so the finally block releases
			// the base object if construction fails partway, before the exception leaves the
			// constructor.
			bool bCreationOfObjectSuccess=false;
			try 
			{
				this.pstrServiceType=pstrServiceType;
				this.pstrControlURL=pstrControlURL;

				bCreationOfObjectSuccess=true;
			}
			finally
			{
				if (!bCreationOfObjectSuccess)
				{
					base.Dispose(true);
				}
			}
		}

		private void DisposeLocal()
		{
		}
		/// <summary>
		/// The ref argument is replaced only when the result is ACTIONRESULT_OK, and is otherwise
		/// left as the caller passed it.
		/// </summary>
		public CTOTR64ActionResult GetWANAccessMode(ref GetWANAccessModeResponse pGetWANAccessMode)
		{
			CTOTR64ActionResult eResult=null;

			try 
			{
				StringCollection strcollArgumentNames=new StringCollection();
				StringCollection strcollArgumentValues=new StringCollection();


				StringCollection strcollOutputNames=new StringCollection();
				StringCollection strcollOutputValues=new StringCollection();

				// The single output name asks the proxy for one value, which is then read at index
				// 0.
				strcollOutputNames.Insert(0, "NewWANAccessMode");



				eResult= httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetWANAccessMode", strcollArgumentNames, strcollArgumentValues, strcollOutputNames, strcollOutputValues);
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
				{
					// The ref is replaced before index 0 is read, so an empty value list makes the
					// caller see a new, empty response together with a client-exception result.
					pGetWANAccessMode=new GetWANAccessModeResponse();


					pGetWANAccessMode.NewWANAccessMode=strcollOutputValues[0];


				}
			}
			catch (Exception e)
			{
				// Any exception, including one thrown by the proxy, becomes this result, and its
				// text goes into the fault string.
				eResult=new CTOTR64ActionResult();
				eResult.eResult=CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				eResult.strSOAPFaultstring=e.ToString();
			}


			return eResult;
		}



		public CTOTR64ActionResult SetWANAccessMode(SetWANAccessMode pSetWANAccessMode)
		{
			CTOTR64ActionResult eResult=null;

			try 
			{
				StringCollection strcollArgumentNames=new StringCollection();
				StringCollection strcollArgumentValues=new StringCollection();

				// Insert at 0 puts each new item first, so names end up as NewSIMCardPIN then
				// NewWANAccessMode, and values as PIN then mode; the pairs stay aligned only
				// because both lists are filled in the same order.
				strcollArgumentNames.Insert(0, "NewWANAccessMode");
				strcollArgumentNames.Insert(0, "NewSIMCardPIN");
				strcollArgumentValues.Insert(0, pSetWANAccessMode.NewWANAccessMode);
				strcollArgumentValues.Insert(0, pSetWANAccessMode.NewSIMCardPIN);		
		

				StringCollection strcollOutputNames=new StringCollection();
				StringCollection strcollOutputValues=new StringCollection();



				// No outputs are requested, so the proxy's result is returned unchanged.
				eResult= httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "SetWANAccessMode", strcollArgumentNames, strcollArgumentValues, strcollOutputNames, strcollOutputValues);
			}
			catch (Exception e)
			{
				eResult=new CTOTR64ActionResult();
				eResult.eResult=CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				eResult.strSOAPFaultstring=e.ToString();
			}


			return eResult;
		}



		/// <summary>
		/// pGetalvoZoDeviceState is replaced only on ACTIONRESULT_OK and is otherwise left
		/// unchanged.
		/// </summary>
		public CTOTR64ActionResult GetalvoZoDeviceState(ref GetalvoZoDeviceStateResponse pGetalvoZoDeviceState)
		{
			CTOTR64ActionResult eResult=null;

			try 
			{
				StringCollection strcollArgumentNames=new StringCollection();
				StringCollection strcollArgumentValues=new StringCollection();


				StringCollection strcollOutputNames=new StringCollection();
				StringCollection strcollOutputValues=new StringCollection();

				strcollOutputNames.Insert(0, "NewMobileDeviceState");



				eResult= httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetalvoZoDeviceState", strcollArgumentNames, strcollArgumentValues, strcollOutputNames, strcollOutputValues);
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == eResult.eResult)
				{
					pGetalvoZoDeviceState=new GetalvoZoDeviceStateResponse();


					pGetalvoZoDeviceState.strNewMobileDeviceState=strcollOutputValues[0];


				}
			}
			catch (Exception e)
			{
				eResult=new CTOTR64ActionResult();
				eResult.eResult=CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				eResult.strSOAPFaultstring=e.ToString();
			}


			return eResult;
		}






		#region IDispose interface implementation 

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			// When not disposing, only the base class is told, and local cleanup is skipped.
			if (!disposing)
			{
				base.Dispose(false);
				return;
			}


			try 
			{
				DisposeLocal();
			}
			finally 
			{
				// Being in finally, the base class is disposed even if DisposeLocal throws.
				base.Dispose(true);		// !!! Crucial - call Dispose() on base class !!!
			}
		}

		#endregion // IDispose interface implementation 

	}	// class CX_WANDeviceConfig
}
