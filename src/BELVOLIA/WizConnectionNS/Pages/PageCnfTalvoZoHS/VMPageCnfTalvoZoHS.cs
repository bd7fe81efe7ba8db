/*
 * Bindable state for the hotspot page, used by VMLPageCnfTalvoZoHS, which sets VMDPageCnfTalvoZoHS
 * and PasswordBoxDB on activation and reads them in ApplyChanges. The constructor creates the
 * device list, title, visibility, encryption selection and Error, which starts at NoError. It also
 * binds the device-properties command to a handler that passes the selected device back to the
 * page object. At design time it adds two sample devices, sample login data and the InvalidLogin
 * notification.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

using ObmeRia.Model;
using ObmeRia.MView;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Controls;
using ObmeRia.View.Helper;
using System.Windows;
using System.Windows.Input;

using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using System.Runtime.InteropServices;
using WizConnectionNS.Shared.MView;
using Microsoft.Win32;

namespace WizConnectionNS.Pages.PageCnfTalvoZoHS
{
    public class VMPageCnfTalvoZoHS : VMPageBaseEx<VMLPageCnfTalvoZoHS, WizConnectionNS.Shared.MView.WizConnectionParameter>
    {
        //
        // Construction and Destruction
        //
        public VMPageCnfTalvoZoHS()
        {
            WLanDevList = new ObservableCollection<VMDWlanInterface>();
            this.Title = new MViewType<string>("Placeholder");
            this.WLANDeviceVisibility = new MViewType<Visibility>(Visibility.Visible);

            // The handler is attached to Executed after construction, not passed to the
            // constructor. Running the command opens the properties of the selected device.
            BindingCMDDeviceProperties = new CommandBinding(CMDDeviceProperties);
            BindingCMDDeviceProperties.Executed += new ExecutedRoutedEventHandler(BindingCMDDeviceProperties_Executed);

            EncTypeSel = new MViewType<VMDWlanEncType>(new VMDWlanEncType());
            Error = new MViewType<NewErrorDescription>(CnfTalvoZoHSNotifications.NoError);
            // Applies only at design time. At run time VMDPageCnfTalvoZoHS and PasswordBoxDB stay
            // null until the page object sets them in OnSetActive.
            if (ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime)
            {
                VMDWlanInterface tmpDev = new VMDWlanInterface();

                tmpDev.InterfaceDescription.Value = "Sample WLAN USB Stick";
                tmpDev.InterfaceGuid.Value = Guid.NewGuid();
                tmpDev.WLanIfaceState.Value = VMWlanInterfaceState.MVWLAN_INTERFACE_STATE_DISCONNECTED;
                WLanDevList.Add(tmpDev);
                tmpDev = new VMDWlanInterface();
                tmpDev.InterfaceDescription.Value = "Intel Centrino WLAN";
                tmpDev.InterfaceGuid.Value = Guid.NewGuid();
                tmpDev.WLanIfaceState.Value = VMWlanInterfaceState.MVWLAN_INTERFACE_STATE_DISCONNECTED;
                WLanDevList.Add(tmpDev);

                VMDPageCnfTalvoZoHS = new VMDPageCnfTalvoZoHS();
                VMDPageCnfTalvoZoHS.EMailUser.Value = "jane.doe@mail.example";
                VMDPageCnfTalvoZoHS.EMailKennwort = "123456789012";
                PasswordBoxDB = VMDPageCnfTalvoZoHS.InOutSecret;
                Error.Value = CnfTalvoZoHSNotifications.InvalidLogin;
            }
        }


        //
        // RoutedCommands
        //
        public static readonly RoutedCommand CMDDeviceProperties = new RoutedCommand("CMDDeviceProperties", typeof(VMPageCnfTalvoZoHS));

        //
        // Databinding Members
        //
        public VMDPageCnfTalvoZoHS VMDPageCnfTalvoZoHS { get; set; }
        public MViewType<NewErrorDescription> Error { get; set; }
        public MViewType<VMDWlanEncType> EncTypeSel { get; set; }
        public ObservableCollection<VMDWlanInterface> WLanDevList { get; set; }
        public MViewType<String> Title { get; set; }
        public PasswordBoxPlainTextDatabinding PasswordBoxDB { get; set; }
        public MViewType<Visibility> WLANDeviceVisibility { get; set; }

        public CommandBinding BindingCMDDeviceProperties
        {
            get;
            private set;
        }

        //
        // Logic
        //
        public void WrongTextInputEventHandler()
        {
            // Shows EMailWrongInputCharacter, which sets the e-mail field's brush off and shows
            // the horn image with its text.
            this.Error.Value = CnfTalvoZoHSNotifications.EMailWrongInputCharacter;
        }

        public void MatchingTextInputEventHandler()
        {
            // Switches back to the shared NoError instance, which clears the notification.
            this.Error.Value = CnfTalvoZoHSNotifications.NoError;
        }

        //
        // Helper Members
        //
        void MeineDienstePassword_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Resets to NoError only when another description is shown. The comparison is by
            // reference against the shared NoError instance.
            if (CnfTalvoZoHSNotifications.NoError != Error.Value)
            {
                Error.Value = CnfTalvoZoHSNotifications.NoError;
            }
        }

        //
        // Handler
        //
        void BindingCMDDeviceProperties_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Passes on the selected device; ShowDevicePropoerties does nothing for a null
            // selection.
            vml.ShowDevicePropoerties(this.VMDPageCnfTalvoZoHS.WLanDevSel.Value);
        }
    }
}
