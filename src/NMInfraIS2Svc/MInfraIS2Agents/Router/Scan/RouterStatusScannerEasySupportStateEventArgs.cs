/*
 * Event data that carries an easy-support state result, together with the MAC address and the
 * integer referer it relates to.
 */
#region Using Directives
using System;
using System.ServiceModel;
using Fendavel.RtrAgent;
#endregion

namespace MInfraIS2Agents.Router.Scan
{
    public sealed class RouterStatusScannerEasySupportStateEventArgs : EventArgs
    {
        public TGetEnableEasySupportStateResult EasySupportStateResult;
        public MacAddress Mac;
        public int referer;

        /// <summary>
        /// The arguments come in the order result, referer, MAC, which differs from the order the
        /// fields are declared in.
        /// </summary>
        public RouterStatusScannerEasySupportStateEventArgs(TGetEnableEasySupportStateResult easySupportStateResult, int Refer, MacAddress mac)
        {
            this.EasySupportStateResult = easySupportStateResult;
            referer = Refer;
            Mac = mac;
        }
    }
}
