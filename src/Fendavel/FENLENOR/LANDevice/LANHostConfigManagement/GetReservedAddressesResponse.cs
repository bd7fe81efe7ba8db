/*
 * Keeps the reserved addresses as one string that is stored and returned exactly as given; any
 * list inside it is not split or parsed here.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace FENLENOR.LANDevice.LANHostConfigManagement
{
	public sealed class GetReservedAddressesResponse : IDisposable
	{
		/// <summary>
		/// Null until the setter runs.
		/// </summary>
		private string reservedAddresses;

		public GetReservedAddressesResponse()
		{
		}

		[Category("LANHostConfigManagement"), DefaultValue("")]
		public string NewReservedAddresses
		{
			get
			{
				return this.reservedAddresses;
			}
			set
			{
				this.reservedAddresses = value;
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
