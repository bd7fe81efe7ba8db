using System;

namespace ObmeRia.MView
{
	public class CustomEventArgs<T> : EventArgs
	{
		public T ID { get; set; }
		public Nullable<Int32> ErrorCode { get; set; }

		public CustomEventArgs(T id)
		{
			this.ID = id;
		}
	}
}
