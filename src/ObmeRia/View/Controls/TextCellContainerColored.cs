using System.Windows.Media;
using ObmeRia.MView.DatabindingHelper;

namespace ObmeRia.View.Controls
{
    /// <summary>
    /// A bindable text cell with its own text color, black until set.
    /// </summary>
    public class TextCellContainerColored : TextCellContainer
    {
        public MViewType<SolidColorBrush> TextColor { get; set; }

        public TextCellContainerColored()
            : base()
        {
            TextColor = new MViewType<SolidColorBrush>(new SolidColorBrush(Colors.Black));
        }
    }
}
