/*
 * Defines a WPF control with no logic of its own; its appearance comes from a theme style keyed to
 * its type.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObmeRia.View.Controls
{
	public class AccErrSolutionErrorDetailsControl : Control
	{
		static AccErrSolutionErrorDetailsControl()
		{
			// Runs once per type, so WPF looks up this class's own default style instead of
			// Control's.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(AccErrSolutionErrorDetailsControl),
			new FrameworkPropertyMetadata(typeof(AccErrSolutionErrorDetailsControl)));
		}
	}
}
