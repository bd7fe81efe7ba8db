using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;

using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Helper;

using BELVOLIA.Shared.View.Helper;

namespace BELVOLIA.NavigLeft
{
  /// <summary>
  /// View model of the left menu: one entry per page the user may switch to, About and Exit. An entry
  /// is marked current when the page shown is its page or one of its related pages.
  /// </summary>
  internal class VMNavigLeft : VMPageBase
  {
    public VMNavigLeft()
    {
      MenuEtryList = new ObservableCollection<MViewType<OM2MenuItem>>
      {
        Entry(new OM2MenuItem(Strings.Strings.status, OM2MenuItem.MenuEntries.status, null, null, null, (int)PageIDApp.PageOM2b_nospeedport,
                              new List<int> { (int)PageIDApp.PageOM2b_main, (int)PageIDApp.PageOM2b_online_nospeedport, (int)PageIDApp.PageOM2b_Loading }, true)),
        Entry(new OM2MenuItem(Strings.Strings.meinSpeedport, OM2MenuItem.MenuEntries.meinSpeedport, null, null, null, (int)PageIDApp.PageOM2b_meinSpeedport,
                              new List<int>(), false)),
        Entry(new OM2MenuItem(Strings.Strings.networkOverview, OM2MenuItem.MenuEntries.networkOverview, null, null, null, (int)PageIDApp.PageOM2b_NetworkOverview)),
        Entry(new OM2MenuItem(Strings.Strings.security, OM2MenuItem.MenuEntries.security, null, null, null, (int)PageIDApp.PageOM2b_Security)),
        Entry(new OM2MenuItem(Strings.Strings.einstellungen, OM2MenuItem.MenuEntries.einstellungen, null, null, null, (int)PageIDApp.PageOM2b_Settings)),
        Entry(new OM2MenuItem(Strings.Strings.feedBack, OM2MenuItem.MenuEntries.feedBack, null, null, null, (int)PageIDApp.PageOM2b_feedback)),
        Entry(new OM2MenuItem(Strings.Strings.info, OM2MenuItem.MenuEntries.info, null, null, null, OM2MenuItem.CommmandActions.InfoAbout)),
        Entry(new OM2MenuItem(Strings.Strings.beenden, OM2MenuItem.MenuEntries.beenden, null, null, null, OM2MenuItem.CommmandActions.CloseApplication) { isLastEntry = true }),
      };
    }

    private static MViewType<OM2MenuItem> Entry(OM2MenuItem item)
    {
      return new MViewType<OM2MenuItem>(item);
    }

    public ObservableCollection<MViewType<OM2MenuItem>> MenuEtryList { get; private set; }

    /// <summary>
    /// The list box of the view showing MenuEtryList; set by the view.
    /// </summary>
    internal ListBox ListBox { get; set; }

    public VMLNavigLeft vml
    {
      get { return base.GetVML<VMLNavigLeft>(); }
    }

    /// <summary>
    /// Marks the entries whose pages include pageID as current and selected, all others not.
    /// </summary>
    internal void SetSelectonForPageID(int pageID)
    {
      foreach (var entry in MenuEtryList)
      {
        bool current = entry.Value.RelatedCardsOrPages != null && entry.Value.RelatedCardsOrPages.Contains(pageID);
        entry.Value.isCurrentPage = current;
        entry.Value.isSelected = current;
      }
    }
  }
}
