/*
 * Holds three strings, a priority number and two alternatives, each behind a plain get/set
 * property with no checks. Setting one property leaves the others untouched, so a caller may fill
 * them in any order or leave some null.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace FENLENOR.InternetGatewayDevice.X_VoIP
{
	public sealed class GetUsedOutboundResponse : IDisposable
	{
		private string prioNumber;

		private string alternativeOneNumber;

		private string alternativeTwoNumber;

		public GetUsedOutboundResponse()
		{
		}

		[Category("X_VoIP"), DefaultValue("")]
		public string NewPrioNumber
		{
			get
			{
				return this.prioNumber;
			}
			set
			{
				this.prioNumber = value;
			}
		}

		[Category("X_VoIP"), DefaultValue("")]
		public string NewAlternativeOneNumber
		{
			get
			{
				return this.alternativeOneNumber;
			}
			set
			{
				this.alternativeOneNumber = value;
			}
		}

		[Category("X_VoIP"), DefaultValue("")]
		public string NewAlternativeTwoNumber
		{
			get
			{
				return this.alternativeTwoNumber;
			}
			set
			{
				this.alternativeTwoNumber = value;
			}
		}

		protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		/// <summary>
		/// Runs the empty Dispose(true) hook, then tells the runtime to skip finalization for this
		/// object.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
