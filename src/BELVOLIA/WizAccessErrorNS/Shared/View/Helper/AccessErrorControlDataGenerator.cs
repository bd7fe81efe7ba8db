/*
 * Turns one AECState and a LAN/WLAN flag into a VMDAccessErrorControl that describes a diagram of
 * PC, PC-to-router link, router, router-to-internet link and internet. Each element gets an
 * OverlayState (OK, X, Attention or Nothing), and some get a tooltip from the static texts below.
 * GenerateData runs exactly one branch for the given state and fills only that branch's fields.
 * The wlan flag only chooses between the two PC-to-router tooltips, and only in branches where
 * that link is shown as OK.
 */
using System.Windows;
using ObmeRia.View.Controls;
using Docu = ObmeRia.View.Controls.OverlayState;
using WizAccessErrorNS.Shared.MView;

namespace WizAccessErrorNS.Shared.View.Helper
{
    /// <summary>
    /// This class is used to generate AccesErrorControlData
    /// </summary>
    public class AccessErrorControlDataGenerator
    {
        /// <summary>
        /// This function is used to generate the Data
        /// </summary>
        /// <param name="state">AccessErrorControlState</param>
        /// <param name="wlan">wlan</param>
        /// <returns>AccessErrorControlData</returns>
        public static VMDAccessErrorControl GenerateData(AECState state, bool wlan)
        {
            // Fields a branch does not set keep the defaults of a new VMDAccessErrorControl, and a
            // state that matches no branch returns this object unchanged.
            VMDAccessErrorControl data = new VMDAccessErrorControl();

            // Working connection: every element is OK or neutral and only positive tooltips are
            // used.
            if (state == AECState.Inet)
            {
                data.OwnPCTooltip = OwnPCTooltipPos;
                data.OwnPCState = Docu.OK;
                data.LinePC2RouterState = Docu.OK;
                // For example, wlan true gives the wireless tooltip and false gives the cabling
                // tooltip; the same choice repeats in every branch where the PC-to-router link is
                // OK.
                if (wlan) { data.LinePC2RouterTooltip = LinePC2RouterTooltipWLANPos; }
                else      { data.LinePC2RouterTooltip = LinePC2RouterTooltipLANPos; }
                data.RouterImage = RouterImage.Router;
                data.RouterState = Docu.Nothing;
                data.RouterTooltip = RouterTooltipPos;
                data.LineRouter2InetState = Docu.OK;
                data.LineRouter2InetTooltip = LineRouter2InetTooltipPos;
                data.InetTooltip = InetTooltip;
            }
            else if (state == AECState.RouterOKNoInet)
            {
                data.OwnPCTooltip = OwnPCTooltipPos;
                data.OwnPCState = Docu.OK;
                data.LinePC2RouterState = Docu.OK;
                if (wlan) { data.LinePC2RouterTooltip = LinePC2RouterTooltipWLANPos; }
                else { data.LinePC2RouterTooltip = LinePC2RouterTooltipLANPos; }
                data.RouterImage = RouterImage.Router;
                data.RouterState = Docu.Nothing;
                data.RouterTooltip = RouterTooltipPos;
                // Same as Inet except for the router-to-internet link, which gets X and the
                // negative tooltip.
                data.LineRouter2InetState = Docu.X;
                data.LineRouter2InetTooltip = LineRouter2InetTooltipNeg;
                data.InetTooltip = InetTooltip;
            }
            else if (state == AECState.RouterErrorNoInet)
            {
                data.OwnPCTooltip = OwnPCTooltipPos;
                data.OwnPCState = Docu.OK;
                data.LinePC2RouterState = Docu.OK;
                if (wlan) { data.LinePC2RouterTooltip = LinePC2RouterTooltipWLANPos; }
                else { data.LinePC2RouterTooltip = LinePC2RouterTooltipLANPos; }
                data.RouterImage = RouterImage.Router;
                // The router also gets X here, and RouterTooltip is not set, unlike the two
                // branches above.
                data.RouterState = Docu.X;
                data.LineRouter2InetState = Docu.X;
                data.LineRouter2InetTooltip = LineRouter2InetTooltipNeg;
                data.InetTooltip = InetTooltip;
            }
            else if (state == AECState.NoRouterNoInet)
            {
                data.OwnPCTooltip = OwnPCTooltipPos;
                data.OwnPCState = Docu.OK;
                // With no reachable router, both links stay Nothing, their tooltips are not set
                // and wlan has no effect.
                data.LinePC2RouterState = Docu.Nothing;
                data.RouterImage = RouterImage.Router;
                data.RouterState = Docu.Nothing;
                data.RouterTooltip = NoRouterTooltip;
                data.LineRouter2InetState = Docu.Nothing;
                data.InetTooltip = InetTooltip;
            }
            else if (state == AECState.HardwareError)
            {
                data.OwnPCTooltip = OwnPCTooltipNeg;
                // The only state where the PC itself gets X, paired with the negative PC tooltip.
                data.OwnPCState = Docu.X;
                data.LinePC2RouterState = Docu.Nothing;
                data.RouterImage = RouterImage.Router;
                data.RouterState = Docu.Nothing;
                data.RouterTooltip = NoRouterTooltip;
                data.LineRouter2InetState = Docu.Nothing;
                data.InetTooltip = InetTooltip;
            }
            else if (state == AECState.RASNotConnectedNoInet)
            {
                data.OwnPCTooltip = OwnPCTooltipPos;
                // The PC gets Attention but keeps the positive PC tooltip; the rest matches
                // NoRouterNoInet.
                data.OwnPCState = Docu.Attention;
                data.LinePC2RouterState = Docu.Nothing;
                data.RouterImage = RouterImage.Router;
                data.RouterState = Docu.Nothing;
                data.RouterTooltip = NoRouterTooltip;
                data.LineRouter2InetState = Docu.Nothing;
                data.InetTooltip = InetTooltip;
            }
            else if (state == AECState.RouterProblem_InetOK_Second_Inet_failed)
            {
                data.OwnPCTooltip = OwnPCTooltipPos;
                data.OwnPCState = Docu.OK;
                data.LinePC2RouterState = Docu.OK;
                if (wlan) { data.LinePC2RouterTooltip = LinePC2RouterTooltipWLANPos; }
                else { data.LinePC2RouterTooltip = LinePC2RouterTooltipLANPos; }
                data.RouterImage = RouterImage.Router;
                data.RouterState = Docu.Nothing;
                // The link to the router is OK, yet the router shows the no-router tooltip and the
                // internet link gets Attention with the negative tooltip.
                data.RouterTooltip = NoRouterTooltip;
                data.LineRouter2InetState = Docu.Attention;
                data.LineRouter2InetTooltip = LineRouter2InetTooltipNeg;
                data.InetTooltip = InetTooltip;
            }
            return data;
        }

        /// <summary>
        /// Static texts shared by every call; InetTooltip is used unchanged in all seven branches.
        /// </summary>
        private static string OwnPCTooltipPos = "Keine Probleme bei Hardware-Komponenten Ihres Computers";
        private static string OwnPCTooltipNeg = "Hardware-Komponenten Ihres Computers können evtl. fehlen bzw. fehlerhaft sein";
        private static string LinePC2RouterTooltipWLANPos = "Funknetzwerk erfolgreich aufgebaut";
        private static string LinePC2RouterTooltipLANPos = "Keine Probleme bei der Verkabelung";
        private static string RouterTooltipPos = "Keine Probleme bei Ihrem Router oder Modem";
        private static string NoRouterTooltip = "Es konnte keine Verbindung zu Ihrem Router oder Modem hergestellt werden";
        private static string LineRouter2InetTooltipPos = "Internetverbindung hergestellt";
        private static string LineRouter2InetTooltipNeg = "Eine Verbindung ins Internet kann nicht hergestellt werden";
        private static string InetTooltip = "Internet";
    }
}
