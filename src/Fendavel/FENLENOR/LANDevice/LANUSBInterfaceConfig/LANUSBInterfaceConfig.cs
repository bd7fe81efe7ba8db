using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Resources;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;
namespace FENLENOR.LANDevice.LANUSBInterfaceConfig
{
	/// <summary>
	/// Holder filled by GetInfo. Every value except NewEnable is stored exactly as the router sent
	/// it, with no parsing or checks.
	/// </summary>
	public sealed class CInfo : IDisposable
	{
		private bool m_bNewEnable;
		private string m_strNewStatus;
		private string m_strNewMACAddress;
		private string m_strNewType;
		private string m_strNewRate;
		private string m_strNewPower;
		private string m_strNewStandard;
		[Category("NewInfo"), DefaultValue("")]
		public bool NewEnable
		{
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_bNewEnable = value;
			}
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_bNewEnable;
			}
		}
		[Category("NewInfo"), DefaultValue("")]
		public string NewStatus
		{
			get
			{
				return m_strNewStatus;
			}
			set
			{
				m_strNewStatus = value;
			}
		}
		[Category("NewInfo"), DefaultValue("")]
		public string NewMACAddress
		{
			get
			{
				return m_strNewMACAddress;
			}
			set
			{
				m_strNewMACAddress = value;
			}
		}
		[Category("NewInfo"), DefaultValue("")]
		public string NewType
		{
			get
			{
				return m_strNewType;
			}
			set
			{
				m_strNewType = value;
			}
		}
		[Category("NewInfo"), DefaultValue("")]
		public string NewRate
		{
			get
			{
				return m_strNewRate;
			}
			set
			{
				m_strNewRate = value;
			}
		}
		[Category("NewInfo"), DefaultValue("")]
		public string NewPower
		{
			get
			{
				return m_strNewPower;
			}
			set
			{
				m_strNewPower = value;
			}
		}
		[Category("NewInfo"), DefaultValue("")]
		public string NewStandard
		{
			get
			{
				return m_strNewStandard;
			}
			set
			{
				m_strNewStandard = value;
			}
		}
		private void Dispose_Check()
		{
		}
		protected void Dispose([param: MarshalAs(UnmanagedType.U1)] bool bDispose)
		{
			if (bDispose)
			{
				this.Dispose_Check();
			}
		}
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
namespace FENLENOR.LANDevice.LANUSBInterfaceConfig
{
	/// <summary>
	/// Counters filled by GetStatistics. A reported value that does not fit a uint never gets here,
	/// because the parse fails first.
	/// </summary>
	public sealed class CStatistics : IDisposable
	{
		private uint m_uiNewBytesSent;
		private uint m_uiNewBytesReceived;
		private uint m_uiNewCellsSent;
		private uint m_uiNewCellsReceived;
		[Category("NewStatistics"), DefaultValue("")]
		public uint NewBytesSent
		{
			get
			{
				return m_uiNewBytesSent;
			}
			set
			{
				m_uiNewBytesSent = value;
			}
		}
		[Category("NewStatistics"), DefaultValue("")]
		public uint NewBytesReceived
		{
			get
			{
				return m_uiNewBytesReceived;
			}
			set
			{
				m_uiNewBytesReceived = value;
			}
		}
		[Category("NewStatistics"), DefaultValue("")]
		public uint NewCellsSent
		{
			get
			{
				return m_uiNewCellsSent;
			}
			set
			{
				m_uiNewCellsSent = value;
			}
		}
		[Category("NewStatistics"), DefaultValue("")]
		public uint NewCellsReceived
		{
			get
			{
				return m_uiNewCellsReceived;
			}
			set
			{
				m_uiNewCellsReceived = value;
			}
		}
		private void Dispose_Check()
		{
		}
		protected void Dispose([param: MarshalAs(UnmanagedType.U1)] bool bDispose)
		{
			if (bDispose)
			{
				this.Dispose_Check();
			}
		}
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
namespace FENLENOR.LANDevice.LANUSBInterfaceConfig
{
	/// <summary>
	/// Every action here returns a CTOTR64ActionResult and does not throw. Any exception becomes
	/// ACTIONRESULT_CLIENTEXCEPTION, with the full exception text in strSOAPFaultstring.
	/// </summary>
	public sealed class CLANUSBInterfaceConfig : CDeviceService
	{
		public CLANUSBInterfaceConfig(string pstrServiceType, string pstrControlURL, CHTTPSOAPWebProxy phttpsoapproxy) : base(phttpsoapproxy)
		{
			// bConstructed becomes true only after both fields are set, so Dispose(true) runs only
			// when one of those assignments throws.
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
		public CTOTR64ActionResult SetEnable(bool bNewEnable)
		{
			CTOTR64ActionResult cTOTR64ActionResult = null;
			try
			{
				StringCollection argumentNames = new StringCollection();
				argumentNames.Insert(0, "NewEnable");
				StringCollection argumentValues = new StringCollection();
				// The flag is sent to the router as "1" or "0".
				bool bTrue = true;
				if (bTrue == bNewEnable)
				{
					argumentValues.Insert(0, "1");
				}
				else
				{
					argumentValues.Insert(0, "0");
				}
				cTOTR64ActionResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "SetEnable", argumentNames, argumentValues, new StringCollection(), new StringCollection());
			}
			catch (Exception ex)
			{
				cTOTR64ActionResult = new CTOTR64ActionResult();
				cTOTR64ActionResult.eResult = CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION;
				cTOTR64ActionResult.strSOAPFaultstring = ex.ToString();
			}
			return cTOTR64ActionResult;
		}
		public CTOTR64ActionResult GetInfo(ref CInfo cLANUSBInterfaceConfigInfo)
		{
			CTOTR64ActionResult cTOTR64ActionResult = null;
			try
			{
				// Each name's index here is the index read back from resultValues below.
				// Reordering one without the other shifts every field.
				StringCollection resultNames = new StringCollection();
				resultNames.Insert(0, "NewEnable");
				resultNames.Insert(1, "NewStatus");
				resultNames.Insert(2, "NewMACAddress");
				resultNames.Insert(3, "NewType");
				resultNames.Insert(4, "NewRate");
				resultNames.Insert(5, "NewPower");
				resultNames.Insert(6, "NewStandard");
				StringCollection resultValues = new StringCollection();
				cTOTR64ActionResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetInfo", new StringCollection(), new StringCollection(), resultNames, resultValues);
				// The ref argument is replaced only on ACTIONRESULT_OK. On any other result the
				// caller's object is left as it was.
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == cTOTR64ActionResult.eResult)
				{
					cLANUSBInterfaceConfigInfo = new CInfo();
					bool bTrue = true;
					bool newEnable;
					// Anything other than exactly "0" counts as enabled: "1" and "" give true, "0"
					// gives false. A null entry throws here and is reported as a client exception.
					if (bTrue != resultValues[0].Equals("0"))
					{
						newEnable = true;
					}
					else
					{
						newEnable = false;
					}
					cLANUSBInterfaceConfigInfo.NewEnable = newEnable;
					cLANUSBInterfaceConfigInfo.NewStatus = resultValues[1];
					cLANUSBInterfaceConfigInfo.NewMACAddress = resultValues[2];
					cLANUSBInterfaceConfigInfo.NewType = resultValues[3];
					cLANUSBInterfaceConfigInfo.NewRate = resultValues[4];
					cLANUSBInterfaceConfigInfo.NewPower = resultValues[5];
					cLANUSBInterfaceConfigInfo.NewStandard = resultValues[6];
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
		public CTOTR64ActionResult GetStatistics(ref CStatistics cLANUSBInterfaceConfStatistics)
		{
			CTOTR64ActionResult cTOTR64ActionResult = null;
			try
			{
				StringCollection resultNames = new StringCollection();
				resultNames.Insert(0, "NewBytesSent");
				resultNames.Insert(1, "NewBytesReceived");
				resultNames.Insert(2, "NewCellsSent");
				resultNames.Insert(3, "NewCellsReceived");
				StringCollection resultValues = new StringCollection();
				cTOTR64ActionResult = this.httpsoapproxy.InvokeSOAPMessage(this.pstrControlURL, this.pstrServiceType, "GetStatistics", new StringCollection(), new StringCollection(), resultNames, resultValues);
				if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == cTOTR64ActionResult.eResult)
				{
					// The new object is given to the caller before any value is parsed. A parse
					// failure leaves it partly filled while the result is
					// ACTIONRESULT_CLIENTEXCEPTION.
					cLANUSBInterfaceConfStatistics = new CStatistics();
					// Convert.ToUInt32 turns null into 0. It throws on empty or non-numeric text
					// and on values outside 0 to 4294967295, so "4294967296" fails here.
					uint uiBytesSent = Convert.ToUInt32(resultValues[0]);
					cLANUSBInterfaceConfStatistics.NewBytesSent = uiBytesSent;
					uint uiBytesReceived = Convert.ToUInt32(resultValues[1]);
					cLANUSBInterfaceConfStatistics.NewBytesReceived = uiBytesReceived;
					uint uiCellsSent = Convert.ToUInt32(resultValues[2]);
					cLANUSBInterfaceConfStatistics.NewCellsSent = uiCellsSent;
					uint uiCellsReceived = Convert.ToUInt32(resultValues[3]);
					cLANUSBInterfaceConfStatistics.NewCellsReceived = uiCellsReceived;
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
