using System;
using System.Threading;

using Fendavel.MSystemHlp.OS;

namespace AgentSessions
{
	/// <summary>
	/// Base class of the background workers.
	/// </summary>
	internal class WorkerBase
	{
		#region fields
		/// <summary>
		/// The worker thread
		/// </summary>
		protected Thread workerThread;
		#endregion fields

		#region nested types
		/// <summary>
		/// Event arguments carrying an error code
		/// </summary>
		internal sealed class ErrorEventArgs : EventArgs
		{
			/// <summary>
			/// Readonly, so the code is fixed once the event arguments are built.
			/// </summary>
			readonly internal SystemErrorCodes ErrorCode;
			internal ErrorEventArgs(SystemErrorCodes error)
			{
				this.ErrorCode = error;
			}
		}
		#endregion nested types
	}
}
