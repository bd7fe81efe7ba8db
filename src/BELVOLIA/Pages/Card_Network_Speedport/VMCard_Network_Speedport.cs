using ObmeRia;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Helper;
using ObmeRia.View.Controls;
using ObmeRia.Model;
using DlgManagerNS;
using System;
using System.Windows;
using System.Windows.Input;
using System.Net.Sockets;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using Fendavel.MSystemHlp;
using BELVOLIA.Shared.View.Helper;
using BELVOLIA.Shared.MView;
using BELVOLIA.Shared.Model;

namespace BELVOLIA.Pages.Card_Network_Speedport{
    internal class VMCard_Network_Speedport : VMPageBase{
    #region Variablen
        public static readonly RoutedCommand CMDListItemTakeAction = new RoutedCommand("CMDListItemTakeAction", typeof(VMCard_Network_Speedport));
        public VMLCard_Network_Speedport vml { get { return GetVML<VMLCard_Network_Speedport>(); } }
        public ListBox ListBox { get; set; }
        public MViewType<string> pageTitel { get; set; }
        public MViewType<ImageSource> BackgroundImageSrc { get; set; }
        public CommandBinding BindingCMDListItemTakeAction { get; set; }
        #endregion

        #region Konstruktor, Ini
        public VMCard_Network_Speedport(){
            this.BindingCMDListItemTakeAction = new CommandBinding(CMDListItemTakeAction, this.HandleExecutedCMDListItemTakeAction);
            this.SpeedPortActionList = new CustomObservableCollection<MViewType<OM2ListItem>>();

            this.pageTitel = new MViewType<string>("Speedport");

            this._wlanshare = new MViewType<OM2ListItem>(new OM2ListItem(A.R.B(84612), ImageLoaderExt.GetImageFromEnum(ImagesEnum.InfoWhiteStd), ImageLoaderExt.GetImageFromEnum(ImagesEnum.InfoWhiteAct), OM2ListItem.ItemID.wlanteilen));
            this._openrouterConfig = new MViewType<OM2ListItem>(new OM2ListItem(A.R.B(77890), ImageLoaderExt.GetImageFromEnum(ImagesEnum.Arrow_right_Std), ImageLoaderExt.GetImageFromEnum(ImagesEnum.Arrow_right_Act), OM2ListItem.ItemID.openrouterconfig));
            this._meinSpeedport = new MViewType<OM2ListItem>(new OM2ListItem(A.R.B(84657), ImageLoaderExt.GetImageFromEnum(ImagesEnum.Arrow_right_Std), ImageLoaderExt.GetImageFromEnum(ImagesEnum.Arrow_right_Act), OM2ListItem.ItemID.meinSpeedport));
        }
        #endregion

        #region Befehl handeln

        public void HandleExecutedCMDListItemTakeAction(Object sender, ExecutedRoutedEventArgs e){
            ListBox listBox = e.Parameter as ListBox;
            MViewType<OM2ListItem> mvt_oM2ListItem = null;
            if (listBox != null && listBox.SelectedItems.Count > 0){
                try{
                    mvt_oM2ListItem = (listBox.SelectedItems[0] as MViewType<OM2ListItem>);
                    int selndx = this.ListBox.SelectedIndex;
                }catch (Exception){

                }
            }
            if (mvt_oM2ListItem == null)
                {
                return;
                }
            this.vml.HandleMenuCommandForEntry(mvt_oM2ListItem.Value);
        }
        #endregion

        public MViewType<OM2ListItem> _wlanshare { get; set; }
        public MViewType<OM2ListItem> _openrouterConfig { get; set; }
        public MViewType<OM2ListItem> _meinSpeedport { get; set; }

        public CustomObservableCollection<MViewType<OM2ListItem>> SpeedPortActionList { get; set; }
        public MViewType<MViewType<OM2ListItem>> SelectedSpeedPortAction { get; set; }
    }
}
