/*
 * Holds one bool state, NewPPPoEPassthroughState, which stays false until the setter assigns it;
 * Dispose does no cleanup.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace FENLENOR.LANDevice.LANHostConfigManagement
{
	public sealed class GetPPPoEPassthroughStateResponse : IDisposable
	{
		private bool pppoePassthroughState;

		public GetPPPoEPassthroughStateResponse()
		{
		}

		[Category("LANHostConfigManagement"), DefaultValue("")]
		public bool NewPPPoEPassthroughState
		{
			// Both accessors marshal the value as a one-byte Boolean when it crosses into
			// unmanaged code.
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this.pppoePassthroughState;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				this.pppoePassthroughState = value;
			}
		}

		protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
