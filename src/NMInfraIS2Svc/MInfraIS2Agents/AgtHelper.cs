/*
 * Finds the MAC address of an adapter's default IPv4 gateway. It looks up the adapter in the
 * database, takes its first gateway address, and scans the IP/MAC entries for that address. An
 * entry qualifies only if it is Detected, signaled, linked to the same adapter, and also Detected
 * on that adapter; the first qualifying entry wins. When nothing qualifies, empty strings come
 * back. Exceptions are reported through the DEBUG_OUT helpers, which stay compiled because the
 * symbol is defined here, and are then rethrown.
 */
#define DEBUG_OUT
using System;
using System.Diagnostics;
using Fendavel.MSystemHlp;
using Fendavel.MInfraIS2.Info;
using Fendavel.MInfraIS2;

namespace MInfraIS2Agents
{
    public static class AgtHelper
    {
        /// <summary>
        /// Convenience overload for callers that only need the MAC; the gateway IP is discarded.
        /// </summary>
        public static string FindActiveGatewayMac(string AdapterDeviceID, IManagMIOBDatabase managMIOBDatabase)
        {
            string gatewayIP;
            return AgtHelper.FindActiveGatewayMac(AdapterDeviceID, managMIOBDatabase, out gatewayIP);
        }

        public static string FindActiveGatewayMac(string AdapterDeviceID, IManagMIOBDatabase managMIOBDatabase, out string gatewayIP)
        {
            // Both results start as empty strings, so a missing adapter, a missing gateway or no
            // matching entry all yield empty strings rather than null.
            string gatewayMac = string.Empty;
            gatewayIP = string.Empty;


            try
            {
                CMIOB_Adapter defaultGateway = managMIOBDatabase.FindCMIOB_Adapter(AdapterDeviceID);
                if (defaultGateway != null)
                {
                    if (defaultGateway.DefaultIPGatewayIPv4 != null)
                    {
                        if (defaultGateway.DefaultIPGatewayIPv4.Length > 0)
                        {
                            if (defaultGateway.DefaultIPGatewayIPv4[0] != null)
                            {
                                // Only the first configured gateway is used; any further entries
                                // in DefaultIPGatewayIPv4 are ignored. gatewayIP is set here even
                                // when no matching MAC is found later.
                                gatewayIP = defaultGateway.DefaultIPGatewayIPv4[0];
                                CMIOB_IPMac[] arrayIPMacs = managMIOBDatabase.FindCMIOB_IPMac4IP(gatewayIP);
                                if (arrayIPMacs != null)
                                {
                                    if (arrayIPMacs.Length > 0)
                                    {
                                        foreach (CMIOB_IPMac ipMac in arrayIPMacs)
                                        {
                                            if (Visibility.Detected == ipMac.Visibility)
                                            {
                                                if (ipMac.isSignaled)
                                                {
                                                    // The entry must reference the same adapter that was
                                                    // asked about; entries seen only through other
                                                    // adapters are skipped.
                                                    Adapter_Ref adaptRef = ipMac.Adapter_RefList.Find(AdapterDeviceID);
                                                    if (adaptRef != null)
                                                    {
                                                        if (Visibility.Detected == adaptRef.IPMacVisibilityOnAdapter)
                                                        {
                                                            // Keeps the first match. The loop still runs to the
                                                            // end, but later matches cannot overwrite it.
                                                            if (string.IsNullOrEmpty(gatewayMac))
                                                            {
                                                                gatewayMac = ipMac.MacAddress.ToString();
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exep)
            {
                // Reports the failure with the adapter ID appended directly to the message, then
                // hands the same exception object back to the caller.
                Error(exep, "Unable to get find active gateway for STA Client" + AdapterDeviceID);
                throw exep;
            }
            return gatewayMac;
        }


        /// <summary>
        /// Because of Conditional, calls are compiled only when DEBUG_OUT is defined in the calling
        /// file, and the argument expressions are dropped along with them.
        /// </summary>
        [Conditional("DEBUG_OUT")]
        private static void Error(Exception e, string i)
        {
            DebugPrint("AgtHelper ERROR: " + i.ToString() + Environment.NewLine + e.ToString());
        }

        [Conditional("DEBUG_OUT")]
        private static void DebugPrint(string l)
        {
            OutputHelper.WriteLine("DEBUG_OUT:AgentCom: " + l);
        }

    }
}
