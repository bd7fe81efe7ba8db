using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ObmeRia.View.Controls
{
    /// <summary>
    /// Second row of the top navigation: the entries of the page's MenuEntryList side by side,
    /// SelectionIndex the selected one (-1 none). Choosing an entry raises Command with a
    /// TopNavigationButtonCmdParam holding its index; setting SelectionIndex raises nothing.
    /// </summary>
    public class SecondaryTopNavigation : ListBox
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(SecondaryTopNavigation));

        private bool _settingIndex;

        public SecondaryTopNavigation()
        {
            SelectionMode = SelectionMode.Single;
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            ItemsPanel = new ItemsPanelTemplate(panel);
            DisplayMemberPath = "MenuText";
            SetBinding(ItemsSourceProperty, new Binding("MenuEntryList.Value"));
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public int SelectionIndex
        {
            get { return SelectedIndex; }
            set
            {
                _settingIndex = true;
                try { SelectedIndex = value; }
                finally { _settingIndex = false; }
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (_settingIndex || SelectedIndex < 0 || Command == null)
                return;
            TopNavigationButtonCmdParam param = new TopNavigationButtonCmdParam(SelectedIndex);
            RoutedCommand routed = Command as RoutedCommand;
            if (routed != null)
                routed.Execute(param, this);
            else if (Command.CanExecute(param))
                Command.Execute(param);
        }
    }
}
