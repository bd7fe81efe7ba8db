/*
 * Holds one bool flag exposed as NewVoIPEnableAreaCode; it starts false and changes only through
 * the setter.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace FENLENOR.InternetGatewayDevice.X_VoIP
{
	public sealed class GetVoIPEnableAreaCodeResponse : IDisposable
	{
		private bool voipEnableAreaCode;

		public GetVoIPEnableAreaCodeResponse()
		{
		}

		[Category("X_VoIP"), DefaultValue("")]
		public bool NewVoIPEnableAreaCode
		{
			// The U1 markings make the flag marshal as a single byte to and from unmanaged code.
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return this.voipEnableAreaCode;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				this.voipEnableAreaCode = value;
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
