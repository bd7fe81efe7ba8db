/*
 * Holds the bindable state of the manual WLAN profile page and the fixed set of notifications it
 * can show. Each notification is built with NoError as its first argument plus settings for the
 * message text, the image and which field to highlight. Texts come from this page's language
 * resources. The logic class fills and reads the view model's properties and lists, and the
 * device-properties command is routed back to it. Selecting an encryption type updates the hint
 * text and hides the key field for Open; at design time the constructor fills in sample data.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using MCommon.Helper;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Controls;
using ObmeRia.View.Helper;
using WizConnectionNS.Shared.MView;
using WizConnectionNS.Shared.View.Helper;

namespace WizConnectionNS.Pages.PageCnfWLANProfileManual {

    public class WLANProfileManualDialogueNotifications {
        /// <summary>
        /// Reads a language resource entry by key for this page's ID.
        /// </summary>
        private static object GetRDEntry(string key) {
            return WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(
                _pageID, key);
        }

        /// <summary>
        /// Static field initialisers run in text order, so this must stay above the notifications
        /// that call GetRDEntry; moved below them, it would still be null when they are built.
        /// </summary>
        private static int? _pageID = (int)PageIDWizConnection.PageCnfWLANProfileManual;
        /// <summary>
        /// No text, no image and no field highlighted; every other notification passes this as its
        /// first argument and lists only its own settings.
        /// </summary>
        public static NewErrorDescription NoError = new NewErrorDescription(null, "",
            new ErrorSetting("notification", null),
                new ErrorSetting("notification_image", null),
                new ErrorSetting("Encryption_brush", false),
                new ErrorSetting("key_brush", false),
                new ErrorSetting("SSID_brush", false)
            );

        public static NewErrorDescription NoKey = new NewErrorDescription(NoError, "key",
            new ErrorSetting("notification", GetRDEntry("Error_NoKey")),
            new ErrorSetting("key_brush", true),
            new ErrorSetting("notification_image", ImagesEnum.ErrorHintGrayScale)
            );

        public static NewErrorDescription NoSSID = new NewErrorDescription(NoError, "SSID",
            new ErrorSetting("notification", GetRDEntry("Error_NoSSID")),
            new ErrorSetting("SSID_brush", true),
            new ErrorSetting("notification_image", ImagesEnum.ErrorHintGrayScale)
            );

        public static NewErrorDescription SSIDNotFound = new NewErrorDescription(NoError, "SSID",
            new ErrorSetting("notification", GetRDEntry("Error_SSIDNotFound")),
            new ErrorSetting("SSID_brush", true),
            new ErrorSetting("notification_image", ImagesEnum.ErrorHintGrayScale)
            );

        /// <summary>
        /// This and SSIDMaxChars use the Info image and set no field highlight of their own.
        /// </summary>
        public static NewErrorDescription WrongSSIDInput = new NewErrorDescription(NoError, "SSID",
            new ErrorSetting("notification", GetRDEntry("Error_WrongSSIDInput")),
            new ErrorSetting("notification_image", ImagesEnum.Info)
            );

        public static NewErrorDescription RouterWrongEncryption = new NewErrorDescription(NoError, "Encryption",
            new ErrorSetting("notification", GetRDEntry("Error_RouterWrongEncryption")),
            new ErrorSetting("Encryption_brush", true),
            new ErrorSetting("notification_image", ImagesEnum.ErrorHintGrayScale)
            );

        public static NewErrorDescription SSIDMaxChars = new NewErrorDescription(NoError, "SSID",
            new ErrorSetting("notification_image", ImagesEnum.Info),
            new ErrorSetting("notification", GetRDEntry("SSIDMaxChars"))
            );

        public static NewErrorDescription CleanupNotification = new NewErrorDescription(NoError, "",
            new ErrorSetting("notification", null)
            );
    }

    public class VMPageCnfWLANProfileManual : VMPageBaseEx<VMLPageCnfWLANProfileManual, WizConnectionParameter> {
        
        public MViewType<NewErrorDescription> Error { get; set; }
        public MViewType<string> RouterUsedEncryption { get; set; }

        public MViewType<string> RouterUsedSSID { get; set; }

        public VMDPageCnfWLANProfileManual VMDPageCnfWLANProfileManual { get; set; }

        public MViewType<string> Title { get; set; }

        public MViewType<Visibility> VisibilityNotTR64Router { get; set; }

        public ObservableCollection<VMDWlanEncType> EncTypeList { get; set; }
        public ObservableCollection<VMDWlanInterface> WLanDevList { get; set; }
        public MViewType<VMDWlanEncType> EncTypeSel { get; set; }
        public PasswordBoxPlainTextDatabinding PasswordBoxDB { get; set; }

        public MViewType<Visibility> NetzwerkschluesselVisibility { get; set; }

        public MViewType<string> EncrytionHint { get; set; }

        public VMPageCnfWLANProfileManual() {
            Title = new MViewType<string>("Placeholder");
            // These and EncrytionHint must exist before the EncTypeSel handler is fired below,
            // because the handler writes to both.
            NetzwerkschluesselVisibility = new MViewType<Visibility>(Visibility.Visible);
            EncTypeList = new ObservableCollection<VMDWlanEncType>();
            WLanDevList = new ObservableCollection<VMDWlanInterface>();
            EncrytionHint = new MViewType<string>("");
            EncTypeSel = new MViewType<VMDWlanEncType>(new VMDWlanEncType());
            EncTypeSel.PropertyChanged += EncTypeSel_PropertyChanged;
            // Runs the handler once at construction, so the hint and key visibility are set from
            // the initial selection.
            EncTypeSel.ForcePropertyUpdate();
            //BindingCMDDeviceProperties
            BindingCMDDeviceProperties = new CommandBinding(CMDDeviceProperties);
            BindingCMDDeviceProperties.Executed += BindingCMDDeviceProperties_Executed;

            // Placeholders until ApplyChanges fills them when it reports a mismatch.
            RouterUsedEncryption = new MViewType<string>(WlanHelper.WLanBssidFlatEncType.Open.ToString());
            RouterUsedSSID = new MViewType<string>(string.Empty);
            Error = new MViewType<NewErrorDescription>(WLANProfileManualDialogueNotifications.NoError);

            // Design-time only: sample encryption types, two devices, a key and the
            // wrong-encryption notice, so the designer shows a filled page.
            if (ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime) {
                VMDWlanEncType v = new VMDWlanEncType();
                v.EncType = WlanHelper.WLanBssidFlatEncType.WEP;
                EncTypeList.Add(v);

                v = new VMDWlanEncType();
                v.EncType = WlanHelper.WLanBssidFlatEncType.WPA_PSK;
                EncTypeList.Add(v);

                v = new VMDWlanEncType();
                v.EncType = WlanHelper.WLanBssidFlatEncType.WPA2_PSK;
                EncTypeList.Add(v);

                VMDWlanInterface i = new VMDWlanInterface();
                i.InterfaceDescription.Value = "Demo WLAN USB Stick";
                i.InterfaceGuid.Value = System.Guid.NewGuid();
                i.WLanIfaceState.Value = VMWlanInterfaceState.wlan_interface_state_disconnected;
                WLanDevList.Add(i);

                i = new VMDWlanInterface();
                i.InterfaceDescription.Value = "Intel Centrino WLAN";
                i.InterfaceGuid.Value = System.Guid.NewGuid();
                i.WLanIfaceState.Value = VMWlanInterfaceState.wlan_interface_state_disconnected;
                WLanDevList.Add(i);

                VMDPageCnfWLANProfileManual = new VMDPageCnfWLANProfileManual();
                VMDPageCnfWLANProfileManual.Netzwerkschluessel = "123456789012";
                PasswordBoxDB = VMDPageCnfWLANProfileManual.InOutSecret;
                Error.Value = WLANProfileManualDialogueNotifications.RouterWrongEncryption;

            }





        }

        /// <summary>
        /// The hint follows the selected type; Undefined and Unknown clear it, and values not
        /// listed leave it unchanged. The key field is hidden only for Open, and Hidden keeps its
        /// layout space.
        /// </summary>
        private void EncTypeSel_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (EncTypeSel == null || EncTypeSel.Value == null) {
                return;
            }
            switch (EncTypeSel.Value.EncType) {
                case WlanHelper.WLanBssidFlatEncType.Undefined:
                    EncrytionHint.Value = "";
                    break;
                case WlanHelper.WLanBssidFlatEncType.Open:
                    EncrytionHint.Value = "keine Sicherheit";
                    break;
                case WlanHelper.WLanBssidFlatEncType.WEP:
                    EncrytionHint.Value = "Mittlere Sicherheit mit WEP";
                    break;
                case WlanHelper.WLanBssidFlatEncType.WPA_PSK:
                    EncrytionHint.Value = "Hohe Sicherheit mit WPA (min. 8 Zeichen)";
                    break;
                case WlanHelper.WLanBssidFlatEncType.WPA2_PSK:
                    EncrytionHint.Value = "Höchste Sicherheit mit WPA2 (min. 8 Zeichen)";
                    break;
                case WlanHelper.WLanBssidFlatEncType.Unknown:
                    EncrytionHint.Value = "";
                    break;
            }

            if (EncTypeSel.Value.EncType == WlanHelper.WLanBssidFlatEncType.Open) {
                NetzwerkschluesselVisibility.Value = Visibility.Hidden;
            } else {
                NetzwerkschluesselVisibility.Value = Visibility.Visible;
            }
        }

        /// <summary>Das ist das deviceProperties Binding
        /// </summary>
        public System.Windows.Input.CommandBinding BindingCMDDeviceProperties { get; private set; }

        /// <summary>
        /// The view raises this routed command, and BindingCMDDeviceProperties links it to the
        /// handler below, which opens the selected device's properties through the logic class.
        /// </summary>
        public static readonly RoutedCommand CMDDeviceProperties = new RoutedCommand("CMDDeviceProperties",
            typeof (VMPageCnfWLANProfileManual));

        private void BindingCMDDeviceProperties_Executed(object sender, ExecutedRoutedEventArgs e) {
            base.vml.ShowDevicePropoerties(VMDPageCnfWLANProfileManual.WLanDevSel.Value);
        }


        /// <summary>
        /// Sets the wrong-SSID info notice and forces its change to be raised.
        /// </summary>
        public void wrongSSIDInput() {

            Error.Value = WLANProfileManualDialogueNotifications.WrongSSIDInput;
            Error.ForcePropertyUpdate();
        }


        /// <summary>
        /// Clears the notification; the logic class calls this on every password change.
        /// </summary>
        public void MatchingInput() {
            Error.Value = WLANProfileManualDialogueNotifications.NoError;
            Error.ForcePropertyUpdate();
        }


    }

}
