/*
 * Bindable state for the dial-connection page: the connection list, a doubly wrapped selection, a
 * refresh-animation flag and a refresh command. A change of selection recomputes the Dial button
 * through the paired VMLPageDlgDialConnection. Running the refresh command animates the button for
 * a fixed time and rebuilds the list. In design mode three sample entries are added so the view
 * has content.
 */
using DlgManagerNS.Shared.MView;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.Ras;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.Model;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace DlgManagerNS.Pages.PageDlgDialConnection
{
    public class VMPageDlgDialConnection : VMPageBase
    {
        /// <summary>
        /// The routed command is shared by all instances; each instance has its own CommandBinding,
        /// which the view adds to its CommandBindings.
        /// </summary>
        public static readonly RoutedCommand CMDRefreshConnections = new RoutedCommand("CMDRefreshConnections", typeof(VMPageDlgDialConnection));
        public CommandBinding
              BindingCMDRefreshConnections
        {
            get;
            private set;
        }
        /// <summary>
        /// Sets the flag, then starts a one-shot timer that clears it after _refreshTimeMs (10000
        /// ms, that is 10 s). The timer callback runs on a thread-pool thread. The list rebuild
        /// itself runs synchronously in this handler.
        /// </summary>
        private void BindingCMDRefreshConnections_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            BtnRefreshIsAnimated.Value = true;
            _timerRefreshConnections = new System.Threading.Timer(
                                    new TimerCallback(delegate(object o)
                                    {
                                        BtnRefreshIsAnimated.Value = false;
                                    }),
                                    null, _refreshTimeMs, Timeout.Infinite);
            if (vml != null)
            {
                vml.UpdateConnections();
            }
        }
        private System.Threading.Timer _timerRefreshConnections = null;
        /// <summary>
        /// The outer value is the selected list wrapper and the inner Value is the entry, so
        /// readers must null-check both levels.
        /// </summary>
        public MViewType<MViewType<VMDConnection>> SelectedConnection { get; set; }
        public CustomObservableCollection<MViewType<VMDConnection>> Connections { get; set; }
        public MViewType<bool> BtnRefreshIsAnimated { get; set; }

        public VMPageDlgDialConnection()
        {
            Connections = new CustomObservableCollection<MViewType<VMDConnection>>();
            SelectedConnection = new MViewType<MViewType<VMDConnection>>(null);
            // Any change to the selected wrapper re-evaluates the Dial button.
            SelectedConnection.PropertyChanged += SelectedConnection_PropertyChanged;

            BtnRefreshIsAnimated = new MViewType<bool>(false);

            BindingCMDRefreshConnections = new CommandBinding(CMDRefreshConnections);
            BindingCMDRefreshConnections.Executed += BindingCMDRefreshConnections_Executed;            

            // Sample entries with long names of each kind let the designer show the layout.
            if (HelperDesignTime.IsInDesignTime)
            {
                MViewType<VMDConnection> entry = new MViewType<VMDConnection>(new VMDConnection() { Type = VMConnectionType.LAN });
                entry.Value.Name = "LAN45678901234567890123456789012";
                Connections.Add(entry);
                entry = new MViewType<VMDConnection>(new VMDConnection() { Type = VMConnectionType.RASENTRY });
                entry.Value.Name = "RAS45678901234567890123456789012";
                entry.Value.ConnState = VMConnectionState.Online;
                Connections.Add(entry);
                entry = new MViewType<VMDConnection>(new VMDConnection() { Type = VMConnectionType.WLAN });
                entry.Value.Name = "WLAN5678901234567890123456789012";
                Connections.Add(entry);
            }
        }
        private int _refreshTimeMs = 10000;
        public VMLPageDlgDialConnection vml
        {
            get
            {
                return GetVML<VMLPageDlgDialConnection>();
            }
        }
        public DlgDialConnectionParameter param
        {
            get
            {
                return vml.GetParam<DlgDialConnectionParameter>();
            }
        }

        void SelectedConnection_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdateButtonEnableStates();
        }

        /// <summary>
        /// With no selection, the button is left unchanged. An entry that cannot dial disables it.
        /// For a dialable entry, Offline enables it while Online and Ethernet disable it; any other
        /// state, such as Captive, leaves it unchanged.
        /// </summary>
        public void UpdateButtonEnableStates()
        {
            if ((SelectedConnection.Value != null) &&
                (SelectedConnection.Value.Value != null))
            {
                if (SelectedConnection.Value.Value.CanDial)
                {
                    if (SelectedConnection.Value.Value.ConnState == VMConnectionState.Online)
                    {
                        vml.DisableDialButton();
                    }
                    else if (SelectedConnection.Value.Value.ConnState == VMConnectionState.Offline)
                    {
                        vml.EnableDialButton();
                    }
                    else if (SelectedConnection.Value.Value.ConnState == VMConnectionState.Ethernet)
                    {
                        vml.DisableDialButton();
                    }
                }
                else
                {
                    vml.DisableDialButton();
                }
            }
        }

        /// <summary>
        /// Uses the same condition under which UpdateButtonEnableStates enables the button: a
        /// dialable entry that is Offline.
        /// </summary>
        internal void SelectedElementDoubleClicked()
        {
            if ((SelectedConnection.Value != null)
                && (SelectedConnection.Value.Value != null) 
                && (SelectedConnection.Value.Value.CanDial)
                && (SelectedConnection.Value.Value.ConnState == VMConnectionState.Offline))
            {
                vml.CMDConnectSelectedConn(SelectedConnection.Value.Value);
            }
        }

        /// <summary>
        /// Disposes any pending timer and clears the flag at once rather than waiting for the
        /// callback.
        /// </summary>
        public override void StopAnimations()
        {
            if (_timerRefreshConnections != null)
            {
                _timerRefreshConnections.Dispose();
            }
            BtnRefreshIsAnimated.Value = false;
        }
    }
}
