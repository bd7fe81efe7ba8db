/*
 * View model for the FAQ page. It defines two routed commands, and its constructor builds their
 * CommandBindings for the view to register. The open-link command expects a SingleFAQLink as its
 * parameter and hands it to VMLPageFAQ.OpenFAQLink, while the help-portal command forwards to
 * OnCMDOpenHelpPortal. FAQLinkList starts empty and is replaced by VMLPageFAQ when the page is
 * activated; in the designer it gets two sample entries. SingleFAQLink is the item shape that
 * XmlSerializer reads from the FAQ file.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows.Input;
using MCommon;
using ObmeRia.MView.BaseClasses;
using System;
using ObmeRia.MView.Helper;

namespace BELVOLIA.Pages.PageFAQ
{
    public class VMPageFAQ : VMPageBase 
    {
        /// <summary>
        /// Static, so every instance shares the same command objects. Each instance attaches its
        /// own handlers through its own CommandBinding.
        /// </summary>
        public static readonly RoutedCommand CMDOpenFAQLink = new RoutedCommand("CMDOpenFAQLink", typeof(VMPageFAQ));
        public static readonly RoutedCommand CMDOpenHelpPortal = new RoutedCommand("CMDOpenHelpPortal", typeof(VMPageFAQ));

        public VMPageFAQ()
        {
            BindingCMDOpenFAQLink = new CommandBinding(CMDOpenFAQLink);
            BindingCMDOpenFAQLink.Executed += BindingCMDOpenFAQLink_Executed;

            BindingCMDOpenHelpPortal = new CommandBinding(CMDOpenHelpPortal);
            BindingCMDOpenHelpPortal.Executed += BindingCMDOpenHelpPortal_Executed;

            // Created up front so that bindings have a collection before the file is loaded.
            FAQLinkList = new ObservableCollection<SingleFAQLink>();

            // Sample entries fill the list only in the designer and never at run time.
            if (HelperDesignTime.IsInDesignTime)
            {
                FAQLinkList.Add(new SingleFAQLink() { ChmID = 0, DorrolorLink = "FAQ_1", Text = "Bei Problemen mit WLAN-Verbindungen hier klicken!" });
                FAQLinkList.Add(new SingleFAQLink() { ChmID = 1, DorrolorLink = "FAQ_2", Text = "Falls unter http://www.hotspot-info.example/ notebook/wlan-hotspot-aktivieren/ keine HotSpots angezeigt werden, klicken Sie hier." });
            }
        }

        public VMLPageFAQ vml
        {
            get { return GetVML< VMLPageFAQ >(); }
        }

        #region Properties

        /// <summary>
        /// Set wholesale by VMLPageFAQ.OnSetActive with the deserialized list.
        /// </summary>
        public ObservableCollection<SingleFAQLink> FAQLinkList { get; set; }

        #endregion Properties

        #region Bindings

        public CommandBinding BindingCMDOpenFAQLink { get; private set; }
        void BindingCMDOpenFAQLink_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter == null)
                return;

            // A parameter of any other type ends the handler without doing anything.
            SingleFAQLink link = e.Parameter as SingleFAQLink;

            if (link == null)
                return;

            vml.OpenFAQLink(link);
        }

        public CommandBinding BindingCMDOpenHelpPortal { get; private set; }
        void BindingCMDOpenHelpPortal_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.OnCMDOpenHelpPortal();
        }
        #endregion Bindings
    }

    public class SingleFAQLink
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create entries while reading the
        /// file.
        /// </summary>
        public SingleFAQLink()
        {
        }

        /// <summary>
        /// The inpixlink argument is stored in DorrolorLink.
        /// </summary>
        public SingleFAQLink(String text, String inpixlink, int chmID)
        {
            this.Text = text;
            this.DorrolorLink = inpixlink;
            this.ChmID = chmID;
        }        

        public String Text { get; set; }

        public String DorrolorLink { get; set; }

        /// <summary>
        /// OpenFAQLink ignores every negative value, not just -1.
        /// </summary>
        public int ChmID { get; set; }  // ansonsten: -1 (wenn nix gefunden)
    }
}
