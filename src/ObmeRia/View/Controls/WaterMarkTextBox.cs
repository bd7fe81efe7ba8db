/*
 * A TextBox with a WaterMark string dependency property that defaults to empty, for templates to
 * bind to. It adds no behavior of its own.
 */
using System.Windows.Controls;
using System.Windows;

namespace ObmeRia.View.Controls
{
	public class WaterMarkTextBox : TextBox
	{
		public static readonly DependencyProperty WaterMarkProperty = DependencyProperty.Register("WaterMark", typeof(string), typeof(WaterMarkTextBox), new PropertyMetadata(string.Empty));

		public string WaterMark
		{
			get { return (string)GetValue(WaterMarkProperty); }
			set { SetValue(WaterMarkProperty, value); }
		}
	}
}
