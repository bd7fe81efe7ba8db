/*
 * Wraps a DSL interface configuration service behind a SOAP proxy, and defines a response type
 * that holds sixteen counters. Each action method follows the same path. It builds request
 * name/value lists and response name lists, calls the proxy's InvokeSOAPMessage with the stored
 * control URL and service type, and converts the returned strings by position into a new result
 * object. Only on ACTIONRESULT_OK is the caller's ref argument replaced. Every exception,
 * including a failed string conversion, is folded into a returned result marked
 * ACTIONRESULT_CLIENTEXCEPTION. The service class keeps no state of its own beyond the two strings
 * set in the constructor.
 */
using System.Collections.Specialized;
using System;
using System.ComponentModel;

namespace FENLENOR.WANDevice.WANDSLInterfaceConfig
{
	/// <summary>
	/// Holds the sixteen counters returned by GetStatisticsHistoryLast24Hours, filled in the same
	/// order the method requests them. The object is created only after the action succeeds.
	/// </summary>
	public sealed class GetStatisticsHistoryLast24HoursResponse : System.IDisposable
	{
			[DefaultValueAttribute("")]
			[Category("NewStatisticsTotal")]
		public uint NewSyncs
		{
			get
			{
				return uNewSyncs;
			}
			set
			{
				uNewSyncs = value;
			}
		}
		
			[DefaultValueAttribute("")]
			[Category("NewStatisticsTotal")]
		public uint NewReceiveBlocks
		{
			get
			{
				return uNewReceiveBlocks;
			}
			set
			{
				uNewReceiveBlocks = value;
			}
		}
		
			[DefaultValueAttribute("")]
			[Category("NewStatisticsTotal")]
		public uint NewTransmitBlocks
		{
			get
			{
				return uNewTransmitBlocks;
			}
			set
			{
				uNewTransmitBlocks = value;
			}
		}
		
			[DefaultValueAttribute("")]
			[Category("NewStatisticsTotal")]
		public uint NewCellDelin
		{
			get
			{
				return uNewCellDelin;
			}
			set
			{
				uNewCellDelin = value;
			}
		}
		
			[DefaultValueAttribute("")]
			[Category("NewStatisticsTotal")]
		public uint NewLinkRetrain
		{
			get
			{
				return uNewLinkRetrain;
			}
			set
			{
				uNewLinkRetrain = value;
			}
		}
		
			[DefaultValueAttribute("")]
			[Category("NewStatisticsTotal")]
		public uint NewInitErrors
		{
			get
			{
				return uNewInitErrors;
			}
			set
			{
				uNewInitErrors = value;
			}
		}
		
			[DefaultValueAttribute("")]
			[Category("NewStatisticsTotal")]
		public uint NewInitTimeouts
		{
			get
			{
				return uNewInitTimeouts;
			}
			set
			{
				uNewInitTimeouts = value;
			}
		}
		
			[DefaultValueAttribute("")]
			[Category("NewStatisticsTotal")]
		public uint NewLossOfFraming
		{
			get
			{
				return uNewLossOfFraming;
			}
			set
			{
				uNewLossOfFraming = value;
			}
		}
		
			[DefaultValueAttribute("")]
			[Category("NewStatisticsTotal")]
		public uint NewErroredSecs
		{
			get
			{
				return uNewErroredSecs;
			}
			set
			{
				uNewErroredSecs = value;
			}
		}
		
			[DefaultValueAttribute("")]
			[Category("NewStatisticsTotal")]
		public uint NewSeverelyErroredSecs
		{
			get
			{
				return uNewSeverelyErroredSecs;
			}
			set
			{
				uNewSeverelyErroredSecs = value;
			}
		}
		
			[DefaultValueAttribute("")]
			[Category("NewStatisticsTotal")]
		public uint NewFECErrors
		{
			get
			{
				return uNewFECErrors;
			}
			set
			{
				uNewFECErrors = value;
			}
		}
		
			[DefaultValueAttribute("")]
			[Category("NewStatisticsTotal")]
		public uint NewATUCFECErrors
		{
			get
			{
				return uNewATUCFECErrors;
			}
			set
			{
				uNewATUCFECErrors = value;
			}
		}
		
			[DefaultValueAttribute("")]
			[Category("NewStatisticsTotal")]
		public uint NewHECErrors
		{
			get
			{
				return uNewHECErrors;
			}
			set
			{
				uNewHECErrors = value;
			}
		}
		
			[DefaultValueAttribute("")]
			[Category("NewStatisticsTotal")]
		public uint NewATUCHECErrors
		{
			get
			{
				return uNewATUCHECErrors;
			}
			set
			{
				uNewATUCHECErrors = value;
			}
		}
		
			[DefaultValueAttribute("")]
			[Category("NewStatisticsTotal")]
		public uint NewCRCErrors
		{
			get
			{
				return uNewCRCErrors;
			}
			set
			{
				uNewCRCErrors = value;
			}
		}
		
			[DefaultValueAttribute("")]
			[Category("NewStatisticsTotal")]
		public uint NewATUCCRCErrors
		{
			get
			{
				return uNewATUCCRCErrors;
			}
			set
			{
				uNewATUCCRCErrors = value;
			}
		}

		/// <summary>
		/// Backing fields default to 0, so any counter not assigned by the filling method reads as
		/// zero.
		/// </summary>
		private uint uNewSyncs;

		private uint uNewReceiveBlocks;

		private uint uNewTransmitBlocks;

		private uint uNewCellDelin;

		private uint uNewLinkRetrain;

		private uint uNewInitErrors;

		private uint uNewInitTimeouts;

		private uint uNewLossOfFraming;

		private uint uNewErroredSecs;

		private uint uNewSeverelyErroredSecs;

		private uint uNewFECErrors;

		private uint uNewATUCFECErrors;

		private uint uNewHECErrors;

		private uint uNewATUCHECErrors;

		private uint uNewCRCErrors;

		private uint uNewATUCCRCErrors;
		
		public GetStatisticsHistoryLast24HoursResponse()
		{
		}
		
		private void DisposeManaged()
		{
		}
		
		/// <summary>
		/// Only the true path does anything. DisposeManaged is empty, so disposing this holder
		/// changes no state.
		/// </summary>
		protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool bDisposing)
		{
			if (bDisposing)
			{
				this.DisposeManaged();
			}
		}
		
		/// <summary>
		/// The usual pattern: managed cleanup runs through Dispose(true), then the runtime is told
		/// not to run a finalizer for this object.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Each public action returns a result object and never throws out of the method. The try/catch
	/// in every action turns exceptions into ACTIONRESULT_CLIENTEXCEPTION.
	/// </summary>
	public sealed class CWANDSLInterfaceConfig : CDeviceService
	{
		/// <summary>
		/// The done flag tells the finally whether the assignments finished. If they did not, the
		/// base is disposed before the exception propagates, so a failed construction does not
		/// leave the base undisposed.
		/// </summary>
		public CWANDSLInterfaceConfig(string pstrServiceType, string pstrControlURL, CHTTPSOAPWebProxy phttpsoapproxy) : base(phttpsoapproxy)
		{
			bool done = false;

			try
			{
				this.pstrServiceType = pstrServiceType;
				this.pstrControlURL = pstrControlURL;

				done = true;
			}
			finally
			{
				if (!done)
				{
					base.Dispose(true);
				}
			}
		}
		
		private void DisposeManaged()
		{
		}
		
		/// <summary>
		/// Sends one input argument and reads nothing back, so both response collections passed to
		/// the proxy are empty.
		/// </summary>
		public CTOTR64ActionResult SetEnable([System.Runtime.InteropServices.In()][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool bNewEnable)
		{
			bool bTrue = true;

			CTOTR64ActionResult pActionResult;
			pActionResult = null;

			try
			{
				StringCollection pstrListRequestParameterValues;

				StringCollection pstrListRequestParameterNames = new StringCollection();

				pstrListRequestParameterNames.Insert(0, "NewEnable");

				pstrListRequestParameterValues = new StringCollection();

				// The boolean goes out as "1" or "0": true gives "1", false gives "0". The name
				// and value lists each hold one entry at index 0, keeping them paired.
				if (bTrue == bNewEnable) { pstrListRequestParameterValues.Insert(0, "1"); }
				else { pstrListRequestParameterValues.Insert(0, "0"); }

				// The proxy's result is returned as is, whatever its eResult. Only exceptions
				// thrown here are replaced.
				pActionResult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "SetEnable", pstrListRequestParameterNames, pstrListRequestParameterValues, new StringCollection(), new StringCollection());
			}
			catch (System.Exception exception)
			{
				pActionResult = new CTOTR64ActionResult();

				pActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				pActionResult.strSOAPFaultstring = exception.ToString();
			}

			return pActionResult;
		}
		
		/// <summary>
		/// Requests fourteen values and converts each one by the position its name was inserted at.
		/// If the names are reordered, the reads below must be changed to match.
		/// </summary>
		public CTOTR64ActionResult GetInfo([System.Runtime.InteropServices.In()][System.Runtime.InteropServices.Out()]ref CInfo pWANDSLInterfaceConfigInfo)
		{
			StringCollection pstrListResponseParameterValues;

			StringCollection pstrListResponseParameterNames;

			CTOTR64ActionResult pActionResult;
			pActionResult = null;

			try
			{
				pstrListResponseParameterNames = new StringCollection();

				// Indexes 0 to 13 here match the indexes read below. For example, index 6 is read
				// with ToInt32 as the upstream noise margin.
				pstrListResponseParameterNames.Insert(0, "NewEnable");

				pstrListResponseParameterNames.Insert(1, "NewStatus");

				pstrListResponseParameterNames.Insert(2, "NewUpstreamCurrRate");

				pstrListResponseParameterNames.Insert(3, "NewDownstreamCurrRate");

				pstrListResponseParameterNames.Insert(4, "NewUpstreamMaxRate");

				pstrListResponseParameterNames.Insert(5, "NewDownstreamMaxRate");

				pstrListResponseParameterNames.Insert(6, "NewUpstreamNoiseMargin");

				pstrListResponseParameterNames.Insert(7, "NewDownstreamNoiseMargin");

				pstrListResponseParameterNames.Insert(8, "NewUpstreamAttenuation");

				pstrListResponseParameterNames.Insert(9, "NewDownstreamAttenuation");

				pstrListResponseParameterNames.Insert(10, "NewUpstreamPower");

				pstrListResponseParameterNames.Insert(11, "NewDownstreamPower");

				pstrListResponseParameterNames.Insert(12, "NewATURVendor");

				pstrListResponseParameterNames.Insert(13, "NewATURCountry");

				pstrListResponseParameterValues = new StringCollection();

				// No request arguments. The response values collection is read by position after
				// the call.
				pActionResult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetInfo", new StringCollection(), new StringCollection(), pstrListResponseParameterNames, pstrListResponseParameterValues);

				// A non-OK result skips all conversion and leaves the caller's object untouched.
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
				{
					// The ref argument is replaced before any conversion runs. If a later Convert
					// call throws, the caller ends up with a new object filled only up to that
					// field, along with a CLIENTEXCEPTION result.
					pWANDSLInterfaceConfigInfo = new CInfo();

					bool bTrue = true;
					// NewEnable is false only for the exact string "0". "1", "true", an empty
					// string or any other text all give true, because Equals is an ordinal,
					// case-sensitive match.
					pWANDSLInterfaceConfigInfo.NewEnable = bTrue != pstrListResponseParameterValues[0].Equals("0");

					pWANDSLInterfaceConfigInfo.NewStatus = pstrListResponseParameterValues[1];

					// Convert.ToUInt32 throws FormatException on non-numeric text and
					// OverflowException on negatives or values above 4294967295. For example, "-1"
					// or "4294967296" ends in ACTIONRESULT_CLIENTEXCEPTION.
					uint uUpstreamCurrRate = System.Convert.ToUInt32(pstrListResponseParameterValues[2]);
					pWANDSLInterfaceConfigInfo.NewUpstreamCurrRate = uUpstreamCurrRate;

					uint uDownstreamCurrRate = System.Convert.ToUInt32(pstrListResponseParameterValues[3]);
					pWANDSLInterfaceConfigInfo.NewDownstreamCurrRate = uDownstreamCurrRate;

					uint uUpstreamMaxRate = System.Convert.ToUInt32(pstrListResponseParameterValues[4]);
					pWANDSLInterfaceConfigInfo.NewUpstreamMaxRate = uUpstreamMaxRate;

					uint uDownstreamMaxRate = System.Convert.ToUInt32(pstrListResponseParameterValues[5]);
					pWANDSLInterfaceConfigInfo.NewDownstreamMaxRate = uDownstreamMaxRate;

					// Noise margin, attenuation and power are parsed as signed Int32, so a value
					// such as "-35" converts to -35 instead of failing as it would with ToUInt32.
					int iUpstreamNoiseMargin = System.Convert.ToInt32(pstrListResponseParameterValues[6]);
					pWANDSLInterfaceConfigInfo.NewUpstreamNoiseMargin = iUpstreamNoiseMargin;

					int iDownstreamNoiseMargin = System.Convert.ToInt32(pstrListResponseParameterValues[7]);
					pWANDSLInterfaceConfigInfo.NewDownstreamNoiseMargin = iDownstreamNoiseMargin;

					int iUpstreamAttenuation = System.Convert.ToInt32(pstrListResponseParameterValues[8]);
					pWANDSLInterfaceConfigInfo.NewUpstreamAttenuation = iUpstreamAttenuation;

					int iDownstreamAttenuation = System.Convert.ToInt32(pstrListResponseParameterValues[9]);
					pWANDSLInterfaceConfigInfo.NewDownstreamAttenuation = iDownstreamAttenuation;

					int iUpstreamPower = System.Convert.ToInt32(pstrListResponseParameterValues[10]);
					pWANDSLInterfaceConfigInfo.NewUpstreamPower = iUpstreamPower;

					int iDownstreamPower = System.Convert.ToInt32(pstrListResponseParameterValues[11]);
					pWANDSLInterfaceConfigInfo.NewDownstreamPower = iDownstreamPower;

					// Vendor is copied as the raw string without conversion, so no format error
					// can arise here.
					pWANDSLInterfaceConfigInfo.NewATURVendor = pstrListResponseParameterValues[12];

					// Country is parsed as unsigned. A non-numeric value throws and turns the
					// whole call into ACTIONRESULT_CLIENTEXCEPTION.
					uint uATURCountry = System.Convert.ToUInt32(pstrListResponseParameterValues[13]);
					pWANDSLInterfaceConfigInfo.NewATURCountry = uATURCountry;
				}
			}
			catch (System.Exception exception)
			{
				// Any exception from the proxy call, an index read or a conversion lands here. The
				// exception text goes into strSOAPFaultstring for the caller to inspect.
				pActionResult = new CTOTR64ActionResult();

				pActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				pActionResult.strSOAPFaultstring = exception.ToString();
			}

			return pActionResult;
		}
		
		/// <summary>
		/// Reads fifteen cumulative counters. The list has no sync count, so every index here is
		/// one lower than the same counter in the two Last24Hours methods.
		/// </summary>
		public CTOTR64ActionResult GetStatisticsTotal([System.Runtime.InteropServices.In()][System.Runtime.InteropServices.Out()]ref CStatisticsTotal pWANDSLInterfaceConfigStatisticsTotal)
		{
			StringCollection pstrListResponseParameterValues;

			StringCollection pstrListResponseParameterNames;

			CTOTR64ActionResult pActionResult;
			pActionResult = null;

			try
			{
				pstrListResponseParameterNames = new StringCollection();

				// Position 0 is NewReceiveBlocks here, while the Last24Hours methods put NewSyncs
				// at 0. For example, NewCRCErrors sits at 13 here but at 14 there.
				pstrListResponseParameterNames.Insert(0, "NewReceiveBlocks");

				pstrListResponseParameterNames.Insert(1, "NewTransmitBlocks");

				pstrListResponseParameterNames.Insert(2, "NewCellDelin");

				pstrListResponseParameterNames.Insert(3, "NewLinkRetrain");

				pstrListResponseParameterNames.Insert(4, "NewInitErrors");

				pstrListResponseParameterNames.Insert(5, "NewInitTimeouts");

				pstrListResponseParameterNames.Insert(6, "NewLossOfFraming");

				pstrListResponseParameterNames.Insert(7, "NewErroredSecs");

				pstrListResponseParameterNames.Insert(8, "NewSeverelyErroredSecs");

				pstrListResponseParameterNames.Insert(9, "NewFECErrors");

				pstrListResponseParameterNames.Insert(10, "NewATUCFECErrors");

				pstrListResponseParameterNames.Insert(11, "NewHECErrors");

				pstrListResponseParameterNames.Insert(12, "NewATUCHECErrors");

				pstrListResponseParameterNames.Insert(13, "NewCRCErrors");

				pstrListResponseParameterNames.Insert(14, "NewATUCCRCErrors");

				pstrListResponseParameterValues = new StringCollection();

				// No input arguments. The fifteen response names tell the proxy which outputs are
				// expected.
				pActionResult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetStatisticsTotal", new StringCollection(), new StringCollection(), pstrListResponseParameterNames, pstrListResponseParameterValues);

				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
				{
					// Created before the conversions, so a failed parse leaves the caller holding
					// a partly filled object.
					pWANDSLInterfaceConfigStatisticsTotal = new CStatisticsTotal();

					// Every counter is parsed with ToUInt32, so a value outside 0..4294967295
					// fails the whole call.
					uint uReceiveBlocks = System.Convert.ToUInt32(pstrListResponseParameterValues[0]);
					pWANDSLInterfaceConfigStatisticsTotal.NewReceiveBlocks = uReceiveBlocks;

					uint uTransmitBlocks = System.Convert.ToUInt32(pstrListResponseParameterValues[1]);
					pWANDSLInterfaceConfigStatisticsTotal.NewTransmitBlocks = uTransmitBlocks;

					uint uCellDelin = System.Convert.ToUInt32(pstrListResponseParameterValues[2]);
					pWANDSLInterfaceConfigStatisticsTotal.NewCellDelin = uCellDelin;

					uint uLinkRetrain = System.Convert.ToUInt32(pstrListResponseParameterValues[3]);
					pWANDSLInterfaceConfigStatisticsTotal.NewLinkRetrain = uLinkRetrain;

					uint uInitErrors = System.Convert.ToUInt32(pstrListResponseParameterValues[4]);
					pWANDSLInterfaceConfigStatisticsTotal.NewInitErrors = uInitErrors;

					uint uInitTimeouts = System.Convert.ToUInt32(pstrListResponseParameterValues[5]);
					pWANDSLInterfaceConfigStatisticsTotal.NewInitTimeouts = uInitTimeouts;

					uint uLossOfFraming = System.Convert.ToUInt32(pstrListResponseParameterValues[6]);
					pWANDSLInterfaceConfigStatisticsTotal.NewLossOfFraming = uLossOfFraming;

					uint uErroredSecs = System.Convert.ToUInt32(pstrListResponseParameterValues[7]);
					pWANDSLInterfaceConfigStatisticsTotal.NewErroredSecs = uErroredSecs;

					uint uSeverelyErroredSecs = System.Convert.ToUInt32(pstrListResponseParameterValues[8]);
					pWANDSLInterfaceConfigStatisticsTotal.NewSeverelyErroredSecs = uSeverelyErroredSecs;

					uint uFECErrors = System.Convert.ToUInt32(pstrListResponseParameterValues[9]);
					pWANDSLInterfaceConfigStatisticsTotal.NewFECErrors = uFECErrors;

					uint uATUCFECErrors = System.Convert.ToUInt32(pstrListResponseParameterValues[10]);
					pWANDSLInterfaceConfigStatisticsTotal.NewATUCFECErrors = uATUCFECErrors;

					uint uHECErrors = System.Convert.ToUInt32(pstrListResponseParameterValues[11]);
					pWANDSLInterfaceConfigStatisticsTotal.NewHECErrors = uHECErrors;

					uint uATUCHECErrors = System.Convert.ToUInt32(pstrListResponseParameterValues[12]);
					pWANDSLInterfaceConfigStatisticsTotal.NewATUCHECErrors = uATUCHECErrors;

					uint uCRCErrors = System.Convert.ToUInt32(pstrListResponseParameterValues[13]);
					pWANDSLInterfaceConfigStatisticsTotal.NewCRCErrors = uCRCErrors;

					uint uATUCCRCErrors = System.Convert.ToUInt32(pstrListResponseParameterValues[14]);
					pWANDSLInterfaceConfigStatisticsTotal.NewATUCCRCErrors = uATUCCRCErrors;
				}
			}
			catch (System.Exception exception)
			{
				// Converts any thrown exception into a result object, so this method never throws
				// to its caller.
				pActionResult = new CTOTR64ActionResult();

				pActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				pActionResult.strSOAPFaultstring = exception.ToString();
			}

			return pActionResult;
		}
		
		/// <summary>
		/// Same shape as GetStatisticsTotal with NewSyncs added at index 0, giving sixteen values
		/// at indexes 0 to 15.
		/// </summary>
		public CTOTR64ActionResult GetStatisticsLast24Hours(ref GetStatisticsLast24HoursResponse pGetStatisticsLast24Hours)
		{
			StringCollection pstrListResponseParameterValues;

			StringCollection pstrListResponseParameterNames;

			CTOTR64ActionResult pActionResult;
			pActionResult = null;

			try
			{
				pstrListResponseParameterNames = new StringCollection();

				// Because NewSyncs takes index 0, each following counter shifts one place.
				// NewReceiveBlocks is at 1 and NewATUCCRCErrors at 15, and the reads below use the
				// same numbers.
				pstrListResponseParameterNames.Insert(0, "NewSyncs");

				pstrListResponseParameterNames.Insert(1, "NewReceiveBlocks");

				pstrListResponseParameterNames.Insert(2, "NewTransmitBlocks");

				pstrListResponseParameterNames.Insert(3, "NewCellDelin");

				pstrListResponseParameterNames.Insert(4, "NewLinkRetrain");

				pstrListResponseParameterNames.Insert(5, "NewInitErrors");

				pstrListResponseParameterNames.Insert(6, "NewInitTimeouts");

				pstrListResponseParameterNames.Insert(7, "NewLossOfFraming");

				pstrListResponseParameterNames.Insert(8, "NewErroredSecs");

				pstrListResponseParameterNames.Insert(9, "NewSeverelyErroredSecs");

				pstrListResponseParameterNames.Insert(10, "NewFECErrors");

				pstrListResponseParameterNames.Insert(11, "NewATUCFECErrors");

				pstrListResponseParameterNames.Insert(12, "NewHECErrors");

				pstrListResponseParameterNames.Insert(13, "NewATUCHECErrors");

				pstrListResponseParameterNames.Insert(14, "NewCRCErrors");

				pstrListResponseParameterNames.Insert(15, "NewATUCCRCErrors");

				pstrListResponseParameterValues = new StringCollection();

				// Sends no request arguments and expects the sixteen named outputs in the response
				// values list.
				pActionResult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetStatisticsLast24Hours", new StringCollection(), new StringCollection(), pstrListResponseParameterNames, pstrListResponseParameterValues);

				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
				{
					// Replaced only on ACTIONRESULT_OK, and before parsing, so a conversion error
					// can leave it partly set.
					pGetStatisticsLast24Hours = new GetStatisticsLast24HoursResponse();

					// Index 0 holds the sync count here, matching the first name inserted above.
					uint uSyncs = System.Convert.ToUInt32(pstrListResponseParameterValues[0]);
					pGetStatisticsLast24Hours.NewSyncs = uSyncs;

					uint uReceiveBlocks = System.Convert.ToUInt32(pstrListResponseParameterValues[1]);
					pGetStatisticsLast24Hours.NewReceiveBlocks = uReceiveBlocks;

					uint uTransmitBlocks = System.Convert.ToUInt32(pstrListResponseParameterValues[2]);
					pGetStatisticsLast24Hours.NewTransmitBlocks = uTransmitBlocks;

					uint uCellDelin = System.Convert.ToUInt32(pstrListResponseParameterValues[3]);
					pGetStatisticsLast24Hours.NewCellDelin = uCellDelin;

					uint uLinkRetrain = System.Convert.ToUInt32(pstrListResponseParameterValues[4]);
					pGetStatisticsLast24Hours.NewLinkRetrain = uLinkRetrain;

					uint uInitErrors = System.Convert.ToUInt32(pstrListResponseParameterValues[5]);
					pGetStatisticsLast24Hours.NewInitErrors = uInitErrors;

					uint uInitTimeouts = System.Convert.ToUInt32(pstrListResponseParameterValues[6]);
					pGetStatisticsLast24Hours.NewInitTimeouts = uInitTimeouts;

					uint uLossOfFraming = System.Convert.ToUInt32(pstrListResponseParameterValues[7]);
					pGetStatisticsLast24Hours.NewLossOfFraming = uLossOfFraming;

					uint uErroredSecs = System.Convert.ToUInt32(pstrListResponseParameterValues[8]);
					pGetStatisticsLast24Hours.NewErroredSecs = uErroredSecs;

					uint uSeverelyErroredSecs = System.Convert.ToUInt32(pstrListResponseParameterValues[9]);
					pGetStatisticsLast24Hours.NewSeverelyErroredSecs = uSeverelyErroredSecs;

					uint uFECErrors = System.Convert.ToUInt32(pstrListResponseParameterValues[10]);
					pGetStatisticsLast24Hours.NewFECErrors = uFECErrors;

					uint uATUCFECErrors = System.Convert.ToUInt32(pstrListResponseParameterValues[11]);
					pGetStatisticsLast24Hours.NewATUCFECErrors = uATUCFECErrors;

					uint uHECErrors = System.Convert.ToUInt32(pstrListResponseParameterValues[12]);
					pGetStatisticsLast24Hours.NewHECErrors = uHECErrors;

					uint uATUCHECErrors = System.Convert.ToUInt32(pstrListResponseParameterValues[13]);
					pGetStatisticsLast24Hours.NewATUCHECErrors = uATUCHECErrors;

					uint uCRCErrors = System.Convert.ToUInt32(pstrListResponseParameterValues[14]);
					pGetStatisticsLast24Hours.NewCRCErrors = uCRCErrors;

					uint uATUCCRCErrors = System.Convert.ToUInt32(pstrListResponseParameterValues[15]);
					pGetStatisticsLast24Hours.NewATUCCRCErrors = uATUCCRCErrors;
				}
			}
			catch (System.Exception exception)
			{
				// Exceptions, including index or format errors while reading the sixteen values,
				// are reported through the returned result.
				pActionResult = new CTOTR64ActionResult();

				pActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				pActionResult.strSOAPFaultstring = exception.ToString();
			}

			return pActionResult;
		}
		
		/// <summary>
		/// The only action here that sends an input argument as well as reading a full set of
		/// outputs. The index is sent as its decimal text, and the sixteen counters come back in
		/// the same order as GetStatisticsLast24Hours.
		/// </summary>
		public CTOTR64ActionResult GetStatisticsHistoryLast24Hours(uint NewStatisticsHistoryLast24HourIndex, ref GetStatisticsHistoryLast24HoursResponse pGetStatisticsHistoryLast24Hours)
		{
			StringCollection pstrListRequestParameterValues;

			StringCollection pstrListRequestParameterNames;

			StringCollection pstrListResponseParameterValues;

			StringCollection pstrListResponseParameterNames;

			CTOTR64ActionResult pActionResult;
			pActionResult = null;

			try
			{
				pstrListRequestParameterNames = new StringCollection();

				pstrListRequestParameterNames.Insert(0, "NewStatisticsHistoryLast24HourIndex");

				pstrListRequestParameterValues = new StringCollection();

				// A uint always converts to plain digits, for example 3 becomes "3". No range
				// check is made here, so the device alone decides whether the index is valid.
				pstrListRequestParameterValues.Insert(0, System.Convert.ToString(NewStatisticsHistoryLast24HourIndex));

				// The response names repeat the sixteen from GetStatisticsLast24Hours in the same
				// order. The reads below depend on that order.
				pstrListResponseParameterNames = new StringCollection();

				pstrListResponseParameterNames.Insert(0, "NewSyncs");

				pstrListResponseParameterNames.Insert(1, "NewReceiveBlocks");

				pstrListResponseParameterNames.Insert(2, "NewTransmitBlocks");

				pstrListResponseParameterNames.Insert(3, "NewCellDelin");

				pstrListResponseParameterNames.Insert(4, "NewLinkRetrain");

				pstrListResponseParameterNames.Insert(5, "NewInitErrors");

				pstrListResponseParameterNames.Insert(6, "NewInitTimeouts");

				pstrListResponseParameterNames.Insert(7, "NewLossOfFraming");

				pstrListResponseParameterNames.Insert(8, "NewErroredSecs");

				pstrListResponseParameterNames.Insert(9, "NewSeverelyErroredSecs");

				pstrListResponseParameterNames.Insert(10, "NewFECErrors");

				pstrListResponseParameterNames.Insert(11, "NewATUCFECErrors");

				pstrListResponseParameterNames.Insert(12, "NewHECErrors");

				pstrListResponseParameterNames.Insert(13, "NewATUCHECErrors");

				pstrListResponseParameterNames.Insert(14, "NewCRCErrors");

				pstrListResponseParameterNames.Insert(15, "NewATUCCRCErrors");

				pstrListResponseParameterValues = new StringCollection();

				// Both request and response lists go to the proxy here. The first pair carries the
				// index, the second pair receives the counters.
				pActionResult = httpsoapproxy.InvokeSOAPMessage(pstrControlURL, pstrServiceType, "GetStatisticsHistoryLast24Hours", pstrListRequestParameterNames, pstrListRequestParameterValues, pstrListResponseParameterNames, pstrListResponseParameterValues);

				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
				{
					// Filled in place after creation, so on a parse failure the caller gets a
					// partial object together with a CLIENTEXCEPTION result.
					pGetStatisticsHistoryLast24Hours = new GetStatisticsHistoryLast24HoursResponse();

					uint uSyncs = System.Convert.ToUInt32(pstrListResponseParameterValues[0]);
					pGetStatisticsHistoryLast24Hours.NewSyncs = uSyncs;

					uint uReceiveBlocks = System.Convert.ToUInt32(pstrListResponseParameterValues[1]);
					pGetStatisticsHistoryLast24Hours.NewReceiveBlocks = uReceiveBlocks;

					uint uTransmitBlocks = System.Convert.ToUInt32(pstrListResponseParameterValues[2]);
					pGetStatisticsHistoryLast24Hours.NewTransmitBlocks = uTransmitBlocks;

					uint uCellDelin = System.Convert.ToUInt32(pstrListResponseParameterValues[3]);
					pGetStatisticsHistoryLast24Hours.NewCellDelin = uCellDelin;

					uint uLinkRetrain = System.Convert.ToUInt32(pstrListResponseParameterValues[4]);
					pGetStatisticsHistoryLast24Hours.NewLinkRetrain = uLinkRetrain;

					uint uInitErrors = System.Convert.ToUInt32(pstrListResponseParameterValues[5]);
					pGetStatisticsHistoryLast24Hours.NewInitErrors = uInitErrors;

					uint uInitTimeouts = System.Convert.ToUInt32(pstrListResponseParameterValues[6]);
					pGetStatisticsHistoryLast24Hours.NewInitTimeouts = uInitTimeouts;

					uint uLossOfFraming = System.Convert.ToUInt32(pstrListResponseParameterValues[7]);
					pGetStatisticsHistoryLast24Hours.NewLossOfFraming = uLossOfFraming;

					uint uErroredSecs = System.Convert.ToUInt32(pstrListResponseParameterValues[8]);
					pGetStatisticsHistoryLast24Hours.NewErroredSecs = uErroredSecs;

					uint uSeverelyErroredSecs = System.Convert.ToUInt32(pstrListResponseParameterValues[9]);
					pGetStatisticsHistoryLast24Hours.NewSeverelyErroredSecs = uSeverelyErroredSecs;

					uint uFECErrors = System.Convert.ToUInt32(pstrListResponseParameterValues[10]);
					pGetStatisticsHistoryLast24Hours.NewFECErrors = uFECErrors;

					uint uATUCFECErrors = System.Convert.ToUInt32(pstrListResponseParameterValues[11]);
					pGetStatisticsHistoryLast24Hours.NewATUCFECErrors = uATUCFECErrors;

					uint uHECErrors = System.Convert.ToUInt32(pstrListResponseParameterValues[12]);
					pGetStatisticsHistoryLast24Hours.NewHECErrors = uHECErrors;

					uint uATUCHECErrors = System.Convert.ToUInt32(pstrListResponseParameterValues[13]);
					pGetStatisticsHistoryLast24Hours.NewATUCHECErrors = uATUCHECErrors;

					uint uCRCErrors = System.Convert.ToUInt32(pstrListResponseParameterValues[14]);
					pGetStatisticsHistoryLast24Hours.NewCRCErrors = uCRCErrors;

					uint uATUCCRCErrors = System.Convert.ToUInt32(pstrListResponseParameterValues[15]);
					pGetStatisticsHistoryLast24Hours.NewATUCCRCErrors = uATUCCRCErrors;
				}
			}
			catch (System.Exception exception)
			{
				// Any failure during the request or while reading the counters is returned as
				// ACTIONRESULT_CLIENTEXCEPTION with the exception's full text.
				pActionResult = new CTOTR64ActionResult();

				pActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				pActionResult.strSOAPFaultstring = exception.ToString();
			}

			return pActionResult;
		}
		
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
		protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]bool bDisposing)
		{
			// The true path runs the empty managed cleanup, then always disposes the base through
			// the finally. The false path only disposes the base.
			if (bDisposing)
			{
				try
				{
					this.DisposeManaged();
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
