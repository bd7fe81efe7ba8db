using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace DlgMisc
{
    /// <summary>
    /// The About box of the tray, deskband and menu: name and version of the running program, closed with OK.
    /// </summary>
    public class DlgAbout : Window
    {
        public DlgAbout()
        {
            AssemblyName program = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName();

            Title = program.Name;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;

            StackPanel panel = new StackPanel { Margin = new Thickness(20) };
            panel.Children.Add(new TextBlock { Text = program.Name, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 6) });
            panel.Children.Add(new TextBlock { Text = program.Version.ToString(), Margin = new Thickness(0, 0, 0, 14) });

            Button ok = new Button { Content = "OK", IsDefault = true, IsCancel = true, MinWidth = 80, HorizontalAlignment = HorizontalAlignment.Right };
            ok.Click += (s, e) => DialogResult = true;
            panel.Children.Add(ok);

            Content = panel;
        }
    }
}
