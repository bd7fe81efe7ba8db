using System;

namespace ELBEREN.CoreStorage
{
	public partial class ELBERENStream
	{
		/// <summary>
		/// The program's own key, used where no hardware key can be read: ELBERENProxy generates
		/// 16 words from a seed table that the stream's magic number spreads over its first 64 entries.
		/// </summary>
		private byte[] GetGeneratedKey ()
		{
			lock (ElberenProxy)
			{
				uint[] buffer = new uint[100];
				buffer[0] = MAGICNUMBER;
				for (uint i = 1; i < 64; i++)
				{
					buffer[i] = 1812433253U * (buffer[i - 1] ^ (buffer[i - 1] >> 30)) + i;
				}
				ElberenProxy.Init (buffer);
				ElberenProxy.Create ();

				byte[] key = new byte[ElberenProxy.Get ().Count * 4];
				for (int i = 0; i < ElberenProxy.Get ().Count; i++)
				{
					Buffer.BlockCopy (BitConverter.GetBytes (ElberenProxy.Get ()[i]), 0, key, i * 4, 4);
				}
				return key;
			}
		}
	}
}
