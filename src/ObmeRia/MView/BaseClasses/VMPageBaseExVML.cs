using System.Windows;

namespace ObmeRia.MView.BaseClasses
{
	/// <summary>
	/// View model with typed access to its VML; TT looks a text up in the application's resources.
	/// </summary>
	public class VMPageBaseEx<VML> : VMPageBase
		where VML : VMLPageBase
	{
		public VML vml
		{
			get { return GetVML<VML>(); }
		}

		/// <summary>
		/// The string resource of the running application under that key; the key itself when
		/// there is no application or no such string.
		/// </summary>
		public static string TT( string key )
		{
			string text = null;
			if ( key != null && Application.Current != null )
				text = Application.Current.TryFindResource( key ) as string;
			return text ?? key;
		}
	}
}
