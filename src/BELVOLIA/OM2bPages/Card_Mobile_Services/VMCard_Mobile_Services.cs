/*
 * View model of the Mobile Services card. It owns the list of menu entries shown on the page, the
 * page title and a routed command with its CommandBinding, which the view registers on the page.
 * Running the command takes the first selected entry from the ListBox passed as the command
 * parameter and hands it to the page logic object, which starts that entry's action. The entries
 * are created in Init_VM_Resources, which the logic object calls each time the page becomes
 * active.
 */
using System;

using ObmeRia;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Helper;

using T = BELVOLIA;
using S = BELVOLIA.Shared;


using System.Windows.Input;
using System.Windows;
using Fendavel.MSystemHlp;
using System.Windows.Controls;
using System.Windows.Media;
using BELVOLIA.Shared.View.Helper;
using ObmeRia.View.Controls;
using DlgManagerNS;
using BELVOLIA.Shared;



namespace BELVOLIA.OM2bPages.Card_Mobile_Services
{
    class VMCard_Mobile_Services : VMPageBase
    {
        public VMCard_Mobile_Services()
        {
            this.MOB_ServicesList = new CustomObservableCollection<MViewType<OM2ListItem>>();
            BindingCMDListItemTakeAction = new System.Windows.Input.CommandBinding( CMDListItemTakeAction, HandleExecutedCMDListItemTakeAction );
            pageTitel = new MViewType<string>(A.R.B(99316));
            listCount = new MViewType<string>("");
        }

        #region routed commands

        /// <summary>
        /// One static command object serves every instance; its name is the value of A.R.B(20095),
        /// its owner type is this class, and each instance binds its own handler through
        /// BindingCMDListItemTakeAction.
        /// </summary>
        public static readonly System.Windows.Input.RoutedCommand CMDListItemTakeAction = new System.Windows.Input.RoutedCommand(A.R.B(20095), typeof(VMCard_Mobile_Services));
        #endregion

        /// <summary>
        /// speed
        /// </summary>
        public VMLCard_Mobile_Services vml
        {
            get
            {
                return GetVML<VMLCard_Mobile_Services>();
            }
        }
        #region Properties
        public MViewType<string> pageTitel { get; set; }
        public MViewType<string> listCount { get; set; }
        public System.Windows.Controls.ListBox ListBox { get; set; }
        public MViewType<ImageSource> BackgroundImageSrc { get; set; }
        #endregion

        #region Bindings
        /// <summary>
        /// Handelt ListItemTakeAction
        /// </summary>
        public CommandBinding BindingCMDListItemTakeAction { get; set; }


        #endregion

        #region command execution

        /// <summary>
        /// Expects the ListBox itself as the command parameter; any other parameter, or an empty
        /// selection, makes the command do nothing.
        /// </summary>
        public void HandleExecutedCMDListItemTakeAction( object sender, ExecutedRoutedEventArgs e )
        {
            ListBox mo = e.Parameter as ListBox;

            if ( mo != null && mo.SelectedItems.Count > 0 )
            {
                MViewType<OM2ListItem> t = null;
                try
                {
                    // Only the first selected item is used, even when several are selected. An
                    // item of another type gives null through the as cast, and the handler then
                    // returns without any action.
                    t = mo.SelectedItems[0] as MViewType<OM2ListItem>;
                }
                catch ( Exception )
                {
                }

                if ( t == null )
                {
                    // error
                    return;
                }

                // Passes on the wrapped OM2ListItem; its ID decides which address the logic object
                // opens.
                vml.CMDHandleMenuCommandForEntry( t.Value );
            }
        }

        #endregion
        #region Properties

        /// <summary>
        /// The Mobile_Services list
        /// </summary>
        public CustomObservableCollection<MViewType<OM2ListItem>> MOB_ServicesList { get; set; }

        /// <summary>
        /// Selektierter Service
        /// </summary>
        public MViewType<MViewType<OM2ListItem>> SelectedService { get; set; }

        #endregion

        #region Methods
        /// <summary>
        /// Builds two entries, mobile pass first and hotspot finder second, each from a text taken
        /// from A.R.B, a 24x24 icon, a larger image and the ItemID that the logic object switches
        /// on.
        /// </summary>
        public void Init_VM_Resources()
        {
            // The count check keeps repeated calls, one per page activation, from adding the
            // entries again.
            if ( this.MOB_ServicesList.Count == 0)
            {
                this.MOB_ServicesList.Add( new MViewType<OM2ListItem>( new OM2ListItem(
                                                     A.R.B(99297),
                                                 ImageLoaderExt.GetImageFromEnum( ImagesEnum.CG_31_24x24_Gerätetypen_Handy_3G ),
                                                 ImageLoaderExt.GetImageFromEnum( ImagesEnum.CG_35_DSL_App ),
                                                 OM2ListItem.ItemID.MobilePassBrirenix ) )
                               );
                this.MOB_ServicesList.Add( new MViewType<OM2ListItem>( new OM2ListItem(
                                                                             A.R.B(87266),
                                                     ImageLoaderExt.GetImageFromEnum( ImagesEnum.CG_04_24x24_Hotspot ),
                                                     ImageLoaderExt.GetImageFromEnum( ImagesEnum.CG_03_Hotspot ),
                                                     OM2ListItem.ItemID.openHsFinder ) )
                               );
            }
        }

        #endregion

    }
}
