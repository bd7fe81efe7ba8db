using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ObmeRia.View.Controls
{
    /// <summary>
    /// A button of the status pages shown as a hyperlink: its content underlined, no frame.
    /// </summary>
    public class StatusHyperlinkBtn : Button
    {
        private const string TemplateXaml =
            "<ControlTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" TargetType=\"Button\">" +
            "<Border Background=\"Transparent\"><ContentPresenter><ContentPresenter.Resources>" +
            "<Style TargetType=\"TextBlock\"><Setter Property=\"TextDecorations\" Value=\"Underline\" /></Style>" +
            "</ContentPresenter.Resources></ContentPresenter></Border>" +
            "</ControlTemplate>";

        private static ControlTemplate _template;

        public StatusHyperlinkBtn()
        {
            if (_template == null)
                _template = (ControlTemplate)System.Windows.Markup.XamlReader.Parse(TemplateXaml);
            Template = _template;
            Cursor = Cursors.Hand;
            Foreground = Brushes.Blue;
        }
    }
}
