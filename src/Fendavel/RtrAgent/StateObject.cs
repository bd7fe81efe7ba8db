/*
 * Holds per-connection state for asynchronous socket reads: the socket, a receive buffer sized
 * from BufferSize, and a StringBuilder that gathers the received text.
 */
using System.Net.Sockets;
using System.Text;

namespace Fendavel.RtrAgent
{
	public sealed class StateObject
	{
		#region Variables

		public Socket workSocket;
		public int BufferSize = 1024;
		public byte[] buffer;
		public StringBuilder sb;

		#endregion
		#region Constructors.

		public StateObject()
		{
			workSocket = null;
			buffer = new byte[BufferSize];
			sb = new StringBuilder();
		}

		#endregion
	}
}
