using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ObmeRia.View.Helper;

namespace ObmeRia.View.Controls
{
    /// <summary>
    /// Page of the bottom navigation bar; its DataContext is a VMNavigBottom. Each button shows
    /// the text and state of its NavigBottomParameter and runs VMNavigBottomBtnCMD with its id.
    /// </summary>
    public class VNavigBottom : Page
    {
        public VNavigBottom()
        {
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(8) };
            panel.Children.Add(CreateButton("BtnPrev", NavigBottomBtnID.NavPrev));
            panel.Children.Add(CreateButton("BtnNext", NavigBottomBtnID.NavNext));
            panel.Children.Add(CreateButton("BtnFinished", NavigBottomBtnID.NavFinish));
            panel.Children.Add(CreateButton("BtnCommit", NavigBottomBtnID.NavCommit));
            panel.Children.Add(CreateButton("BtnAbort", NavigBottomBtnID.NavAbort));
            Content = panel;
        }

        private static Button CreateButton(string property, NavigBottomBtnID id)
        {
            Button button = new Button { MinWidth = 90, Margin = new Thickness(4, 0, 0, 0), Padding = new Thickness(8, 2, 8, 2) };
            button.SetBinding(ContentControl.ContentProperty, new Binding(property + ".Value.Text"));
            button.SetBinding(UIElement.VisibilityProperty, new Binding(property + ".Value.Visi") { FallbackValue = Visibility.Collapsed });
            button.SetBinding(UIElement.IsEnabledProperty, new Binding(property + ".Value.Enabled") { FallbackValue = false });
            button.SetBinding(Button.IsDefaultProperty, new Binding(property + ".Value.IsDefault") { FallbackValue = false });
            button.SetBinding(Button.IsCancelProperty, new Binding(property + ".Value.IsCancel") { FallbackValue = false });
            button.Command = NavigBottomBtnCMDs.VMNavigBottomBtnCMD;
            button.CommandParameter = new VMNavigBottomBtnCMDParameter { BtnID = id };
            return button;
        }
    }
}
