/*
 * Declares the interfaces shared by the info data objects. IBaseObj gives an object a signal flag
 * and first-seen and last-modified times. IWAN_Connection extends it with the state of one WAN
 * connection. IDBHelper<T> lets an object compare itself with, and merge from, another instance of
 * its type.
 */
using System;
using System.Net;

using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.SELROLIA.Firmware;
using Fendavel.MSystemHlp.OS;

namespace Fendavel.MInfraIS2.Info
{
    #region PubObj

    #region Interfaces
    /// <summary>
    /// Several values come in pairs, a current one and a Last one, e.g. bHttpINetAvailable and
    /// bLastHttpINetAvailable. Keeping both lets the holder notice a change by comparing them
    /// before the Last value is overwritten.
    /// </summary>
    public interface IWAN_Connection : IBaseObj
    {
        // IPAddress will be used by default mechanizm, after that it will #be changed to eConnectionTypeSNrOrBSSIDOrMACOrRuidHash
        string eConnectionTypeSNrOrBSSIDOrMACOrRuidHash { get; set; }

        string RtrSerialnumber_Key { get; set; }

        ConnectionType eConnectionType  { get; set; }
      
        bool bHttpINetAccessChecked { get; set; }
      
        bool bHttpINetAvailable { get; set; }
      
        bool bLastHttpINetAvailable { get; set; }
      
        bool bHttpProxyInUse { get; set; }
      
        bool bLastHttpProxyInUse { get; set; }
      
        string ExternalIPAddress { get; set; }
      
        string LastExternalIPAddress { get; set; }
      
        NetworkCategory Category { get; set; }
      
        WANConnectionData WANConnData { get; set; }
      
        bool ReliableINetAvailable { get; set; }
      
        bool LastReliableINetAvailable { get; set; }
      
        string WAN_CaptivePortalAddr {get;set;}
      
        // wenn WAN_CaptivePortalAddr nicht leer ist, handelt es sich um den Captive-Portal
        // die WebseiteAdresse, die mittels Router ermittelt wurde
        bool IsWANCaptivePortal();

      }

    public interface IBaseObj
    {
          bool isSignaled { get; set; }
          DateTime LastModifiedDateTime { get; set; }
          DateTime FirstSeenDateTime { get; set; }
    }
    
    /// <summary>
    /// DBEqual reports whether source matches this object; Merge takes data from source into it and
    /// returns an int whose meaning each implementation defines.
    /// </summary>
    public interface IDBHelper<T>
    {     
         bool DBEqual(T source);

         int Merge(T source);
    }
 
    #endregion

    #endregion PubObj

}
