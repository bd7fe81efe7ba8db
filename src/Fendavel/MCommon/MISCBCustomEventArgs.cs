/*
 * Event arguments carrying a typed payload plus a signal type.
 */
using System;

namespace MCommon
{
	public class MISCBCustomEventArgs<T> : EventArgs
	{
    public Fendavel.MInfraIS2.SignalTyp SignalTyp
    {
      get;
      set;
    }
    public T Data { 
      get;
      set;
    }
		/// <summary>
		/// SignalTyp stays default unless assigned afterwards.
		/// </summary>
		public MISCBCustomEventArgs(T data)
		{
			this.Data = data;
		}
	}
}
