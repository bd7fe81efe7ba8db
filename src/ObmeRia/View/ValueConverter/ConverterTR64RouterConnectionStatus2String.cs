/*
 * Turns a TR064 router's connection state into a German display sentence through a static method,
 * which Convert also calls. A mobile or Ethernet WAN, as judged by TR064RouterHelper, overrides
 * the connection status. Otherwise each status value maps to a fixed sentence, with a default
 * sentence for any unlisted value.
 */
using System;
using System.Windows.Data;
using Fendavel.MInfraIS2.Info;
using MCommon;

namespace ObmeRia.View.ValueConverter {

    /// <summary>
    /// ConverterTR64RouterConnectionStatus2String
    /// </summary>
    public class ConverterTR64RouterConnectionStatus2String : IValueConverter
    {
        static public String TR64RouterConnectionStatus2String(CMIOB_TR64Router router)
        {
            if (router == null)
            {
                return null;
            }

            RTR_CONNECTION_STATUS r = router.Connection_Status;
            String output = string.Empty;

            // The mobile check runs before the Ethernet check, so a router for which both helpers
            // return true gets the mobile sentence.
            if (TR064RouterHelper.IsRouterUsingMobileWAN(router))
            {
                return "Die Internetverbindung wird über den Mobilen UMTS-Stick hergestellt.";
            }

            if (TR064RouterHelper.IsRouterUsingEthernetWAN(router))
            {
                return "Die Internetverbindung wird über ein externes Modem hergestellt.";
            }

            switch (r)
            {
                case (RTR_CONNECTION_STATUS.UNCONFIGURED):
                    output = "In Ihrem Router wurden noch keine Internet-Zugangsdaten eingegeben."; 
                    break;
                case (RTR_CONNECTION_STATUS.CONNECTING):
                    output = "Die Internetverbindung über den Router wird hergestellt.";
                    break;
                 case (RTR_CONNECTION_STATUS.AUTHENTICATING):
                    output = "Die Internet-Authentifizierung über den Router läuft."; 
                    break;
                 case (RTR_CONNECTION_STATUS.CONNECTED):
                    output = "Die Internetverbindung über den Router ist hergestellt.";
                    break;
                 // PENDING_DISCONNECTED and DISCONNECTING share one sentence, so the display does
                 // not tell them apart.
                 case (RTR_CONNECTION_STATUS.PENDING_DISCONNECTED):
                 case (RTR_CONNECTION_STATUS.DISCONNECTING):
                    output = "Die Internetverbindung über den Router wird getrennt.";
                    break;
                 case (RTR_CONNECTION_STATUS.DISCONNECTED):
                    output = "Ihr Router ist zur Zeit nicht mit dem Internet verbunden."; 
                    break;
                 default:
                    output = "Ihr Router befindet sich in einem unbekannten Verbindungsstatus."; 
                    break;
            }
            return output;
        }

        public Object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Convert returns an empty string, not null, for a null or non-router value. For a
            // router it always gets a sentence, since the static method returns null only for a
            // null router.
            String valueString = String.Empty;

            if (value == null)
            {
                return valueString;
            }

            if (value is CMIOB_TR64Router)
            {
                valueString = TR64RouterConnectionStatus2String((CMIOB_TR64Router)value);
            }

            return valueString;
        }

        /// <summary>
        /// Unlike ConvertBack in the other converters, this one does not throw. It returns the
        /// incoming value as is.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
