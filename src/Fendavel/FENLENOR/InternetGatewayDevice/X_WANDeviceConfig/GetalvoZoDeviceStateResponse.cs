using System;
using System.ComponentModel;





namespace FENLENOR.InternetGatewayDevice.X_WANDeviceConfig
{
	/// <summary>
	/// Holds the one output value of the GetalvoZoDeviceState action; it is created only when that
	/// action succeeds.
	/// </summary>
	public sealed class GetalvoZoDeviceStateResponse : IDisposable
	{
		/// <summary>
		/// DefaultValue only informs designers and serializers, so the field stays null until the
		/// setter runs.
		/// </summary>
		[DefaultValue("")]
		[Category("X_WANDeviceConfig")]
		public string strNewMobileDeviceState
		{
			get
			{
				return m_strNewMobileDeviceState;
			}

			set
			{
				m_strNewMobileDeviceState = value;
			}
		}
		
		private String m_strNewMobileDeviceState;




		#region Constructor 
		
		public GetalvoZoDeviceStateResponse()
		{
		}
		#endregion // Constructor 


		#region IDispose interface implementation 


		private void DisposeLocal()
		{
		}

		protected void Dispose(bool disposing)
		{
			if (!disposing)
			{
				GC.SuppressFinalize(this);
				return;
			}


			DisposeLocal();
		}

		/// <summary>
		/// Suppresses finalization before disposing, because the class holds no unmanaged state.
		/// </summary>
		public void Dispose()
		{
			GC.SuppressFinalize(this);

			Dispose(true);
		}

		#endregion // IDispose interface implementation 

	}	// class GetalvoZoDeviceStateResponse
	

}	// namespace FENLENOR.InternetGatewayDevice.X_WANDeviceConfig
