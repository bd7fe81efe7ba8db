/*
 * Keeps a set of bindable view values for an internet availability indicator in step with the
 * application's main state. The constructor captures the creating thread's dispatcher and the
 * application object. Start subscribes to MainStateChanged, and each event is marshalled to that
 * dispatcher. There it copies the new INetAvailable value and calls SetHeadingAndSubline2, which
 * derives the heading, subline and hyperlink text and shows or hides the title bar's right button.
 * Dispose unsubscribes and clears INetAvailable so that late callbacks stop, and Start must come
 * after construction.
 */
using System;
using System.Collections.Generic;
using ObmeRia.MView;
using ObmeRia.MView.DatabindingHelper;
using System.Windows;
using System.Windows.Threading;
using ObmeRia.Model;
using ObmeRia.View.Helper;

namespace ObmeRia.View.Controls
{
    public class INetAvailabilityIndicatorStateBindingTarget: IDisposable
    {
        /// <summary>
        /// The application object cast to IOM2b_ModelMain; it is null when the application does not
        /// implement that interface, and then Start and Dispose throw when they call
        /// GetMainStateMgmt.
        /// </summary>
        protected readonly IOM2b_ModelMain _om2bMM;
        protected Dispatcher _guiDispatcher;

        public INetAvailabilityIndicatorStateBindingTarget()
        {
            INetAvailable = new MViewType<bool?>(null);
            SecondColumnWidth = new MViewType<GridLength>(new GridLength(1, GridUnitType.Star));
            ToolTipText = new MViewType<String>(null);
            HeadingText = new MViewType<string>("");
            SublineText = new MViewType<string>("");
            // Field initializers run before the constructor body, so WLAN_CONNECT_TEXT_WLAN
            // already holds its text here.
            WlanList_Hyperlink_Text = new MViewType<string>(WLAN_CONNECT_TEXT_WLAN);
            ShowWlanList_Hyperlink_Visibility = new MViewType<Visibility>(Visibility.Collapsed);
            SublineText_Visibility = new MViewType<Visibility>(Visibility.Collapsed);

            _om2bMM = Application.Current as IOM2b_ModelMain;
            // This is captured from the constructing thread, so the instance must be created on
            // the GUI thread for the marshalled updates and the TitleBar calls to run there.
            _guiDispatcher = Dispatcher.CurrentDispatcher;            
        }

        /// <summary>
        /// Nullable, wahr wenn verbunden, falsch wenn anderweitig in vielversprechende Netzsituation, null wenn nicht beliebig
        /// </summary>
        public MViewType<bool?> INetAvailable { get; set; }
        public MViewType<string> ToolTipText { get; set; }
        public MViewType<string> HeadingText { get; set; }
        public MViewType<string> SublineText { get; set; }
        public MViewType<GridLength> SecondColumnWidth { get; set; }
        public MViewType<Visibility> ShowWlanList_Hyperlink_Visibility { get; set; }
        public MViewType<string> WlanList_Hyperlink_Text { get; set; }
        public MViewType<Visibility> SublineText_Visibility { get; set; }

        public string WLAN_CONNECT_TEXT_WLAN = "Mit einem anderen WLAN verbinden";
        public string WLAN_CONNECT_TEXT_LAN = "Mit einem WLAN-Netzwerk verbinden";

        public void Start()
        {
            _om2bMM.GetMainStateMgmt().MainStateChanged += 
                new EventHandler<VMDMainStateEventArgs>(INetAvailabilityIndicatorStateBindingTarget_MainStateChanged);
        }

        public void Dispose()
        {
            // A new delegate over the same instance and method compares equal to the one added in
            // Start, so this removes that subscription.
            _om2bMM.GetMainStateMgmt().MainStateChanged -= 
                new EventHandler<VMDMainStateEventArgs>(INetAvailabilityIndicatorStateBindingTarget_MainStateChanged);
            // INetAvailable is null after Dispose, so a callback already queued on the dispatcher
            // does nothing when it runs.
            INetAvailable = null;
        }

        private void INetAvailabilityIndicatorStateBindingTarget_MainStateChanged(object sender, VMDMainStateEventArgs e)
        {
            // The event may arrive on any thread; BeginInvoke queues the update asynchronously on
            // the captured dispatcher, so the handler returns before the view values change.
            _guiDispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(delegate
            {
                if (INetAvailable == null)
                    return null;
                INetAvailable.Value = e._newState.INetAvailable;
                SetHeadingAndSubline2(e._newState);
                bool Online = INetAvailable.Value.GetValueOrDefault(false);
                return null;
            }), null);
        }

        private void Set_Subline_Text(string strText)
        {
            // Null or empty text only hides the subline; SublineText keeps its previous string.
            if (string.IsNullOrEmpty(strText))
            {
                SublineText_Visibility.Value = Visibility.Collapsed;
                return;
            }

            SublineText.Value = strText;
            SublineText_Visibility.Value = Visibility.Visible;
        }

        /// <summary>
        /// The heading depends only on INetAvailable being exactly true, so false and null both
        /// give OFFLINE, and a null eData also gives OFFLINE and a hidden subline. Example:
        /// INetAvailable true and a WLANProfile connection with SSID Home yield MIT INTERNET
        /// VERBUNDEN and ÜBER WLAN „Home“.
        /// </summary>
        public void SetHeadingAndSubline2(VMDMain eData)
        {
            if (eData != null && eData.INetAvailable == true)
            {
                HeadingText.Value = "MIT INTERNET VERBUNDEN";
                TitleBar.self.ShowButtonRight();
            }
            else
            {
                HeadingText.Value = "OFFLINE";
                TitleBar.self.HideButtonRight();
            }

            // For a connection type other than LAN or the three WLAN types, neither the hyperlink
            // text nor the subline is changed, so their previous values remain.
            if (eData != null && eData.bestConnVMD != null)
            {   // Es gibt eine verfuegbare Connection
                if (eData.bestConnVMD.Type == VMConnectionType.LAN)
                {   // LAN-Kabelparamater
                    WlanList_Hyperlink_Text.Value = WLAN_CONNECT_TEXT_LAN;

                    // LAN über Bandbreiteninformationen bereits bekannt: MIT INTERNET VERBUNDEN
                    if (eData.INetAvailable == true)
                    {
                        Set_Subline_Text("ÜBER LAN-KABEL");
                    }
                    else
                    {   // LAN OHNE Internet-Verbindung
                        Set_Subline_Text("LAN-KABEL ANGESCHLOSSEN");
                    }
                }
                else if (eData.bestConnVMD.Type == VMConnectionType.WLANBssid
                    || eData.bestConnVMD.Type == VMConnectionType.WLANProfile
                    || eData.bestConnVMD.Type == VMConnectionType.WLANThirdParty)
                {   //WLAN verfügbar, und Anzeige des Namens.
                    WlanList_Hyperlink_Text.Value = WLAN_CONNECT_TEXT_WLAN;

                    // In Reichweite befindliche WLAN bereits über Bandbreiteninformationen bekannt: MIT INTERNET VERBUNDEN
                    if (eData.INetAvailable == true)
                    {
                        // Third-party connections and empty SSIDs use the generic wording without
                        // a network name.
                        if (String.IsNullOrEmpty(eData.bestConnVMD.WLANSSID) || eData.bestConnVMD.Type == VMConnectionType.WLANThirdParty)
                        {   //Von BMI wird "ThirdParty" ausgegeben, falls Browser oeffnet.
                            Set_Subline_Text("ÜBER WLAN");
                        }
                        else
                        {
                            Set_Subline_Text("ÜBER WLAN „" + eData.bestConnVMD.WLANSSID + "“");
                        }
                    }
                    else
                    {   // WLAN OHNE Internet-Verbindung: Im Moment fuer LAN und WLAN gleich
                        if (String.IsNullOrEmpty(eData.bestConnVMD.WLANSSID) || eData.bestConnVMD.Type == VMConnectionType.WLANThirdParty)
                        {
                            Set_Subline_Text("WLAN VERFÜGBAR");
                        }
                        else
                        {
                            Set_Subline_Text("WLAN „" + eData.bestConnVMD.WLANSSID + "“ VERFÜGBAR");
                        }
                    }
                }
            }
            else
            {
                Set_Subline_Text(String.Empty);
            }
        }
    }
}
