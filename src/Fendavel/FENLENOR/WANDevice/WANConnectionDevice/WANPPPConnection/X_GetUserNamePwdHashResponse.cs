/*
 * Holds one hash string in a public field, with a Dispose whose release step is empty.
 */
namespace FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection
{
	public sealed class X_GetUserNamePwdHashResponse : System.IDisposable
	{
		/// <summary>
		/// A field rather than a property, so it is read and written directly, starts as null, and
		/// tools that list only properties do not show its Category.
		/// </summary>
		[System.ComponentModel.Category("WANPPPConnection"), System.ComponentModel.DefaultValue("")]
		public string NewUserNamePwdHash;
		public X_GetUserNamePwdHashResponse()
		{
		}

		private void ReleaseResources()
		{
		}

		protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.ReleaseResources();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
