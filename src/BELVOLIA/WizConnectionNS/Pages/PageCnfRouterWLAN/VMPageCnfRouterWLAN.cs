/*
 * Backs the WLAN settings page with bound values: title texts, the router WLAN data object, the
 * list of encryption types, the password box binding, an encryption hint and the key field's
 * visibility. The constructor creates each bound value and wires three routed commands. Each
 * command handler passes the call on to the page's logic object. Once the data object and its
 * EncTypeSel are in place, DelayedInit subscribes to changes of the selected encryption type. From
 * then on, each change rewrites the hint text and shows or hides the network key field.
 */
using MCommon.Helper;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Controls;
using System.Collections.ObjectModel;
using System.Windows.Input;
using WizConnectionNS.Shared.MView;

namespace WizConnectionNS.Pages.PageCnfRouterWLAN
{
    /// <summary>
    /// Enthält den ViewModel für die View (XAML) "Page_cnfrouterwlan el".
    /// </summary>
    public class VMPageCnfRouterWLAN : VMPageBaseEx<VMLPageCnfRouterWLAN, WizConnectionParameter>
    {
        #region Databinding
        public MViewType<string> Title { get; set; }
        public MViewType<string> SubTitle { get; set; }
        public VMDPageCnfRouterWLAN VMDPageCnfRouterWLAN { get; set; }
        public ObservableCollection<VMDWlanEncType> EncTypeList { get; set; }
        public PasswordBoxPlainTextDatabinding PasswordBoxDB { get; set; }
        /// <summary>
        /// Visible by default. EncTypeSel_PropertyChanged sets it to Hidden only for Open
        /// encryption; WPF's Hidden, unlike Collapsed, keeps the field's layout space.
        /// </summary>
        public MViewType<System.Windows.Visibility> NetzwerkschluesselVisibility { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="VMPageCnfRouterWLAN"/> class.
        /// </summary>
        public VMPageCnfRouterWLAN()
        {
            NetzwerkschluesselVisibility = new MViewType<System.Windows.Visibility>(System.Windows.Visibility.Visible);

            #region OnRecieveCommandsFromView
            // The static RoutedCommand fields declared further down are initialized before any
            // instance constructor runs, so each CommandBinding gets a non-null command paired
            // with its forwarding handler.
            BindingCMDGenerateSsid = new CommandBinding(VMPageCnfRouterWLAN.CMDGenerateSsid, this.HandleCMDGenerateSsid);
            BindingCMDGenerateKey = new CommandBinding(VMPageCnfRouterWLAN.CMDGenerateKey, this.HandleCMDGenerateKey);
            BindingCMDCnfWLANImport = new CommandBinding(VMPageCnfRouterWLAN.CMDCnfWLANImport, this.HandleCMDCnfWLANImport);
            #endregion

            EncTypeList = new ObservableCollection<VMDWlanEncType>();

            Title = new MViewType<string>("Placeholder");
            SubTitle = new MViewType<string>("Placeholder");
            // Must exist before DelayedInit runs, because EncTypeSel_PropertyChanged assigns
            // EncrytionHint.Value without checking it for null.
            EncrytionHint = new MViewType<string>("");   

            #region Nur im Designer
            // Sample data for the XAML designer only: three encryption types, plus a data object
            // whose InOutSecret feeds the password box binding. At run time this block is skipped,
            // and EncTypeList stays empty here.
            if (ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime)
            {
                VMDWlanEncType item = new VMDWlanEncType();
                item.EncType = MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WEP;
                EncTypeList.Add(item);
                item = new VMDWlanEncType();
                item.EncType = MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA_PSK;
                EncTypeList.Add(item);
                item = new VMDWlanEncType();
                item.EncType = MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA2_PSK;
                EncTypeList.Add(item);
                VMDPageCnfRouterWLAN = new VMDPageCnfRouterWLAN();
                VMDPageCnfRouterWLAN.Secret = "123456789012";
                PasswordBoxDB = VMDPageCnfRouterWLAN.InOutSecret;
            }
            #endregion
        }

        bool _DelayedInitWasCalled;
        /// <summary>
        /// Hooks the encryption hint and key visibility to the selected encryption type, at most
        /// once per instance.
        /// </summary>
        internal void DelayedInit()
        {
            if (_DelayedInitWasCalled) return;
            // The flag is set before the null checks. If the first call comes while
            // VMDPageCnfRouterWLAN or its EncTypeSel is still null, no handler is attached and
            // every later call returns at once. Call this only after the data object has been
            // assigned.
            _DelayedInitWasCalled = true;
            if (VMDPageCnfRouterWLAN != null
                && VMDPageCnfRouterWLAN.EncTypeSel != null)
            {
                VMDPageCnfRouterWLAN.EncTypeSel.PropertyChanged += EncTypeSel_PropertyChanged;
                // Runs after the subscription, so any change notification this raises reaches the
                // handler just attached, and the hint can match the current selection.
                VMDPageCnfRouterWLAN.EncTypeSel.ForcePropertyUpdate();
            }
        }

        /// <summary>
        /// Derives the hint text and key field visibility from the selected encryption type. It
        /// returns without changes if the data object, EncTypeSel or its Value is null.
        /// </summary>
        private void EncTypeSel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (VMDPageCnfRouterWLAN == null) return;
            if (VMDPageCnfRouterWLAN.EncTypeSel == null) return;
            VMDWlanEncType item = VMDPageCnfRouterWLAN.EncTypeSel.Value;
            if (item == null) return;
            // Example: WPA2_PSK sets the hint to the "Höchste Sicherheit" text and leaves the key
            // field Visible. Open sets "keine Sicherheit" and hides the field. An enum value with
            // no case here keeps the previous hint.
            switch (item.EncType)
            {
                case MCommon.Helper.WlanHelper.WLanBssidFlatEncType.Open:
                    EncrytionHint.Value = "keine Sicherheit";
                    break;
                case MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WEP:
                    EncrytionHint.Value = "Mittlere Sicherheit mit WEP";
                    break;
                case MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA_PSK:
                    EncrytionHint.Value = "Hohe Sicherheit mit WPA (min. 8 Zeichen)";
                    break;
                case MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA2_PSK:
                    EncrytionHint.Value = "Höchste Sicherheit mit WPA2 (min. 8 Zeichen)";
                    break;
                case MCommon.Helper.WlanHelper.WLanBssidFlatEncType.Unknown:
                    EncrytionHint.Value = "";
                    break;
                case MCommon.Helper.WlanHelper.WLanBssidFlatEncType.Undefined:
                    EncrytionHint.Value = "";
                    break;
            }
            // Reads the same item as the local item above, which is already known to be non-null.
            // Only Open hides the key field; every other type shows it.
            if (VMDPageCnfRouterWLAN.EncTypeSel.Value.EncType == MCommon.Helper.WlanHelper.WLanBssidFlatEncType.Open)
            {
                NetzwerkschluesselVisibility.Value = System.Windows.Visibility.Hidden;
            }
            else
            {
                NetzwerkschluesselVisibility.Value = System.Windows.Visibility.Visible;
            }
        }

        #endregion

        #region Befehle der View die die Logik im ViewMode ausführen
        public void EnableWLan_PropertyChanged(object sender,
                                               System.ComponentModel.PropertyChangedEventArgs e)
        {
        }
        #endregion

        #region OnCMDSsidGenerate

        /// <summary>
        /// Command: RoutedCommand "CMDGenerateSsid"
        /// </summary>
        public CommandBinding BindingCMDGenerateSsid { get; set; }
        /// <summary>
        /// Does nothing when no logic object is attached; otherwise the logic object handles the
        /// generate action.
        /// </summary>
        public void HandleCMDGenerateSsid(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            //Methode in Page's Logik bzw. deren Code-Behind aufrufen
            if (this.vml != null)
            {
                this.vml.OnCMDGenerateSsid();
            }
        }

        #endregion

        #region OnCMDKeyGenerate

        /// <summary>
        /// Command: RoutedCommand "CMDGenerateKey"
        /// </summary>
        public static readonly RoutedCommand CMDGenerateSsid = new RoutedCommand("CMDGenerateSsid", typeof(VMPageCnfRouterWLAN));
        /// <summary>
        /// Static, so one command object per type is shared by all instances and their
        /// CommandBindings.
        /// </summary>
        public static readonly RoutedCommand CMDGenerateKey = new RoutedCommand("CMDGenerateKey", typeof(VMPageCnfRouterWLAN));
        public static readonly RoutedCommand CMDCnfWLANImport = new RoutedCommand("CMDCnfWLANImport", typeof(VMPageCnfRouterWLAN));

        public CommandBinding BindingCMDGenerateKey { get; set; }
        public void HandleCMDGenerateKey(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            //Methode in Page's Logik bzw. deren Code-Behind aufrufen
            if (this.vml != null)
            {
                this.vml.OnCMDGenerateKey();
            }
        }

        #endregion

        #region OnCMDCnfWLANImport

        /// <summary>
        /// Command: RoutedCommand "CMDCnfWLANImport"
        /// </summary>
        public CommandBinding BindingCMDCnfWLANImport { get; set; }
        public void HandleCMDCnfWLANImport(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            //Methode in Page's Logik bzw. deren Code-Behind aufrufen
            if (this.vml != null)
            {
                this.vml.OnCMDCnfWLANImport();
            }
        }

        #endregion


        /// <summary>
        /// Bound hint text for the selected encryption type. It starts empty in the constructor and
        /// is then written only by EncTypeSel_PropertyChanged.
        /// </summary>
        public MViewType<string> EncrytionHint { get; set; }
    }
}
