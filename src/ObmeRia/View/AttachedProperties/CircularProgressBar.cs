/*
 * Dependency properties for a circular progress display: a brush, a thickness, and a text and a
 * unit string each for a current value and a maximum value. Each property has static Get and Set
 * accessors that take any DependencyObject, so styles and templates can read and write them on the
 * element they decorate. No metadata is given, so there are no change callbacks. The brush and the
 * strings start as null, and the thickness starts as a default Thickness of zero on every side.
 */
using System.Windows;
using System.Windows.Media;

namespace ObmeRia.View.AttachedProperties
{
	public static class CircularProgressBar
	{
		public static readonly DependencyProperty CircleColorProperty = DependencyProperty.Register("CircleColor", typeof(Brush), typeof(CircularProgressBar));

		public static Brush GetCircleColor(DependencyObject obj)
		{
			return (Brush)obj.GetValue(CircleColorProperty);
		}

		public static void SetCircleColor(DependencyObject obj, Brush value)
		{
			obj.SetValue(CircleColorProperty, value);
		}

		/// <summary>
		/// A Thickness rather than a single number, so it carries four separate side widths.
		/// </summary>
		public static readonly DependencyProperty CircleThicknessProperty = DependencyProperty.Register("CircleThickness", typeof(Thickness), typeof(CircularProgressBar));

		public static Thickness GetCircleThickness(DependencyObject obj)
		{
			return (Thickness)obj.GetValue(CircleThicknessProperty);
		}

		public static void SetCircleThickness(DependencyObject obj, Thickness value)
		{
			obj.SetValue(CircleThicknessProperty, value);
		}

		/// <summary>
		/// The current and maximum values are passed as ready-made strings, and nothing here parses
		/// or compares them.
		/// </summary>
		public static readonly DependencyProperty CurrentValueTextProperty = DependencyProperty.Register("CurrentValueText", typeof(string), typeof(CircularProgressBar));

		public static string GetCurrentValueText(DependencyObject obj)
		{
			return (string)obj.GetValue(CurrentValueTextProperty);
		}

		public static void SetCurrentValueText(DependencyObject obj, string value)
		{
			obj.SetValue(CurrentValueTextProperty, value);
		}

		public static readonly DependencyProperty MaxValueTextProperty = DependencyProperty.Register("MaxValueText", typeof(string), typeof(CircularProgressBar));

		public static string GetMaxValueText(DependencyObject obj)
		{
			return (string)obj.GetValue(MaxValueTextProperty);
		}

		public static void SetMaxValueText(DependencyObject obj, string value)
		{
			obj.SetValue(MaxValueTextProperty, value);
		}

		/// <summary>
		/// Unit strings are stored apart from the value strings, and nothing here joins the two.
		/// </summary>
		public static readonly DependencyProperty CurrentValueUnitProperty = DependencyProperty.Register("CurrentValueUnit", typeof(string), typeof(CircularProgressBar));

		public static string GetCurrentValueUnit(DependencyObject obj)
		{
			return (string)obj.GetValue(CurrentValueUnitProperty);
		}

		public static void SetCurrentValueUnit(DependencyObject obj, string value)
		{
			obj.SetValue(CurrentValueUnitProperty, value);
		}

		public static readonly DependencyProperty MaxValueUnitProperty = DependencyProperty.Register("MaxValueUnit", typeof(string), typeof(CircularProgressBar));

		public static string GetMaxValueUnit(DependencyObject obj)
		{
			return (string)obj.GetValue(MaxValueUnitProperty);
		}

		public static void SetMaxValueUnit(DependencyObject obj, string value)
		{
			obj.SetValue(MaxValueUnitProperty, value);
		}
	}
}
