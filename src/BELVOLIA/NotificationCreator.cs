/*
 * Builds the notification objects the UI displays. Each factory creates a new instance and fills
 * in its icon, header, info text, command label and, for some, block text or a link, mostly from
 * fixed German strings. The data-volume factories format a profile name, a charge, a validity
 * period or a percentage into their texts. The startup-online notification is built in two steps:
 * the public overload reduces the main state and its best connection to flags and a name, and the
 * private overload picks one info text from them by fixed precedence, returning null unless the
 * internet is reported available.
 */
using System;

using ObmeRia.MView;
using NotificationSystem;

namespace BELVOLIA
{
    /// <summary>
    /// Holds only static factory methods and no state.
    /// </summary>
    class NotificationCreator
    {

        /// <summary>
        /// An empty or null totalCharge selects the used-up text with the stop notice; otherwise
        /// the text thanks the user for the booking. For example, totalCharge "9,95 €" and
        /// ProfilName "Tarif" give "Sie haben 9,95 € inkl. MwSt. für Ihren Tarif gebucht." followed
        /// by a line break and "Vielen Dank!".
        /// </summary>
        public static SELROLIAApollo_VolumeNotification CreateSELROLIAApollo_Cut_OffNotification(string ProfilName, string totalCharge)
        {
            SELROLIAApollo_VolumeNotification vmn = new SELROLIAApollo_VolumeNotification();

            vmn.InfoImage = NotificationIconType.Apollo_warning_generic_141;
            vmn.HeaderString = "Datenvolumen verbraucht";

            if (string.IsNullOrEmpty(totalCharge))
            {
                // {1} is the platform line break, so the message shows on two lines.
                vmn.InfoString = string.Format("Das Datenvolumen von Ihrem {0} ist aufgebraucht.{1}Die Datenübertragung über Neon360 wird binnen 15 Minuten gestoppt.", ProfilName, System.Environment.NewLine);
                vmn.CommandString = "Gebuchtes Datenvolumen";
            }
            else
            {
                vmn.InfoString = string.Format("Sie haben {0} inkl. MwSt. für Ihren {1} gebucht.{2}Vielen Dank!", totalCharge, ProfilName, System.Environment.NewLine);
                vmn.CommandString = "Bin bereit für 24h online";
            }

            return vmn;
        }


        /// <summary>
        /// Returns null when mainState is null, or through the private overload when INetAvailable
        /// is not true. Every flag read from bestConn is false, and connName is null, when there is
        /// no best connection.
        /// </summary>
        public static OM2StartupOnlineNotification CreateOM2StartupOnlineNotification(VMDMain mainState)
        {

            OM2StartupOnlineNotification osn = null;

            if (mainState != null)
            {

                VMDConnection bestConn = mainState.bestConnVMD;

                bool bIPhone = (bestConn != null) && bestConn.IsWlanConnectionToIPhone;

                // Both router flags come from mainState itself, so they are evaluated even when
                // bestConn is null.
                bool bLTERouter1 = mainState.IsConnectionUsingSpeedportLTE();
                bool bLTERouter2 = mainState.IsConnectionUsingSpeedportLTE2();
                bool bApollo = (bestConn != null) && bestConn.IsApolloAvailable();
                bool bWLAN = (bestConn != null) && bestConn.IsWlan;
                bool bLan = (bestConn != null) && bestConn.IsLAN;
                
                bool bMobile = (bestConn != null) && bestConn.IsMobile;

                // LAN sets this flag as well as private WLAN. A LAN connection can therefore get
                // the cable text and also the home-network block text.
                bool bPrivateWlanOrLan = (bestConn != null) && (bestConn.IsPrivateWlan || bestConn.IsLAN);
                bool bBrirenixFree = (bestConn != null) && bestConn.IsBrirenixFree;
                String connName = (bestConn==null)?null:bestConn.WlanConnectionName;

                


                osn = CreateOM2StartupOnlineNotification(mainState.INetAvailable, bApollo, bIPhone, bLTERouter1, bLTERouter2, bLan, bWLAN, bMobile, bBrirenixFree, bPrivateWlanOrLan, connName);

                
            }


            return osn;
        }


        /// <summary>
        /// Only isInet == true builds a notification; false and null both return null. With bApollo
        /// set, bIPhone, bLTERouter1 and bLTERouter2 are tried in that order before a generic text.
        /// Without it, the order is free hotspot, mobile, named WLAN, then LAN. For example,
        /// bApollo false, bWLAN true and connName "Cafe" give the WLAN text with "Cafe" embedded.
        /// If nothing matches, InfoString stays unset.
        /// </summary>
        private static OM2StartupOnlineNotification CreateOM2StartupOnlineNotification
            (bool? isInet, bool bApollo, bool bIPhone, bool bLTERouter1, bool bLTERouter2, bool bLan, bool bWLAN, bool bMobile, bool bBrirenixFree, bool bPrivateWlanOrLan, string connName)
        {
            OM2StartupOnlineNotification osn = null;
            if (isInet == true)
            {

                osn = new OM2StartupOnlineNotification();

                osn.InfoImage = NotificationIconType.OM2_icon_online_checkmark;

                osn.HeaderString = "Online mit Brirenix Hotspot";

                osn.CommandString = "OK";

                if (bApollo)
                {
                    if (bIPhone)
                    {
                        osn.InfoString = "WLAN-Hotspot mit Neon360, Verbindung von iPhone  ";
                    }
                    else if (bLTERouter1)
                    {
                        osn.InfoString = "WLAN-Hotspot mit Neon360, Verbindung von Speedport LTE ";
                    }
                    else if (bLTERouter2)
                    {
                        osn.InfoString = "WLAN-Hotspot mit Neon360\n(Verbindung von Speedport LTE II bzw. Speedport Smart ";
                    }
                    else
                    {
                        osn.InfoString = "Internetverbindung über Neon360 ";
                    }
                }
                else
                {
                    if (bBrirenixFree)
                    {
                        // Only this branch replaces the checkmark icon set above with the hotspot
                        // icon.
                        osn.InfoImage = NotificationIconType.OM2_icon_online_hotspot;

                        osn.InfoString = "Verbindung steht über einen Brirenix Hotspot, *Brirenix FREE* ";
                    }
                    else if (bMobile)
                    {
                        osn.InfoString = "Internetverbindung über Neon360 ";

                    }
                    else if (bWLAN && !string.IsNullOrEmpty(connName))
                    {
                        // A WLAN with a null or empty name skips this branch and falls through to
                        // the LAN check.
                        osn.InfoString = "WLAN Hotspot  " + connName + "  Internetverbindung, ohne Neon360 ";

                    }
                    else if (bLan)
                    {

                        osn.InfoString = "Stabile Verbindung über Kabel ";
                    }

                }

                // Applied after the info-text choice and independent of it, so it can combine with
                // any branch above.
                if (bPrivateWlanOrLan)
                {
                    osn.BlockNotifString = "Heimnetzwerk ";
                }
            }

            return osn;
        }


        public static OM2HotSpotAutologinCompleteNotification CreateOM2HotSpotAutologinCompleteNotification()
        {
            // Sets an info text reporting a successful login, with a plain OK command.
            OM2HotSpotAutologinCompleteNotification osc = new OM2HotSpotAutologinCompleteNotification();

            osc.InfoImage = NotificationIconType.OM2_icon_online_hotspot;
            osc.HeaderString = "Online mit Brirenix Hotspot";
            osc.InfoString = "Login Erfolg";

            osc.CommandString = "OK";

            return osc;
        }

        


        public static OM2BrirenixFreeAvailableNotification CreateOM2BrirenixFreeAvailableNotification()
        {            

            // Uses the same hotspot icon and header as the other hotspot notifications, adds a
            // sign-in command, and offers the home-network block text.
            OM2BrirenixFreeAvailableNotification tfa = new OM2BrirenixFreeAvailableNotification();


            tfa.InfoImage = NotificationIconType.OM2_icon_online_hotspot;

            tfa.HeaderString = "Online mit Brirenix Hotspot ";

            tfa.InfoString = "Sie können ca. 5 Minuten gratis surfen. ";

            tfa.CommandString = "Anmelden ";

            tfa.BlockNotifString = "Heimnetzwerk "; 



            return tfa;
        }




        public static NMUpdateNotification CreateNMUpdateNotification()
        {

            NMUpdateNotification nmu = new NMUpdateNotification();


            nmu.InfoImage = NotificationIconType.Aktualisieren;

            nmu.HeaderString = "Eine neue Onlinemanager-Version ist verfügbar ";

            nmu.InfoString = "Klicken Sie auf [OM-Update] für das Online-Update ";

            nmu.CommandString = "OM-Update ";

            // Here the block text is an ignore option, not the home-network label used by the
            // hotspot notifications.
            nmu.BlockNotifString = "Ignorieren ";



            return nmu;
        }



        

        /// <summary>
        /// validityPeriod selects the last line. The 24-hour period appends a label followed by
        /// remainingTimeStr, so remainingTimeStr is read only in that case. Month and day periods
        /// append a fixed sentence saying the booked period ends soon.
        /// </summary>
        public static SELROLIAApollo_VolumeNotification CreateSELROLIAApollo_Volume_StepDownNotification(string ProfilName, VMValidityPeriod validityPeriod, string remainingTimeStr)
        {

            SELROLIAApollo_VolumeNotification vmn = new SELROLIAApollo_VolumeNotification();


            vmn.InfoImage = NotificationIconType.Apollo_speed_down_140;

            vmn.HeaderString = "" + "";
            string remainingTimeString = "";            
            if (validityPeriod == VMValidityPeriod.VALIDITY_PERIOD_24_HOURS)
            {
                remainingTimeString = "Verbleibende Geltungsdauer: " + " " + remainingTimeStr;
            }
            else if (validityPeriod == VMValidityPeriod.VALIDITY_PERIOD_MONTH)
            {
                remainingTimeString = "Der gebuchte Monat endet bald.";
            }
            else if (validityPeriod == VMValidityPeriod.VALIDITY_PERIOD_DAY)
            {
                remainingTimeString = "Der gebuchte Tag endet bald.";
            }

            // {1} appears twice, so the text runs over three lines: used-up notice, throttling
            // notice, then the validity line.
            vmn.InfoString = string.Format("Das Datenvolumen von Ihrem {0} ist verbraucht.{1}Die Datenübertragung von Portalen und Videos wird gedrosselt.{1}{2}", ProfilName, System.Environment.NewLine, remainingTimeString);
            vmn.CommandString = "Gebuchtes Datenvolumen";

            return vmn;

        }


        /// <summary>
        /// usedPerc is the used share in percent. It goes only into the header, and ProfilName goes
        /// into the info text.
        /// </summary>
        public static SELROLIAApollo_VolumeNotification CreateSELROLIAApollo_Volume_SpeedWarningNotification(int usedPerc, string ProfilName)
        {

            SELROLIAApollo_VolumeNotification vmn = new SELROLIAApollo_VolumeNotification();


            vmn.InfoImage = NotificationIconType.Apollo_speed_down_140;

            
            // The header names the share that is left, e.g. usedPerc 85 gives 15%.
            vmn.HeaderString = "" + "Von Ihrem gebuchten Datenvolumen sind nur noch " + (100 - usedPerc) + "%  übrig.";

            
            // The format uses only {0}, so this message stays on a single line.
            vmn.InfoString = string.Format("Bis Verbrauch des gesamten Datenvolumens von Ihrem {0} ist die SELROLIA oder Poratlbildschirm verfügbar, und die Geschwindigkeit für Datenübertragung von Portalen und Videos wird gedrosselt.", ProfilName, System.Environment.NewLine);
            vmn.CommandString = "Weiter Datenvolumen buchen";

            return vmn;

        }



        public static HotSpotWithoutCredentialsNotification CreateHotSpotWithoutCredentialsNotification()
        {

            // Sets no InfoString and offers an e-mail command for access data next to the
            // home-network block text.
            HotSpotWithoutCredentialsNotification hswo = new HotSpotWithoutCredentialsNotification();

            hswo.InfoImage = NotificationIconType.OM2_icon_online_hotspot;

            hswo.HeaderString = "Online mit Brirenix Hotspot ";

            hswo.CommandString = "E-Mail mit Zugangsdaten";
            hswo.BlockNotifString = "Heimnetzwerk ";

            return hswo;
        }



        public static HotSpotWithCredentialsNotification CreateHotSpotWithCredentialsNotification()
        {

            HotSpotWithCredentialsNotification hswc = new HotSpotWithCredentialsNotification();

            hswc.InfoImage = NotificationIconType.OM2_icon_online_hotspot;


            hswc.HeaderString = "Online mit Brirenix Hotspot ";
            // LinkDescription labels the fixed link that follows it in the notification.
            hswc.LinkDescription = "Mehr Info: ";
            hswc.LinkString = "http://pocketcomfort.brirenix.net/frontend_helpdesk/ ";
            hswc.CommandString = "OK ";
            hswc.BlockNotifString = "Heimnetzwerk ";

            return hswc;
        }

    }

}
