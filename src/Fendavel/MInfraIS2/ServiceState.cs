/*
 * Defines data contract types for a service's scanning state and settings. ServiceState holds scan
 * timing, auto-scan and client count, proxy settings, two string-keyed maps of string lists,
 * online-check settings, a ServiceScanState and string-keyed router credentials; Merge copies
 * another instance into it field by field, Equals compares most of those fields, and ToString
 * gives a short summary. StartScanParams carries many of the same settings together with a user
 * name, a phonebook path, a data root path and a scan mode. ServiceScanState pairs a
 * ServiceScanModeParams with a sync flag, and RouterCredentials pairs a user with a password.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.Web;

namespace Fendavel.MInfraIS2
{
    /// <summary>
    /// Members serialize by Order; OnlineCheckInterval and ScanningState both use Order 10, and
    /// DataContractSerializer places members of equal Order alphabetically, so renaming either can
    /// change their relative position in the output.
    /// </summary>
    [DataContract]
    sealed public class ServiceState : CMIOB_BaseOb, IDBHelper<ServiceState>
    {
        private bool _ScanActive;
        private DateTime _ScanningSince;
        private TimeSpan _LastScanDuration;
        private bool _AutoScan;
        private int _ClientCount;
        private InternetProxySettings _UserProxySettings;
        /// <summary>
        /// Merge hands over these same dictionary instances rather than copies, so both objects
        /// then see any later change to them.
        /// </summary>
        private Dictionary<string, List<string>> _HotspotSsidsWhispr;
        private Dictionary<string, List<string>> _HotspotSsidsManual;
        private string _OnlineCheckURI;
        private int _OnlineCheckInterval;
        private ServiceScanState _ScanningState;
        private string _MobileOverrideUrl;
        private bool _INETOFFL;
        private Dictionary<string, RouterCredentials> _RouterCredentials;

        /// <summary>
        /// ScanningState starts non-null here, but DataContractSerializer does not run
        /// constructors, so after deserialization it is null unless the data held it; ToString
        /// checks for that.
        /// </summary>
        public ServiceState()
        {
            ScanningState = new ServiceScanState();
        }
        // scan state changes
        [DataMember(Order=1)]
        public bool ScanActive
        {
            get { return _ScanActive; }
            set { _ScanActive = value; }
        }

        [DataMember(Order = 2)]
        public DateTime ScanningSince
        {
            get { return _ScanningSince; }
            set { _ScanningSince = value; }
        }

        [DataMember(Order = 3)]
        public TimeSpan LastScanDuration
        {
            get { return _LastScanDuration; }
            set { _LastScanDuration = value; }
        }

        [DataMember(Order = 4)]
        public bool AutoScan
        {
            get { return _AutoScan; }
            set { _AutoScan = value; }
        }

        [DataMember(Order = 5)]
        public int ClientCount
        {
            get { return _ClientCount; }
            set { _ClientCount = value; }
        }

        [DataMember(Order=6)] 
        public InternetProxySettings UserProxySettings
        {
            get { return _UserProxySettings; }
            set { _UserProxySettings = value; }
        }

        [DataMember(Order=7)]
        public Dictionary<string, List<string>> HotspotSsidsWhispr
        {
            get { return _HotspotSsidsWhispr; }
            set { _HotspotSsidsWhispr = value; }
        }

        [DataMember(Order = 8)]
        public Dictionary<string, List<string>> HotspotSsidsManual
        {
            get { return _HotspotSsidsManual; }
            set { _HotspotSsidsManual = value; }
        }

        [DataMember(Order=9)]
        public string OnlineCheckURI
        {
            get { return _OnlineCheckURI; }
            set { _OnlineCheckURI = value; }
        }

        [DataMember(Order = 10)]
        public int OnlineCheckInterval
        {
            get { return _OnlineCheckInterval; }
            set { _OnlineCheckInterval = value; }
        }

        [DataMember(Order = 10)]
        public ServiceScanState ScanningState
        {
            get { return _ScanningState; }
            set { _ScanningState = value; }
        }

        [DataMember(Order = 11)]
        public string MobileOverrideUrl
        {
            get { return _MobileOverrideUrl; }
            set { _MobileOverrideUrl = value; }
        }

        [DataMember(Order = 12)]
        public bool INETOFFL
        {
            get { return _INETOFFL; }
            set { _INETOFFL = value; }
        }

        [DataMember(Order=13)]
        public Dictionary<string,RouterCredentials> RouterCredentials
        {
            get { return _RouterCredentials; }
            set { _RouterCredentials = value; }
        }

        #region IDBHelper implementation
        public bool DBEqual(ServiceState source)
        {
            return true;
        }

        const int _bits_cb_all = 3;

        /// <summary>
        /// Overwrites every property with the source's values, including the inherited
        /// LastModifiedDateTime. Reference members such as proxy settings, dictionaries and
        /// ScanningState end up shared with source, so later edits to those objects show in both; a
        /// null source throws NullReferenceException.
        /// </summary>
        public int Merge(ServiceState source)
        {
            this.ScanActive = source.ScanActive;
            this.ScanningSince = source.ScanningSince;
            this.LastScanDuration = source.LastScanDuration;
            this.AutoScan = source.AutoScan;
            this.ClientCount = source.ClientCount;
            this.UserProxySettings = source.UserProxySettings;
            this.HotspotSsidsWhispr = source.HotspotSsidsWhispr;
            this.HotspotSsidsManual = source.HotspotSsidsManual;
            this.OnlineCheckURI = source.OnlineCheckURI;
            this.OnlineCheckInterval = source.OnlineCheckInterval;
            this.LastModifiedDateTime = source.LastModifiedDateTime;
            this.ScanningState = source.ScanningState;
            this.MobileOverrideUrl = source.MobileOverrideUrl;
            this.INETOFFL = source.INETOFFL;
            this.RouterCredentials = source.RouterCredentials;
            return _bits_cb_all;
        }
        #endregion

        #region ToString

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // An active scan shows when it was requested, otherwise the last duration; five
            // seconds, no auto scan and zero clients give "Last scan duration 00:00:05 AutoScan
            // disabled0", as ClientCount follows with no separator.
            if (ScanActive)
            {
                sb.Append("Scan requested 4 "); sb.Append(ScanningSince.ToShortTimeString());
            }
            else
            {
                sb.Append("Last scan duration "); sb.Append(LastScanDuration.ToString());
            }

            sb.Append(AutoScan ? " AutoScan enabled" : " AutoScan disabled");
            sb.Append(ClientCount.ToString());

            // Both levels are null-checked because a deserialized instance can lack ScanningState
            // or its mode params.
            if (ScanningState != null)
            {
                if (ScanningState.ScanModeParams != null)
                    sb.AppendFormat(" ScanMode:{0} ", ScanningState.ScanModeParams.ScanMode.ToString());
            }

            return sb.ToString();
        }
        #endregion

        #region Equals
        /// <summary>
        /// Compares field by field and returns at the first difference; the two hotspot
        /// dictionaries and RouterCredentials take no part in the result.
        /// </summary>
        public bool Equals(ServiceState source)
        {
            if (source == null)
                return false;
             if (this.ScanActive != source.ScanActive)
                return false;
            if (!this.ScanningSince.Equals(source.ScanningSince))
                return false;
            if (!this.LastScanDuration.Equals(source.LastScanDuration))
                return false;
            if (this.AutoScan != source.AutoScan)
                return false;
            if (this.ClientCount != source.ClientCount)
                return false;
            // Both proxy settings null counts as equal, exactly one null as unequal, and two
            // non-null values are compared by their ToString text.
            if (this.UserProxySettings == null || source.UserProxySettings == null)
            {
                if (this.UserProxySettings != null || source.UserProxySettings != null)
                    return false;
            }
            else if (this.UserProxySettings.ToString() != source.UserProxySettings.ToString())
                return false;
            if (!String.Equals(this.OnlineCheckURI, source.OnlineCheckURI))
                return false;
            if (this.OnlineCheckInterval != source.OnlineCheckInterval)
                return false;
            if (!this.LastModifiedDateTime.Equals(source.LastModifiedDateTime))
                return false;
            // Reference comparison, since ServiceScanState defines no operator or Equals override:
            // two separate instances with the same content count as different, while instances
            // shared through Merge compare equal.
            if (this.ScanningState != source.ScanningState)
                return false;
            if (!String.Equals(this.MobileOverrideUrl, source.MobileOverrideUrl))
                return false;
            if (this.INETOFFL != source.INETOFFL)
                return false;

            return true;
        }
        #endregion
    }




    /// <summary>
    /// User and password pair stored as the value type of the RouterCredentials dictionaries in
    /// ServiceState and StartScanParams.
    /// </summary>
    [DataContract]
    public sealed class RouterCredentials
    {
        public RouterCredentials()
        {
        }

        [DataMember(Order=1)]
        public string User
        {
            get;
            set;
        }

        [DataMember(Order=2)]
        public string Password
        {
            get;
            set;
        }

        public override string ToString()
        {
            return string.Format("user:{0} password:{1}", User, Password);
        }
    }


    /// <summary>
    /// Settings container with no validation in any setter; every reference member may be null, and
    /// ToString handles null proxy settings and scan mode.
    /// </summary>
    [DataContract]
    sealed public class StartScanParams
    {
        private string _UserName;
        private InternetProxySettings _UserProxySettings;
        private string _RasUserPhonebook;
        private Dictionary<string, List<string>> _HotspotSsidsWhispr;
        private Dictionary<string, List<string>> _HotspotSsidsManual;
        private string _OnlineCheckURI;
        private int _OnlineCheckInterval;
        private string _ClientDataRootPath;
        private ServiceScanModeParams _ScanningMode;
        private string _MobileOverrideUrl;
        private Dictionary<string, RouterCredentials> _RouterCredentials;

        public StartScanParams()
        {
            
        }

        [DataMember(Order=1)]
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }

        [DataMember(Order=2)] 
        public InternetProxySettings UserProxySettings
        {
            get { return _UserProxySettings; }
            set { _UserProxySettings = value; }
        }

        [DataMember(Order=3)]
        public string RasUserPhonebook
        {
            get { return _RasUserPhonebook; }
            set { _RasUserPhonebook = value; }
        }

        [DataMember(Order=4)]
        public Dictionary<string, List<string>> HotspotSsidsWhispr
        {
            get { return _HotspotSsidsWhispr; }
            set { _HotspotSsidsWhispr = value; }
        }

        [DataMember(Order=5)]
        public Dictionary<string, List<string>> HotspotSsidsManual
        {
            get { return _HotspotSsidsManual; }
            set { _HotspotSsidsManual = value; }
        }

        [DataMember(Order=6)]
        public string OnlineCheckURI
        {
            get { return _OnlineCheckURI; }
            set { _OnlineCheckURI = value; }
        }

        [DataMember(Order=7)]
        public int OnlineCheckInterval
        {
            get { return _OnlineCheckInterval; }
            set { _OnlineCheckInterval = value; }
        }

        [DataMember(Order=8)]
        public string ClientDataRootPath
        {
            get { return _ClientDataRootPath; }
            set { _ClientDataRootPath = value; }
        }

        [DataMember(Order = 9)]
        public ServiceScanModeParams ScanningMode
        {
            get { return _ScanningMode; }
            set { _ScanningMode = value; }
        }

        [DataMember(Order = 10)]
        public string MobileOverrideUrl
        {
            get { return _MobileOverrideUrl; }
            set { _MobileOverrideUrl = value; }
        }

        [DataMember(Order=11)]
        public Dictionary<string,RouterCredentials> RouterCredentials
        {
            get { return _RouterCredentials; }
            set { _RouterCredentials = value; }
        }

        #region ToString

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("Params:");
            // Proxy state comes from the PROXY_TYPE_PROXY bit of Flags: set gives ProxyEnabled,
            // clear gives ProxyDisabled, and null proxy settings give NULL; a null ScanningMode
            // prints NULL as well.
            sb.AppendFormat("UserName:{0} UserProxVer:{1} OnlineCheckUri:{2} OnlineCheckInterval:{3} ({4}) ScanninMode:{5}",
                UserName, UserProxySettings == null ? "NULL" : (UserProxySettings.Flags & InternetProxySettings.PROXY_TYPE_PROXY) == InternetProxySettings.PROXY_TYPE_PROXY ? "ProxyEnabled" : "ProxyDisabled",  
                OnlineCheckURI, OnlineCheckInterval.ToString(), OnlineCheckInterval, ScanningMode == null ? "NULL" : ScanningMode.ToString());
        
            return sb.ToString();
        }
        #endregion
    }


    /// <summary>
    /// Fields are public and assigned directly; the default constructor leaves ScanModeParams null
    /// and MasterSetNotInSync false.
    /// </summary>
    [DataContract]
    sealed public class ServiceScanState
    {
        [DataMember(Order=1)]
        public ServiceScanModeParams ScanModeParams;

        [DataMember(Order=2)]
        public bool MasterSetNotInSync;

        public ServiceScanState()
        {
        }

        public override string ToString()
        {
            // No mode params with MasterSetNotInSync true yields "NULL_MODE[REQ_4_GETALL_CTIT]";
            // with params it is their ToString followed by one of the two bracketed tags.
            StringBuilder sb = new StringBuilder();
            if (ScanModeParams != null)
                sb.Append(ScanModeParams.ToString());
            else
                sb.Append("NULL_MODE");

            sb.Append(MasterSetNotInSync?"[REQ_4_GETALL_CTIT]":"[CTIS_FRESH]");
                
            return sb.ToString();
        }
    }
}
