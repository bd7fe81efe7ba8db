/*
 * Holds view data for list and menu entries: head images for normal, selected, available and
 * unavailable states, plus enabled, selected and separator flags kept in the abstract base. The
 * enabled, selected, current-page and menu-text values live in MViewType wrappers, and the plain
 * bool and string properties read and write through them, so each constructor must create the
 * wrappers before it uses those properties. OM2MenuItem adds a menu ID, a command action and an
 * optional page ID with related pages. OM2ListItem adds a name and an ItemID, and
 * OM2ListItemSettings shows a header text with two values, built from strings, from an existing
 * wrapper or from a VMDHostEntry. WlanListEntry does not derive from the base; it wraps a
 * VMDConnection with an order priority and an update flag, and its fluent setters return the same
 * instance for chaining.
 */
using System.Windows.Media;

namespace ObmeRia.View.Helper
{
    /// <summary>
    /// The isEnabled and isSelected accessors dereference mvIsEnabled and mvIsSelected, so every
    /// derived constructor assigns those wrappers first; reading either flag before that throws
    /// NullReferenceException.
    /// </summary>
    public abstract class OM2BaseListItem
    {
        public ImageSource ImageHeadSrc { get; set; }
        public ImageSource ImageHeadSerlected { get; set; }
        public ImageSource ImageHeadAvailable { get; set; }
        public ImageSource ImageHeadUnavailable { get; set; }

        public bool isEnabled
        {
            get { return mvIsEnabled.Value; }
            set { mvIsEnabled.Value = value; }
        }
        public ObmeRia.MView.DatabindingHelper.MViewType<bool> mvIsEnabled { get; set; }

        public bool isSelected
        {
            get { return mvIsSelected.Value; }
            set { mvIsSelected.Value = value; }
        }
        public ObmeRia.MView.DatabindingHelper.MViewType<bool> mvIsSelected { get; set; }

        public bool isSeperator { get; set; }

        /// <summary>
        /// Free slot for caller data; the VMDHostEntry constructor of OM2ListItemSettings stores
        /// the MAC address here.
        /// </summary>
        public object Tag { get; set; }
    }
    public class OM2MenuItem : OM2BaseListItem, IOM2ListItem
    {
        public ObmeRia.MView.DatabindingHelper.MViewType<string> mvMenuText { get; set; }
        public string MenuText
        {
            get { return mvMenuText.Value; }
            set { mvMenuText.Value = value; }
        }
        public MenuEntries ID { get; set; }

        public bool isCurrentPage
        {
            get { return mvIsCurrentPage.Value; }
            set { mvIsCurrentPage.Value = value; }
        }
        public ObmeRia.MView.DatabindingHelper.MViewType<bool> mvIsCurrentPage { get; set; }
        public bool isLastEntry { get; set; }
        public System.Collections.Generic.List<int> RelatedCardsOrPages { get; set; }
        public enum CommmandActions
        {
            NavigateToPage,
            CloseApplication,
            InfoAbout,
        }
        public CommmandActions CommandAction { get; set; }
        public int EntryForPageID { get; set; }
        /// <summary>
        /// Values run upward from status = 0 in declaration order, so beenden is 4 and security is
        /// 7; inserting a member shifts every later number.
        /// </summary>
        public enum MenuEntries
        {
            status = 0,
            meinSpeedport,
            einstellungen,
            info,
            beenden,
            feedBack,
            networkOverview,
            security,
        }

        /// <summary>
        /// Distinguishes an explicitly set ImagePadding from the Thickness(0) default that
        /// initBindingHelper assigns.
        /// </summary>
        public bool isPaddingSet { get; set; }
        public System.Windows.Thickness ImagePadding { get; set; }

        /// <summary>
        /// Fluent setter: records the padding, marks it as set and returns this so it can follow a
        /// constructor call directly.
        /// </summary>
        public OM2MenuItem SetImagePadding(System.Windows.Thickness padding) 
        {
            ImagePadding = padding;
            isPaddingSet = true;
            return this;
        }

        /// <summary>
        /// Every constructor calls initBindingHelper before SetDefault because SetDefault writes
        /// isEnabled and isCurrentPage through the wrappers it creates. In each overload that takes
        /// images, ImageHeadAvailable receives the same image as ImageHeadSrc. This overload leaves
        /// RelatedCardsOrPages null and EntryForPageID 0.
        /// </summary>
        public OM2MenuItem(string MenuEntryText, MenuEntries ID, ImageSource aImage, ImageSource aImageSelected, ImageSource aImageUnavailable)
        {
            initBindingHelper();
            SetDefault();
            MenuText = MenuEntryText;
            ImageHeadSrc = aImage;
            ImageHeadSerlected = aImageSelected;
            ImageHeadAvailable = aImage;
            ImageHeadUnavailable = aImageUnavailable;
            this.ID = ID;
        }
        /// <summary>
        /// Same as the first overload, but replaces the NavigateToPage default from SetDefault with
        /// the given action.
        /// </summary>
        public OM2MenuItem(string MenuEntryText, MenuEntries ID, ImageSource aImage, ImageSource aImageSelected, ImageSource aImageUnavailable, CommmandActions CommandAction)
        {
            initBindingHelper();
            SetDefault();
            MenuText = MenuEntryText;
            ImageHeadSrc = aImage;
            ImageHeadSerlected = aImageSelected;
            ImageHeadAvailable = aImage;
            ImageHeadUnavailable = aImageUnavailable;
            this.ID = ID;
            this.CommandAction = CommandAction;
        }
        /// <summary>
        /// isEnabled is applied after SetDefault, so the passed value overrides its default of
        /// true.
        /// </summary>
        public OM2MenuItem(string MenuEntryText, MenuEntries ID, ImageSource aImage, ImageSource aImageSelected, ImageSource aImageUnavailable, bool isEnabled)
        {
            initBindingHelper();
            SetDefault();
            MenuText = MenuEntryText;
            ImageHeadSrc = aImage;
            ImageHeadSerlected = aImageSelected;
            ImageHeadAvailable = aImage;
            ImageHeadUnavailable = aImageUnavailable;
            this.ID = ID;
            this.isEnabled = isEnabled;
        }
        public OM2MenuItem(string MenuEntryText, MenuEntries ID, ImageSource aImage, ImageSource aImageSelected, ImageSource aImageUnavailable, int EntryForPageID)
        {
            initBindingHelper();
            SetDefault();
            MenuText = MenuEntryText;
            ImageHeadSrc = aImage;
            ImageHeadSerlected = aImageSelected;
            ImageHeadAvailable = aImage;
            ImageHeadUnavailable = aImageUnavailable;
            this.ID = ID;
            this.EntryForPageID = EntryForPageID;
            // Starts RelatedCardsOrPages as a one-element list; EntryForPageID 3 gives [3].
            this.RelatedCardsOrPages = new System.Collections.Generic.List<int>() { EntryForPageID};
        }
        public OM2MenuItem(string MenuEntryText, MenuEntries ID, ImageSource aImage, ImageSource aImageSelected, ImageSource aImageUnavailable, 
                            int EntryForPageID, System.Collections.Generic.List<int> RelatedCardsOrPages, bool isEnabled)
        {
            initBindingHelper();
            SetDefault();
            MenuText = MenuEntryText;
            ImageHeadSrc = aImage;
            ImageHeadSerlected = aImageSelected;
            ImageHeadAvailable = aImage;
            ImageHeadUnavailable = aImageUnavailable;
            this.ID = ID;
            this.EntryForPageID = EntryForPageID;
            // The caller's list is stored, not copied, and EntryForPageID is appended to it, so
            // passing [1, 2] with page 5 leaves that same list as [1, 2, 5]; a null list throws on
            // Add.
            this.RelatedCardsOrPages = RelatedCardsOrPages;
            this.RelatedCardsOrPages.Add(EntryForPageID);
            this.isEnabled = isEnabled;
        }

        /// <summary>
        /// Text-only entry: no images, and ID keeps its default value status (0) with no page ID.
        /// </summary>
        public OM2MenuItem(string MenuEntryText, bool isEnabled)
        {
            initBindingHelper();
            SetDefault();
            MenuText = MenuEntryText;
            this.isEnabled = isEnabled;
        }
        public OM2MenuItem(string MenuEntryText)
        {
            initBindingHelper();
            SetDefault();
            MenuText = MenuEntryText;
            this.isEnabled = isEnabled;
        }
        /// <summary>
        /// Creates the wrappers with defaults of not current page, enabled, not selected and empty
        /// text, and resets padding; it must run before any wrapped property is touched.
        /// </summary>
        private void initBindingHelper()
        {
            mvIsCurrentPage = new ObmeRia.MView.DatabindingHelper.MViewType<bool>(false);
            mvIsEnabled = new ObmeRia.MView.DatabindingHelper.MViewType<bool>(true);
            mvIsSelected = new ObmeRia.MView.DatabindingHelper.MViewType<bool>(false);
            mvMenuText = new ObmeRia.MView.DatabindingHelper.MViewType<string>("");
            ImagePadding = new System.Windows.Thickness(0);
            isPaddingSet = false;
        }
        /// <summary>
        /// Applies the behaviour defaults; the isEnabled and isCurrentPage values repeat what
        /// initBindingHelper already gave the wrappers.
        /// </summary>
        private void SetDefault()
        {
        
            CommandAction = CommmandActions.NavigateToPage;
            isLastEntry   = false;
            isEnabled     = true;
            isCurrentPage = false;
        }
    }

    public class OM2ListItem : OM2BaseListItem, IOM2ListItem
    {
        public string Name { get; set; }
        /// <summary>
        /// wlanteilen and meinSpeedport are pinned to 0 and 1, and later members continue from
        /// there, so unknown is 6 and MobilePassBrirenix is 8.
        /// </summary>
        public enum ItemID
        {
            wlanteilen =0,
            meinSpeedport =1,
            openrouterconfig,
            HSeinstellungen,
            openHsportal,
            openHsFinder,
            unknown,
            openAccounting,
            MobilePassBrirenix,
        }
        public ItemID    ID { get; set; }
        public bool      isLastEntry { get; set; }
        /// <summary>
        /// Unlike OM2MenuItem, these constructors create only the enabled and selected wrappers,
        /// and the ID falls back to unknown.
        /// </summary>
        public OM2ListItem(string aDeviceName, ImageSource aImage, ImageSource aImageSelected)
        {
            Name          = aDeviceName;
            ImageHeadSrc  = aImage;
            ImageHeadSerlected = aImageSelected;
            isLastEntry   = false;

            ID = ItemID.unknown;
            mvIsEnabled  = new ObmeRia.MView.DatabindingHelper.MViewType<bool>(true);
            mvIsSelected = new ObmeRia.MView.DatabindingHelper.MViewType<bool>(false);
        }
        public OM2ListItem(string aDeviceName, ImageSource aImage, ImageSource aImageSelected, ItemID aID)
        {
            Name = aDeviceName;
            ImageHeadSrc = aImage;
            ImageHeadSerlected = aImageSelected;
            isLastEntry = false;

            ID = aID;
            mvIsEnabled = new ObmeRia.MView.DatabindingHelper.MViewType<bool>(true);
            mvIsSelected = new ObmeRia.MView.DatabindingHelper.MViewType<bool>(false);
        }
        /// <summary>
        /// Name-only overload: the images stay null and isLastEntry keeps its default of false.
        /// </summary>
        public OM2ListItem(string aDeviceName)
        {
            Name = aDeviceName;
            ID = ItemID.unknown;
            mvIsEnabled = new ObmeRia.MView.DatabindingHelper.MViewType<bool>(true);
            mvIsSelected = new ObmeRia.MView.DatabindingHelper.MViewType<bool>(false);
        }
        /// <summary>
        /// Fluent setter that marks the item as a separator and returns it, for use directly after
        /// construction.
        /// </summary>
        public OM2ListItem SetAsseperator() 
        {
            isSeperator = true;
            return this;
        }
    }

    public class OM2ListItemSettings : OM2BaseListItem, IOM2ListItem
    {
        /// <summary>
        /// VMDHostEntry marks items built from a host entry; unknown marks the separator built by
        /// the parameterless constructor.
        /// </summary>
        public enum ItemSpeedportInfo
        {
            firmware,
            restart,
            reconnect,
            manual,
            enter_password,
            ApplikationStart,
            WLAN_Settings,
            WLAN_Share,
            VMDHostEntry,
            range_measurement,
            update,
            dataprivacy,
            notification,
            bandwidth,
            unknown,
        }

        public ItemSpeedportInfo SpeedportInfo;

        public string ItemHeaderTxt { get; set; }
        public string ItemHeaderValue1
        {
            get { return mvItemHeaderValue_1.Value; }
            set { mvItemHeaderValue_1.Value = value; }
        }
        public ObmeRia.MView.DatabindingHelper.MViewType<string> mvItemHeaderValue_1 { get; set; }
        public ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.MView.VMDHostEntry> mvHostEntry { get; set; }
        public string ItemHeaderValue2 { get; set; }
        public int    _id { get; set; }
        public bool   isLastEntry { get; set; }

        /// <summary>
        /// Host entry the item was built from, null for items built from strings; the private
        /// setter means only constructors here assign it.
        /// </summary>
        public ObmeRia.MView.VMDHostEntry FilledFromVMDHostEntry 
        {
            get { return mvHostEntry.Value; }
            private set { mvHostEntry.Value = value; }
        }

        /// <summary>
        /// OM2ListItemSettings来源字符串，构造器
        /// </summary>
        public OM2ListItemSettings(string aItemHeaderTxt, string aItemHeaderValue1, string aItemHeaderValue2, ItemSpeedportInfo speeddetail)
        {
            initList(aItemHeaderTxt, aItemHeaderValue1, aItemHeaderValue2, speeddetail);
        }

        // 升级到MViewType后，需要使用该构造方法
        public OM2ListItemSettings(string aItemHeaderTxt, ObmeRia.MView.DatabindingHelper.MViewType<string> aItemHeaderValue1, string aItemHeaderValue2, ItemSpeedportInfo speeddetail)
        {
            // Uses the caller's wrapper as mvItemHeaderValue_1 instead of creating one, then calls
            // the initList overload that leaves it untouched.
            mvItemHeaderValue_1 = aItemHeaderValue1;
            initList(aItemHeaderTxt, aItemHeaderValue2, speeddetail);
        }

        /// <summary>
        /// Does not assign mvItemHeaderValue_1, so the caller must already have set it.
        /// </summary>
        private void initList(string aItemHeaderTxt, string aItemHeaderValue2, ItemSpeedportInfo speeddetail)
        {
            mvHostEntry = new ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.MView.VMDHostEntry>(null);
            ItemHeaderTxt = aItemHeaderTxt;
            ItemHeaderValue2 = aItemHeaderValue2;
            isLastEntry = false;
            isSeperator = false;
            SpeedportInfo = speeddetail;
            mvIsEnabled = new ObmeRia.MView.DatabindingHelper.MViewType<bool>(true);
            mvIsSelected = new ObmeRia.MView.DatabindingHelper.MViewType<bool>(false);
        }
        private void initList(string aItemHeaderTxt, string aItemHeaderValue1, string aItemHeaderValue2, ItemSpeedportInfo speeddetail)
        {
            // The wrapper is created before ItemHeaderValue1 is assigned, because that setter
            // writes through it.
            mvItemHeaderValue_1 = new ObmeRia.MView.DatabindingHelper.MViewType<string>(string.Empty);
            mvHostEntry = new ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.MView.VMDHostEntry>(null);
            ItemHeaderTxt = aItemHeaderTxt;
            ItemHeaderValue1 = aItemHeaderValue1;
            ItemHeaderValue2 = aItemHeaderValue2;
            isLastEntry = false;
            isSeperator = false;
            SpeedportInfo = speeddetail;
            mvIsEnabled = new ObmeRia.MView.DatabindingHelper.MViewType<bool>(true);
            mvIsSelected = new ObmeRia.MView.DatabindingHelper.MViewType<bool>(false);
        }

        /// <summary>
        /// OM2ListItemSettings来源于MVDHostEntry构造器
        /// </summary>
        public OM2ListItemSettings(ObmeRia.MView.VMDHostEntry aVMDHostEntry)
        {
            // mvHostEntry must exist before FilledFromVMDHostEntry is assigned, since its private
            // setter writes into the wrapper.
            mvHostEntry = new ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.MView.VMDHostEntry>(null);
            FilledFromVMDHostEntry = aVMDHostEntry;

            // Falls back to the IP address when HostName is null or empty, giving " no name <" +
            // IPAddress + ">" with a leading space; a null aVMDHostEntry throws here.
            string name = string.IsNullOrEmpty(aVMDHostEntry.HostName) ? " no name <" + aVMDHostEntry.IPAddress+">" : aVMDHostEntry.HostName;

            mvItemHeaderValue_1 = new ObmeRia.MView.DatabindingHelper.MViewType<string>(string.Empty);
            ItemHeaderTxt = name;
            ItemHeaderValue1 = string.Empty;
            ItemHeaderValue2 = string.Empty;
            isLastEntry = false;
            isSeperator = false;
            SpeedportInfo = ItemSpeedportInfo.VMDHostEntry;
            mvIsEnabled = new ObmeRia.MView.DatabindingHelper.MViewType<bool>(true);
            mvIsSelected = new ObmeRia.MView.DatabindingHelper.MViewType<bool>(false);
            Tag = aVMDHostEntry.MACAddress;
        }

        /// <summary>
        /// Builds a disabled separator with SpeedportInfo unknown; mvItemHeaderValue_1 is not
        /// created, so ItemHeaderValue1 must not be read or written on such an item.
        /// </summary>
        public OM2ListItemSettings() { SpeedportInfo = ItemSpeedportInfo.unknown; isSeperator = true;
            mvIsEnabled = new ObmeRia.MView.DatabindingHelper.MViewType<bool>(false);
            mvIsSelected = new ObmeRia.MView.DatabindingHelper.MViewType<bool>(false);
            mvHostEntry = new ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.MView.VMDHostEntry>(null);
        }


    }


    /// <summary>
    /// Separate from OM2BaseListItem: wraps a VMDConnection with a sort priority and an update
    /// flag.
    /// </summary>
    public class WlanListEntry
    { 
        public bool isSeperator { get; set; }
        public bool isUpdated { get; set; }
        public ObmeRia.MView.VMDConnection Connection{ get; set; }

        public int  orderPrio {get; set;}
        /// <summary>
        /// Defaults every entry to orderPrio 1 and to not being a separator.
        /// </summary>
        private void init()
        {
            orderPrio = 1;
            isSeperator = false;
        }
        /// <summary>
        /// New entries start with isUpdated true; this class only ever sets it to true, never back
        /// to false.
        /// </summary>
        public WlanListEntry(ObmeRia.MView.VMDConnection connection)
        {
            init();
            this.Connection = connection;
            this.isUpdated = true;
        }

        /// <summary>
        /// Fluent setter replacing the default priority of 1, for example new
        /// WlanListEntry(c).SetOrderPrio(0).
        /// </summary>
        public WlanListEntry SetOrderPrio(int pos)
        {
            orderPrio = pos;
            return this;

        }

        /// <summary>
        /// Replaces the connection held by this entry and marks it updated again.
        /// </summary>
        public void UpdateEntry(ObmeRia.MView.VMDConnection connection)
        {
            this.Connection = connection;
            this.isUpdated = true;
        }
    }


}
