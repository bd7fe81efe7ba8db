using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ObmeRia.View.Controls
{
    /// <summary>
    /// A button shown as a command link: a heading (Text) over a smaller description.
    /// </summary>
    public class CommandLink : Button
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(CommandLink), new PropertyMetadata(null));
        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register("Description", typeof(string), typeof(CommandLink), new PropertyMetadata(null));

        public CommandLink()
        {
            Cursor = Cursors.Hand;
            Background = Brushes.Transparent;
            BorderThickness = new Thickness(0);
            HorizontalContentAlignment = HorizontalAlignment.Left;

            TextBlock heading = new TextBlock { FontWeight = FontWeights.Bold, TextWrapping = TextWrapping.Wrap };
            heading.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("Text") { Source = this });
            TextBlock description = new TextBlock { TextWrapping = TextWrapping.Wrap };
            description.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("Description") { Source = this });
            StackPanel panel = new StackPanel();
            panel.Children.Add(heading);
            panel.Children.Add(description);
            Content = panel;
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }
    }
}
