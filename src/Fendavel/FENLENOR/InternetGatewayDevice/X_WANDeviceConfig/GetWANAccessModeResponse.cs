/*
 * Holds the single string returned by the GetWANAccessMode action, filled only when that action
 * succeeds.
 */
using System;
using System.ComponentModel;





namespace FENLENOR.InternetGatewayDevice.X_WANDeviceConfig
{
	public sealed class GetWANAccessModeResponse : IDisposable
	{
		[DefaultValue("")]
		[Category("X_VoIP")]
		public string NewWANAccessMode
		{
			get
			{
				return m_NewWANAccessMode;
			}

			set
			{
				m_NewWANAccessMode = value;
			}
		}
		
		private String m_NewWANAccessMode;




		#region Constructor 
		
		public GetWANAccessModeResponse()
		{

		}
		#endregion // Constructor 


		#region IDispose interface implementation 


		private void DisposeLocal()
		{
		}

		/// <summary>
		/// Called with false, this only suppresses finalization; with true it runs the empty local
		/// cleanup.
		/// </summary>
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
		/// Finalization is suppressed first, then Dispose(true) does the local cleanup.
		/// </summary>
		public void Dispose()
		{
			GC.SuppressFinalize(this);

			Dispose(true);
		}

		#endregion // IDispose interface implementation 

	}	// class GetWANAccessModeResponse
	

}	// namespace FENLENOR.InternetGatewayDevice.X_WANDeviceConfig
