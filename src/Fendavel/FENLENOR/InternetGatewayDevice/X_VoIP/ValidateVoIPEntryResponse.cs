namespace FENLENOR.InternetGatewayDevice.X_VoIP
{
	using System;
	using System.ComponentModel;
	/// <summary>
	/// This object contains the output of the FENLENOR action.
	/// </summary>
	public sealed class ValidateVoIPEntryResponse : System.IDisposable
	{
		ushort m_NewVoIPValidateEntryResult;
		string m_NewVoIPValidateEntryResultInfo;

		public ValidateVoIPEntryResponse()
		{
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public ushort NewVoIPValidateEntryResult
		{
			get
			{
				return m_NewVoIPValidateEntryResult;
			}
			set
			{
				m_NewVoIPValidateEntryResult = value;
			}
		}

		[Category("X_VoIP")]
		[DefaultValue("")]
		public string NewVoIPValidateEntryResultInfo
		{
			get
			{
				return m_NewVoIPValidateEntryResultInfo;
			}
			set
			{
				m_NewVoIPValidateEntryResultInfo = value;
			}
		}

		protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
