using System;
using System.Collections.Specialized;
using System.Resources;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;
namespace FENLENOR.InternetGatewayDevice.Layer3Forwarding
{
	/// <summary>
	/// Follows the same pattern as the other services: any exception is returned as
	/// ACTIONRESULT_CLIENTEXCEPTION with the exception text, never thrown. A ref result is replaced
	/// only on ACTIONRESULT_OK.
	/// </summary>
	public sealed class CLayer3Forwarding : CDeviceService
	{
		public CLayer3Forwarding(string pstrServiceType, string pstrControlURL, CHTTPSOAPWebProxy phttpsoapproxy) : base(phttpsoapproxy)
		{
			bool bConstructed = false;
			try
			{
				this.pstrServiceType = pstrServiceType;
				this.pstrControlURL = pstrControlURL;
				bConstructed = true;
			}
			finally
			{
				if (!bConstructed)
				{
					this.Dispose(true);
				}
			}
		}
		private void Dispose_Check()
		{
		}
		/// <summary>
		/// The string is passed on unchanged. Null or empty values are not checked here.
		/// </summary>
		public CTOTR64ActionResult SetDefaultConnectionService(string strNewDefaultConnectionService)
		{
			CTOTR64ActionResult cTOTR64ActionResult = null;
			try
			{
				StringCollection argumentNames = new StringCollection();
				argumentNames.Insert(0, "NewDefaultConnectionService");
				StringCollection argumentValues = new StringCollection();
				argumentValues.Insert(0, strNewDefaultConnectionService);
				cTOTR64ActionResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "SetDefaultConnectionService", argumentNames, argumentValues, new StringCollection(), new StringCollection());
			}
			catch (Exception ex)
			{
				cTOTR64ActionResult = new CTOTR64ActionResult();
				cTOTR64ActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				cTOTR64ActionResult.strSOAPFaultstring = ex.ToString();
			}
			return cTOTR64ActionResult;
		}
		public CTOTR64ActionResult GetDefaultConnectionService(ref GetDefaultConnectionServiceResponse pGetDefaultConnectionServiceResponse)
		{
			CTOTR64ActionResult cTOTR64ActionResult = null;
			try
			{
				StringCollection resultNames = new StringCollection();
				resultNames.Insert(0, "NewDefaultConnectionService");
				StringCollection resultValues = new StringCollection();
				cTOTR64ActionResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetDefaultConnectionService", new StringCollection(), new StringCollection(), resultNames, resultValues);
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == cTOTR64ActionResult.eResult)
				{
					pGetDefaultConnectionServiceResponse = new GetDefaultConnectionServiceResponse();
					pGetDefaultConnectionServiceResponse.NewDefaultConnectionService = resultValues[0];
				}
			}
			catch (Exception ex)
			{
				cTOTR64ActionResult = new CTOTR64ActionResult();
				cTOTR64ActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				cTOTR64ActionResult.strSOAPFaultstring = ex.ToString();
			}
			return cTOTR64ActionResult;
		}
		public CTOTR64ActionResult GetForwardNumberOfEntries(ref GetForwardNumberOfEntriesResponse pGetForwardNumberOfEntriesResponse)
		{
			CTOTR64ActionResult cTOTR64ActionResult = null;
			try
			{
				StringCollection resultNames = new StringCollection();
				resultNames.Insert(0, "NewForwardNumberOfEntries");
				StringCollection resultValues = new StringCollection();
				cTOTR64ActionResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetForwardNumberOfEntries", new StringCollection(), new StringCollection(), resultNames, resultValues);
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == cTOTR64ActionResult.eResult)
				{
					pGetForwardNumberOfEntriesResponse = new GetForwardNumberOfEntriesResponse();
					// Convert.ToUInt16 accepts only 0 to 65535, so "70000" throws. By then the
					// caller's ref already holds the new object with a count of 0.
					pGetForwardNumberOfEntriesResponse.NewForwardNumberOfEntries = Convert.ToUInt16(resultValues[0]);
				}
			}
			catch (Exception ex)
			{
				cTOTR64ActionResult = new CTOTR64ActionResult();
				cTOTR64ActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				cTOTR64ActionResult.strSOAPFaultstring = ex.ToString();
			}
			return cTOTR64ActionResult;
		}
		/// <summary>
		/// The eight argument values must stay at the same indices as their names. A null
		/// NewCForwardingEntry throws when its fields are read and comes back as a client
		/// exception.
		/// </summary>
		public CTOTR64ActionResult AddForwardingEntry(CForwardingEntry NewCForwardingEntry, string strNewType, string strNewGatewayIPAddress, string strNewInterface, int iNewForwardingMetric)
		{
			CTOTR64ActionResult cTOTR64ActionResult = null;
			try
			{
				StringCollection argumentNames = new StringCollection();
				argumentNames.Insert(0, "NewDestIPAddress");
				argumentNames.Insert(1, "NewDestSubnetMask");
				argumentNames.Insert(2, "NewSourceIPAddress");
				argumentNames.Insert(3, "NewSourceSubnetMask");
				argumentNames.Insert(4, "NewType");
				argumentNames.Insert(5, "NewGatewayIPAddress");
				argumentNames.Insert(6, "NewInterface");
				argumentNames.Insert(7, "NewForwardingMetric");
				StringCollection argumentValues = new StringCollection();
				argumentValues.Insert(0, NewCForwardingEntry.NewDestIPAddress);
				argumentValues.Insert(1, NewCForwardingEntry.NewDestSubnetMask);
				argumentValues.Insert(2, NewCForwardingEntry.NewSourceIPAddress);
				argumentValues.Insert(3, NewCForwardingEntry.NewSourceSubnetMask);
				argumentValues.Insert(4, strNewType);
				argumentValues.Insert(5, strNewGatewayIPAddress);
				argumentValues.Insert(6, strNewInterface);
				// The metric is sent as decimal text: 5 becomes "5", -1 becomes "-1".
				argumentValues.Insert(7, Convert.ToString(iNewForwardingMetric));
				cTOTR64ActionResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "AddForwardingEntry", argumentNames, argumentValues, new StringCollection(), new StringCollection());
			}
			catch (Exception ex)
			{
				cTOTR64ActionResult = new CTOTR64ActionResult();
				cTOTR64ActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				cTOTR64ActionResult.strSOAPFaultstring = ex.ToString();
			}
			return cTOTR64ActionResult;
		}
		/// <summary>
		/// Only the destination and source addresses and masks are sent to pick the entry to
		/// delete.
		/// </summary>
		public CTOTR64ActionResult DeleteForwardingEntry(CForwardingEntry NewCForwardingEntry)
		{
			CTOTR64ActionResult cTOTR64ActionResult = null;
			try
			{
				StringCollection argumentNames = new StringCollection();
				argumentNames.Insert(0, "NewDestIPAddress");
				argumentNames.Insert(1, "NewDestSubnetMask");
				argumentNames.Insert(2, "NewSourceIPAddress");
				argumentNames.Insert(3, "NewSourceSubnetMask");
				StringCollection argumentValues = new StringCollection();
				argumentValues.Insert(0, NewCForwardingEntry.NewDestIPAddress);
				argumentValues.Insert(1, NewCForwardingEntry.NewDestSubnetMask);
				argumentValues.Insert(2, NewCForwardingEntry.NewSourceIPAddress);
				argumentValues.Insert(3, NewCForwardingEntry.NewSourceSubnetMask);
				cTOTR64ActionResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "DeleteForwardingEntry", argumentNames, argumentValues, new StringCollection(), new StringCollection());
			}
			catch (Exception ex)
			{
				cTOTR64ActionResult = new CTOTR64ActionResult();
				cTOTR64ActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				cTOTR64ActionResult.strSOAPFaultstring = ex.ToString();
			}
			return cTOTR64ActionResult;
		}
		public CTOTR64ActionResult GetSpecificForwardingEntry(CForwardingEntry NewCForwardingEntry, ref GetSpecificForwardingEntryResponse pGetSpecificForwardingEntryResponse)
		{
			CTOTR64ActionResult cTOTR64ActionResult = null;
			try
			{
				StringCollection argumentNames = new StringCollection();
				argumentNames.Insert(0, "NewDestIPAddress");
				argumentNames.Insert(1, "NewDestSubnetMask");
				argumentNames.Insert(2, "NewSourceIPAddress");
				argumentNames.Insert(3, "NewSourceSubnetMask");
				StringCollection argumentValues = new StringCollection();
				argumentValues.Insert(0, NewCForwardingEntry.NewDestIPAddress);
				argumentValues.Insert(1, NewCForwardingEntry.NewDestSubnetMask);
				argumentValues.Insert(2, NewCForwardingEntry.NewSourceIPAddress);
				argumentValues.Insert(3, NewCForwardingEntry.NewSourceSubnetMask);
				// These result names are in a different order from GetGenericForwardingEntry. The
				// indices read below must follow this list.
				StringCollection resultNames = new StringCollection();
				resultNames.Insert(0, "NewType");
				resultNames.Insert(1, "NewGatewayIPAddress");
				resultNames.Insert(2, "NewInterface");
				resultNames.Insert(3, "NewForwardingMetric");
				resultNames.Insert(4, "NewStatus");
				resultNames.Insert(5, "NewEnable");
				StringCollection resultValues = new StringCollection();
				cTOTR64ActionResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetSpecificForwardingEntry", argumentNames, argumentValues, resultNames, resultValues);
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == cTOTR64ActionResult.eResult)
				{
					// The object is handed over before the metric is parsed. A non-numeric metric
					// leaves NewType, NewGatewayIPAddress and NewInterface set, the rest at
					// defaults, and the result set to ACTIONRESULT_CLIENTEXCEPTION.
					pGetSpecificForwardingEntryResponse = new GetSpecificForwardingEntryResponse();
					pGetSpecificForwardingEntryResponse.NewType = resultValues[0];
					pGetSpecificForwardingEntryResponse.NewGatewayIPAddress = resultValues[1];
					pGetSpecificForwardingEntryResponse.NewInterface = resultValues[2];
					pGetSpecificForwardingEntryResponse.NewForwardMetric = Convert.ToInt32(resultValues[3]);
					pGetSpecificForwardingEntryResponse.NewStatus = resultValues[4];
					// This is true for anything but exactly "0", so "1" and "" both enable.
					if (1 != (resultValues[5].Equals("0") ? 1 : 0))
					{
						pGetSpecificForwardingEntryResponse.NewEnable = true;
					}
					else
					{
						pGetSpecificForwardingEntryResponse.NewEnable = false;
					}
				}
			}
			catch (Exception ex)
			{
				cTOTR64ActionResult = new CTOTR64ActionResult();
				cTOTR64ActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				cTOTR64ActionResult.strSOAPFaultstring = ex.ToString();
			}
			return cTOTR64ActionResult;
		}
		/// <summary>
		/// The uint is sent as decimal text, for example 2 becomes "2".
		/// </summary>
		public CTOTR64ActionResult GetGenericForwardingEntry(uint uiNewForwardNumberOfEntries, ref GetGenericForwardingEntryResponse pGetGenericForwardingEntry)
		{
			CTOTR64ActionResult cTOTR64ActionResult = null;
			try
			{
				StringCollection argumentNames = new StringCollection();
				argumentNames.Insert(0, "NewForwardNumberOfEntries");
				StringCollection argumentValues = new StringCollection();
				argumentValues.Insert(0, Convert.ToString(uiNewForwardNumberOfEntries));
				// There are ten results. Indices 6 to 9 return the addresses that
				// GetSpecificForwardingEntry takes as input instead.
				StringCollection resultNames = new StringCollection();
				resultNames.Insert(0, "NewType");
				resultNames.Insert(1, "NewGatewayIPAddress");
				resultNames.Insert(2, "NewInterface");
				resultNames.Insert(3, "NewForwardingMetric");
				resultNames.Insert(4, "NewStatus");
				resultNames.Insert(5, "NewEnable");
				resultNames.Insert(6, "NewDestIPAddress");
				resultNames.Insert(7, "NewDestSubnetMask");
				resultNames.Insert(8, "NewSourceIPAddress");
				resultNames.Insert(9, "NewSourceSubnetMask");
				StringCollection resultValues = new StringCollection();
				cTOTR64ActionResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetGenericForwardingEntry", argumentNames, argumentValues, resultNames, resultValues);
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == cTOTR64ActionResult.eResult)
				{
					// As in GetSpecificForwardingEntry, a failed metric parse leaves this object
					// partly filled: indices 0 to 2 are set, the rest stay at defaults.
					pGetGenericForwardingEntry = new GetGenericForwardingEntryResponse();
					pGetGenericForwardingEntry.NewType = resultValues[0];
					pGetGenericForwardingEntry.NewGatewayIPAddress = resultValues[1];
					pGetGenericForwardingEntry.NewInterface = resultValues[2];
					int newForwardingMetric = Convert.ToInt32(resultValues[3]);
					pGetGenericForwardingEntry.NewForwardingMetric = newForwardingMetric;
					pGetGenericForwardingEntry.NewStatus = resultValues[4];
					// This is true for anything but exactly "0".
					if (1 != (resultValues[5].Equals("0") ? 1 : 0))
					{
						pGetGenericForwardingEntry.NewEnable = true;
					}
					else
					{
						pGetGenericForwardingEntry.NewEnable = false;
					}
					pGetGenericForwardingEntry.NewDestIPAddress = resultValues[6];
					pGetGenericForwardingEntry.NewDestSubnetMask = resultValues[7];
					pGetGenericForwardingEntry.NewSourceIPAddress = resultValues[8];
					pGetGenericForwardingEntry.NewSourceSubnetMask = resultValues[9];
				}
			}
			catch (Exception ex)
			{
				cTOTR64ActionResult = new CTOTR64ActionResult();
				cTOTR64ActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				cTOTR64ActionResult.strSOAPFaultstring = ex.ToString();
			}
			return cTOTR64ActionResult;
		}
		public CTOTR64ActionResult SetForwardingEntryEnable(CForwardingEntry NewCForwardingEntry, [param: MarshalAs(UnmanagedType.U1)] bool bEnable)
		{
			CTOTR64ActionResult cTOTR64ActionResult = null;
			try
			{
				StringCollection argumentNames = new StringCollection();
				argumentNames.Insert(0, "NewDestIPAddress");
				argumentNames.Insert(1, "NewDestSubnetMask");
				argumentNames.Insert(2, "NewSourceIPAddress");
				argumentNames.Insert(3, "NewSourceSubnetMask");
				argumentNames.Insert(4, "NewEnable");
				StringCollection argumentValues = new StringCollection();
				argumentValues.Insert(0, NewCForwardingEntry.NewDestIPAddress);
				argumentValues.Insert(1, NewCForwardingEntry.NewDestSubnetMask);
				argumentValues.Insert(2, NewCForwardingEntry.NewSourceIPAddress);
				argumentValues.Insert(3, NewCForwardingEntry.NewSourceSubnetMask);
				// The enable flag follows the four address fields at index 4, sent as "1" or "0".
				bool bTrue = true;
				if (bTrue == bEnable)
				{
					argumentValues.Insert(4, "1");
				}
				else
				{
					argumentValues.Insert(4, "0");
				}
				cTOTR64ActionResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "SetForwardingEntryEnable", argumentNames, argumentValues, new StringCollection(), new StringCollection());
			}
			catch (Exception ex)
			{
				cTOTR64ActionResult = new CTOTR64ActionResult();
				cTOTR64ActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				cTOTR64ActionResult.strSOAPFaultstring = ex.ToString();
			}
			return cTOTR64ActionResult;
		}
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([param: MarshalAs(UnmanagedType.U1)] bool bDispose)
		{
			if (bDispose)
			{
				try
				{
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
