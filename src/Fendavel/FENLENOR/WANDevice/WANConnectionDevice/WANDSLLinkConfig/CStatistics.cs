/*
 * Holds four counters from a DSL link's statistics reply, which CWANDSLLinkConfig.GetStatistics
 * fills in reply order. Each property only stores and returns its uint field, so counters start at
 * 0 and range from 0 to uint.MaxValue. Dispose reaches only the empty ReleaseResources.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace FENLENOR.WANDevice.WANConnectionDevice.WANDSLLinkConfig
{

	public sealed class CStatistics : IDisposable
	{
		uint uintNewATMTransmittedBlocks;
		uint uintNewATMReceivedBlocks;
		uint uintNewAAL5CRCErrors;
		uint uintNewATMCRCErrors;
		public CStatistics ()
		{
		}


		[
		System.ComponentModel.Category("NewStatistics"),
		DefaultValueAttribute("")
		]
		public uint NewATMTransmittedBlocks
		{
			get
			{
				return uintNewATMTransmittedBlocks;
			}
			set
			{
				uintNewATMTransmittedBlocks = value;
			}
		}

		[
		System.ComponentModel.Category("NewStatistics"),
		DefaultValueAttribute("")
		]
		public uint NewATMReceivedBlocks
		{
			get
			{
				return uintNewATMReceivedBlocks;
			}
			set
			{
				uintNewATMReceivedBlocks = value;
			}
		}

		[
		System.ComponentModel.Category("NewStatistics"),
		DefaultValueAttribute("")
		]
		public uint NewAAL5CRCErrors
		{
			get
			{
				return uintNewAAL5CRCErrors;
			}
			set
			{
				uintNewAAL5CRCErrors = value;
			}
		}

		[
		System.ComponentModel.Category("NewStatistics"),
		DefaultValueAttribute("")
		]
		public uint NewATMCRCErrors
		{
			get
			{
				return uintNewATMCRCErrors;
			}
			set
			{
				uintNewATMCRCErrors = value;
			}
		}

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
		/// Public entry point to the dispose pattern: runs Dispose(true), which calls
		/// ReleaseResources, then asks the runtime to skip finalization.
		/// </summary>
		public void Dispose()
		{
			Dispose( true );
			System.GC.SuppressFinalize( this );
		}
	}
}
