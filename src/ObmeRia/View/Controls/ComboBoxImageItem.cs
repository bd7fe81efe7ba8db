using System.Windows.Media;

namespace ObmeRia.View.Controls
{
    /// <summary>
    /// An entry of an image combo box: its text, its image with the size shown, and an id.
    /// </summary>
    public class ComboBoxImageItem
    {
        public string Text { get; set; }
        public ImageSource Image { get; set; }
        public double Height { get; set; }
        public double Width { get; set; }
        public int ID { get; set; }

        public override string ToString()
        {
            return Text ?? string.Empty;
        }
    }
}
