/*
 * Static helpers that turn router values into German display text and answer yes or no questions
 * about a router object: whether it is signaled, detected and in a given provisioning mode or
 * WAN-connected, and which WAN access mode string it reports. The router overloads return false
 * for a null router and otherwise hand WANAccessMode to the string overloads, which compare it
 * with exact, case-sensitive string equality.
 */
using System;
using Fendavel.MInfraIS2.Info;

namespace MCommon
{
    public class TR064RouterHelper
    {
        /// <summary>
        /// The match is exact and case-sensitive, so "wpa" or a null value falls to the default and
        /// gives "unbekannt"; for example "WPAand11i" gives "WPA/WPA2".
        /// </summary>
        public static string VerboseTR064RouterHelper_WLANBeaconType(string technicalValue)
        {
            string result = string.Empty;

            switch (technicalValue)
            {
                case "None":
                    result = "keine";
                    break;

                case "Basic":
                    result = "WEP";
                    break;

                case "WPA":
                    result = "WPA";
                    break;

                case "11i":
                    result = "WPA2";
                    break;

                case "WPAand11i":
                    result = "WPA/WPA2";
                    break;

                default:
                    result = "unbekannt";
                    break;
            }

            return result;
        }

        public static string VerboseTR064RouterHelper_WLANEnable(bool technicalValue)
        {
            string result;

            if (technicalValue)
            {
                result = "Ja";
            }
            else
            {
                result = "Nein";
            }

            return result;
        }

        /// <summary>
        /// Prüft ob der Router aktiv im AAK Modus ist
        /// </summary>
        /// <param name="router">Router Obj</param>
        /// <returns>true/false</returns>
        public static Boolean IsRouterActiveAndInAAKMode(CMIOB_TR64Router router)
        {
            // All four conditions must hold; the && chain stops at the first false one, so a null
            // router is never dereferenced and the provisioning code is decoded only for a
            // signaled, detected router. Any decoded value other than 1 gives false.
            Boolean blnReturn = false;

            // Prüfen Router objekt, isSignaled und Visibility gesetzt, anstonsten nichts machen
            if (router != null &&
                router.isSignaled &&
                router.Visibility == Visibility.Detected &&
                CMIOB_TR64Router.DecodeProvisioningCodeConfigured(router) == 1) //Prüfung AAK Modus
            {
                // AAK modus aktiv
                blnReturn = true;
            }
            return blnReturn;
        }

        /// <summary>
        /// Prüft ob der Router aktiv im automatischen Modus ist
        /// </summary>
        /// <param name="router">Router Obj</param>
        /// <returns>true/false</returns>
        public static Boolean IsRouterActiveAndInAutomaticallyConfiguredMode(CMIOB_TR64Router router)
        {
            // Same checks as the AAK mode test except that the decoded code must be 4, so for one
            // decoded value at most one of the two methods returns true.
            Boolean blnReturn = false;

            // Prüfen Router objekt, isSignaled und Visibility gesetzt, anstonsten nichts machen
            if (router != null &&
                router.isSignaled &&
                router.Visibility == Visibility.Detected &&
                CMIOB_TR64Router.DecodeProvisioningCodeConfigured(router) == 4) //Prüfung automatisch irgendwann während der Abwicklung konfiguriert
            {
                // automatischer modus aktiv
                blnReturn = true;
            }
            return blnReturn;
        }

        /// <summary>
        /// True only for a non-null, signaled, detected router that reports IsWANConnected; the
        /// provisioning code plays no part here.
        /// </summary>
        public static Boolean IsRouterActiveAndOnline(CMIOB_TR64Router router)
        {
            //Wenn der Router null ist, der Router nicht signalisiert, nicht aktiv ist oder nicht online ist dann gebe false zurück, ansonsten gebe true zurück.
            if (router == null
                || !router.isSignaled
                || router.Visibility != Visibility.Detected
                || !router.IsWANConnected)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// A null router gives false; otherwise the WANAccessMode string alone decides.
        /// </summary>
        public static bool HaveRouterOnlineState(CMIOB_TR64Router router)
        {
            if (router == null)
            {
                return false;
            }
            return HaveRouterOnlineState(router.WANAccessMode);
        }
        public static bool IsRouterUsingDSLWAN(CMIOB_TR64Router router)
        {
            if (router == null)
            {
                return false;
            }
            return IsRouterUsingDSLWAN(router.WANAccessMode);
        }
        public static bool IsRouterUsingMobileWAN(CMIOB_TR64Router router)
        {
            if (router == null)
            {
                return false;
            }
            return IsRouterUsingMobileWAN(router.WANAccessMode);
        }
        public static bool IsRouterUsingEthernetWAN(CMIOB_TR64Router router)
        {
            if (router == null)
            {
                return false;
            }
            return IsRouterUsingEthernetWAN(router.WANAccessMode);
        }
        public static bool IsRouterUsingLTEWAN(CMIOB_TR64Router router)
        {
            if (router == null)
            {
                return false;
            }
            return IsRouterUsingLTEWAN(router.WANAccessMode);
        }
        public static bool IsRouterUsingBondingWAN(CMIOB_TR64Router router)
        {
            if (router == null)
            {
                return false;
            }
            return IsRouterUsingBondingWAN(router.WANAccessMode);
        }
        /// <summary>
        /// True for every mode except null, "Ethernet" and "Mobile", so "DSL", "LTE", "Bonding", an
        /// empty string, an unknown value or a differently cased one such as "ethernet" all count
        /// as having an online state.
        /// </summary>
        public static bool HaveRouterOnlineState(string wanAccessMode)
        {
            if (wanAccessMode == null || wanAccessMode.Equals("Ethernet") || wanAccessMode.Equals("Mobile"))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Each of these string checks is true only for an exact match of its one mode name; null
        /// or any other text, including a different case such as "dsl", gives false.
        /// </summary>
        public static bool IsRouterUsingDSLWAN(string wanAccessMode)
        {
            if (wanAccessMode == null || !wanAccessMode.Equals("DSL"))
            {
                return false;
            }
            return true;
        }
        public static bool IsRouterUsingMobileWAN(string wanAccessMode)
        {
            if (wanAccessMode == null || !wanAccessMode.Equals("Mobile"))
            {
                return false;
            }
            return true;
        }
        public static bool IsRouterUsingEthernetWAN(string wanAccessMode)
        {
            if (wanAccessMode == null || !wanAccessMode.Equals("Ethernet"))
            {
                return false;
            }
            return true;
        }
        public static bool IsRouterUsingLTEWAN(string wanAccessMode)
        {
            if (wanAccessMode == null || !wanAccessMode.Equals("LTE"))
            {
                return false;
            }
            return true;
        }
        public static bool IsRouterUsingBondingWAN(string wanAccessMode)
        {
            if (wanAccessMode == null || !wanAccessMode.Equals("Bonding"))
            {
                return false;
            }
            return true;
        }
    }
}
