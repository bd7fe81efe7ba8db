using System;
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
namespace FENLENOR.InternetGatewayDevice.ManagementServer
{
	/// <summary>
	/// Holds the three values for a periodic-inform setting. The interval is a uint, so it can
	/// never be negative. NewPeriodicInformTime is kept as text and is not parsed or checked here.
	/// </summary>
	public sealed class SetPeriodicInformArgs : IDisposable
	{
		private bool m_bNewPeriodicInformEnable;
		private uint m_uiNewPeriodicInformInterval;
		private string m_strNewPeriodicInformTime;
		[Category("ManagementServer"), DefaultValue("")]
		public bool NewPeriodicInformEnable
		{
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_bNewPeriodicInformEnable = value;
			}
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_bNewPeriodicInformEnable;
			}
		}
		[Category("ManagementServer"), DefaultValue("")]
		public uint NewPeriodicInformInterval
		{
			get
			{
				return m_uiNewPeriodicInformInterval;
			}
			set
			{
				m_uiNewPeriodicInformInterval = value;
			}
		}
		[Category("ManagementServer"), DefaultValue("")]
		public string NewPeriodicInformTime
		{
			get
			{
				return m_strNewPeriodicInformTime;
			}
			set
			{
				m_strNewPeriodicInformTime = value;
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
