/*
 * Defines an exception built from a message string that is also disposable; public Dispose calls
 * the protected overload with true, then suppresses finalization.
 */
using System;
namespace Fendavel.RtrAgent
{
	#region Router Exception
	public sealed class RouterTR64CapableException : System.Exception, IDisposable
	{
		public RouterTR64CapableException(string str) : base(str) {}

		#region IDisposable Members
		void DisposeAll() {}

		// Implement IDisposable
		new protected void Dispose(bool fromDispose)
		{
			// Within the shown code, only the public Dispose passes true, so DisposeAll runs only
			// on that path.
			if(fromDispose)
			{
				DisposeAll();
			}
		} 
		#endregion

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	} 
	#endregion
}
