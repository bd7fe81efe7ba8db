using System;
using ObmeRia.MView.BaseClasses;

namespace ObmeRia.MView
{
	public class ChangeContentEventArgs : EventArgs
	{
		public Nullable<Int32> TargetPage { get; set; }
		public Nullable<Int32> ErrorCode { get; set; }
		public VMPageBase VM { get; set; }

		public ChangeContentEventArgs(Nullable<Int32> target)
		{
			this.TargetPage = target;
		}
	}
}
