using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using ObmeRia.View.Helper;

namespace ObmeRia.View.Controls
{
    /// <summary>
    /// Page of the top navigation; its DataContext is a VMNavigTop. A back button and four
    /// breadcrumbs, each running VMLPageMngCMD with the page command of its
    /// NavBreadCrumbParameterObj.
    /// </summary>
    public class VNavigTop : Page
    {
        public VNavigTop()
        {
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(8) };

            Button back = new Button { Content = "\u2190", MinWidth = 32, Margin = new Thickness(0, 0, 8, 0) };
            back.SetBinding(UIElement.IsEnabledProperty, new Binding("BackButtonIsEnabled.Value") { FallbackValue = false });
            back.SetBinding(ButtonBase.CommandParameterProperty, new Binding("ParameterBack.Value.CMDParameter"));
            back.Command = NavigationCMDs.VMLPageMngCMD;
            panel.Children.Add(back);

            foreach (string property in new[] { "Parameter1", "Parameter2", "Parameter3", "Parameter4" })
            {
                Button crumb = new Button { Margin = new Thickness(0, 0, 4, 0), Padding = new Thickness(6, 2, 6, 2) };
                crumb.SetBinding(ContentControl.ContentProperty, new Binding(property + ".Value.PageName"));
                crumb.SetBinding(UIElement.VisibilityProperty, new Binding(property + ".Value.VisibilityProp") { FallbackValue = Visibility.Collapsed });
                crumb.SetBinding(UIElement.IsEnabledProperty, new Binding(property + ".Value.IsEnabled") { FallbackValue = false });
                crumb.SetBinding(ButtonBase.CommandParameterProperty, new Binding(property + ".Value.CMDParameter"));
                crumb.Command = NavigationCMDs.VMLPageMngCMD;
                panel.Children.Add(crumb);
            }
            Content = panel;
        }
    }
}
