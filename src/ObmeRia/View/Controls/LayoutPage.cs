using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace ObmeRia.View.Controls
{
    /// <summary>
    /// Root element of the pages and cards: a content control whose plain default template holds
    /// the named parts that the page code looks up with Template.FindName: the border
    /// complete_Grid, the grids grid and cardGrid, and the border frameWrapper (empty, behind the
    /// content).
    /// </summary>
    public class LayoutPage : ContentControl
    {
        private const string DefaultTemplateXaml =
            "<ControlTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" " +
            "xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\">" +
            "<Border x:Name=\"complete_Grid\" Background=\"{TemplateBinding Background}\" " +
            "BorderBrush=\"{TemplateBinding BorderBrush}\" BorderThickness=\"{TemplateBinding BorderThickness}\" " +
            "Padding=\"{TemplateBinding Padding}\">" +
            "<Grid x:Name=\"grid\"><Grid x:Name=\"cardGrid\">" +
            "<Border x:Name=\"frameWrapper\" />" +
            "<ContentPresenter />" +
            "</Grid></Grid></Border></ControlTemplate>";

        private static ControlTemplate _defaultTemplate;

        public LayoutPage()
        {
            if (_defaultTemplate == null)
                _defaultTemplate = (ControlTemplate)XamlReader.Parse(DefaultTemplateXaml);
            Template = _defaultTemplate;
            Focusable = false;
        }
    }
}
