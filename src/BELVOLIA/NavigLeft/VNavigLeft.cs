using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Helper;

namespace BELVOLIA.NavigLeft
{
  /// <summary>
  /// The left menu: a list of the menu entries of VMNavigLeft; a click hands the entry to its logic.
  /// </summary>
  internal class VNavigLeft : Page
  {
    private readonly VMNavigLeft _vm;

    public VNavigLeft(VMPageBase vm)
    {
      _vm = (VMNavigLeft)vm;

      FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock));
      text.SetBinding(TextBlock.TextProperty, new Binding("Value.mvMenuText.Value"));
      text.SetBinding(UIElement.IsEnabledProperty, new Binding("Value.mvIsEnabled.Value"));

      ListBox list = new ListBox
      {
        ItemsSource = _vm.MenuEtryList,
        ItemTemplate = new DataTemplate { VisualTree = text },
      };
      list.SelectionChanged += List_SelectionChanged;
      _vm.ListBox = list;

      Content = list;
      Loaded += (s, e) => _vm.vml.NavigOpend();
    }

    private void List_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (e.AddedItems.Count == 0)
        return;
      var entry = e.AddedItems[0] as MViewType<OM2MenuItem>;
      if (entry != null)
        _vm.vml.HandleMenuCommandForEntry(entry.Value);
    }
  }
}
