/*
 * Carries the two string inputs of the SetWANAccessMode action, which sends them as the
 * NewWANAccessMode and NewSIMCardPIN arguments.
 */
using System;
using System.ComponentModel;





namespace FENLENOR.InternetGatewayDevice.X_WANDeviceConfig
{
	public sealed class SetWANAccessMode : IDisposable
	{
		[Category("X_WANDeviceConfig")]
		[DefaultValue("")]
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


		[Category("X_WANDeviceConfig")]
		[DefaultValue("")]
		public string NewSIMCardPIN
		{
			get
			{
				return m_NewSIMCardPIN;
			}

			set
			{
				m_NewSIMCardPIN = value;
			}
		}
		
		/// <summary>
		/// Read unchanged by the action and placed first in its argument list.
		/// </summary>
		private String m_NewSIMCardPIN;




		#region Constructor 
		
		public SetWANAccessMode()
		{

		}
		#endregion // Constructor 


		#region IDispose interface implementation 


		private void DisposeLocal()
		{
		}

		/// <summary>
		/// Has the same pattern as the other response classes: false only suppresses finalization,
		/// and true runs the empty local cleanup.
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
		/// Suppresses finalization, then disposes through Dispose(true).
		/// </summary>
		public void Dispose()
		{
			GC.SuppressFinalize(this);

			Dispose(true);
		}

		#endregion // IDispose interface implementation 

	}	// class SetWANAccessMode
	

}	// namespace FENLENOR.InternetGatewayDevice.X_WANDeviceConfig
