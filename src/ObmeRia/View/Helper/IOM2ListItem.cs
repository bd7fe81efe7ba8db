/*
 * Declares a list entry's head images and enabled state, held both as bool and as MViewType<bool>.
 */
using System.Windows.Media;
using ObmeRia.MView.DatabindingHelper;

namespace ObmeRia.View.Helper
{
	public interface IOM2ListItem
	{
		ImageSource ImageHeadSerlected { get; set; }
		ImageSource ImageHeadSrc { get; set; }

		bool isEnabled { get; set; }
		bool isLastEntry { get; set; }
		MViewType<bool> mvIsEnabled { get; set; }
    }
}
