/*
 * Holds one unsigned count, NewPortMappingNumberOfEntries, behind a plain property; it starts at
 * zero, and any value from 0 to 4294967295 is stored unchanged.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection
{
	public sealed class GetPortMappingNumberOfEntriesResponse : IDisposable
	{
		private uint portMappingNumberOfEntries;

		public GetPortMappingNumberOfEntriesResponse()
		{
		}

		[Category("NewPortMappingEntry"), DefaultValue("")]
		public uint NewPortMappingNumberOfEntries
		{
			get
			{
				return this.portMappingNumberOfEntries;
			}
			set
			{
				this.portMappingNumberOfEntries = value;
			}
		}

		protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		/// <summary>
		/// Dispose(true) does nothing here; SuppressFinalize then tells the runtime to skip this
		/// object's finalizer.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
