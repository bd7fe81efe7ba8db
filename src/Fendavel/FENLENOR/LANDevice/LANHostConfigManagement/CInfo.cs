/*
 * Holds LAN host configuration, mostly DHCP settings, as a plain property bag of three bool
 * switches and seven text fields. The text fields hold the subnet mask, DNS servers, domain name,
 * address pool bounds, routers and reserved addresses. Callers set values and read them back, and
 * no property parses, validates or relates one value to another. Dispose forwards to
 * Dispose(true), which calls the empty ReleaseResources.
 */
namespace FENLENOR.LANDevice.LANHostConfigManagement {
    using System;
    using System.ComponentModel;
    
    public sealed class CInfo : IDisposable {
        /// <summary>
        /// The three bool fields start false and the seven string fields start null, so each getter
        /// returns those values until its setter runs.
        /// </summary>
        private bool dhcpServerConfigurable;
        private bool dhcpRelay;
        private string subnetMask;
        private string dnsServers;
        private string domainName;
        private string minAddress;
        private string maxAddress;
        private string ipRouters;
        private string reservedAddresses;
        private bool dhcpServerEnable;
        public CInfo() {
        }
        
        [Category("NewInfo")]
        [DefaultValue("")]
        public bool NewDHCPServerConfigurable {
            get {
                return this.dhcpServerConfigurable;
            }
            set {
                this.dhcpServerConfigurable = value;
            }
        }
        
        [Category("NewInfo")]
        [DefaultValue("")]
        public bool NewDHCPRelay {
            get {
                return this.dhcpRelay;
            }
            set {
                this.dhcpRelay = value;
            }
        }
        
        [Category("NewInfo")]
        [DefaultValue("")]
        public string NewSubnetMask {
            get {
                return this.subnetMask;
            }
            set {
                this.subnetMask = value;
            }
        }
        
        [Category("NewInfo")]
        [DefaultValue("")]
        public string NewDNSServers {
            // The DNS servers are held as one string exactly as given; if it lists several
            // servers, splitting them is left to callers.
            get {
                return this.dnsServers;
            }
            set {
                this.dnsServers = value;
            }
        }
        
        [Category("NewInfo")]
        [DefaultValue("")]
        public string NewDomainName {
            get {
                return this.domainName;
            }
            set {
                this.domainName = value;
            }
        }
        
        /// <summary>
        /// NewMinAddress and NewMaxAddress are stored independently. Neither setter checks that the
        /// minimum lies below the maximum or that both fall inside the subnet mask.
        /// </summary>
        [Category("NewInfo")]
        [DefaultValue("")]
        public string NewMinAddress {
            get {
                return this.minAddress;
            }
            set {
                this.minAddress = value;
            }
        }
        
        [Category("NewInfo")]
        [DefaultValue("")]
        public string NewMaxAddress {
            get {
                return this.maxAddress;
            }
            set {
                this.maxAddress = value;
            }
        }
        
        [Category("NewInfo")]
        [DefaultValue("")]
        public string NewIPRouters {
            get {
                return this.ipRouters;
            }
            set {
                this.ipRouters = value;
            }
        }
        
        [Category("NewInfo")]
        [DefaultValue("")]
        public string NewReservedAddresses {
            // Reserved addresses are kept as a single unparsed string, so any list format inside
            // it is the caller's concern.
            get {
                return this.reservedAddresses;
            }
            set {
                this.reservedAddresses = value;
            }
        }
        
        /// <summary>
        /// NewDHCPServerEnable and NewDHCPServerConfigurable are separate flags, and setting one
        /// does not change the other.
        /// </summary>
        [Category("NewInfo")]
        [DefaultValue("")]
        public bool NewDHCPServerEnable {
            get {
                return this.dhcpServerEnable;
            }
            set {
                this.dhcpServerEnable = value;
            }
        }
        
        private void ReleaseResources() {
        }
        
        protected void Dispose(bool disposing) {
            if (disposing) {
                this.ReleaseResources();
            }
        }
        
        /// <summary>
        /// GC.SuppressFinalize tells the runtime not to run a finalizer for this object once
        /// Dispose(true) has returned.
        /// </summary>
        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
