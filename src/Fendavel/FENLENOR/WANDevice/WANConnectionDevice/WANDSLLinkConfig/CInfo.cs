/*
 * Holds the five values of a DSL link's info reply. CWANDSLLinkConfig.GetInfo fills it by creating
 * a fresh instance and setting each property from the reply by position. The properties only store
 * and return their backing fields, so nothing is validated, the string fields stay null until set
 * and the bools start false.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace FENLENOR.WANDevice.WANConnectionDevice.WANDSLLinkConfig
{
	public sealed class CInfo : IDisposable
	{
		bool boolNewEnable;
		string strNewLinkType;
		string strNewLinkStatus;
		bool boolNewAutoConfig;
		string strNewDestinationAddress;
		public CInfo ()
		{
		}


		[
		System.ComponentModel.Category("NewInfo"),
		DefaultValueAttribute("")
		]
		public bool NewEnable
		{
			get
			{
				return boolNewEnable;
			}
			set
			{
				boolNewEnable = value;
			}
		}

		[
		System.ComponentModel.Category("NewInfo"),
		DefaultValueAttribute("")
		]
		public string NewLinkType
		{
			get
			{
				return strNewLinkType;
			}
			set
			{
				strNewLinkType = value;
			}
		}

		[
		System.ComponentModel.Category("NewInfo"),
		DefaultValueAttribute("")
		]
		public string NewLinkStatus
		{
			get
			{
				return strNewLinkStatus;
			}
			set
			{
				strNewLinkStatus = value;
			}
		}

		[
		System.ComponentModel.Category("NewInfo"),
		DefaultValueAttribute("")
		]
		public bool NewAutoConfig
		{
			get
			{
				return boolNewAutoConfig;
			}
			set
			{
				boolNewAutoConfig = value;
			}
		}

		[
		System.ComponentModel.Category("NewInfo"),
		DefaultValueAttribute("")
		]
		public string NewDestinationAddress
		{
			get
			{
				return strNewDestinationAddress;
			}
			set
			{
				strNewDestinationAddress = value;
			}
		}
		/// <summary>
		/// Called only from Dispose(bool) when disposing is true; it holds nothing to release.
		/// </summary>
		void ReleaseResources(
		)
		{
		}

		protected void Dispose([In, MarshalAs (UnmanagedType.U1)] bool disposing
		)
		{
			if ( disposing )
			{
				ReleaseResources(
				);
			}
		}

		/// <summary>
		/// Dispose(bool) is protected, so this is the public entry point; it passes true and asks
		/// the runtime to skip finalization.
		/// </summary>
		public void Dispose()
		{
			Dispose( true );
			System.GC.SuppressFinalize( this );
		}
	}
}
