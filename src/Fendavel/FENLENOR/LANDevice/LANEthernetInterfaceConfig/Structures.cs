/*
 * Holds Ethernet interface figures as plain property bags: CStatistics carries four traffic
 * counters and CInfo carries an enable flag, status, MAC address, bit rate and duplex mode.
 * Callers fill each object through its setters and read it back through the getters. No property
 * computes, validates or converts anything, and the two classes share no state. Dispose routes
 * through Dispose(bool) to ReleaseResources, which has an empty body.
 */
namespace FENLENOR.LANDevice.LANEthernetInterfaceConfig {
    using System;
    using System.ComponentModel;
    
    /// <summary>
    /// Each counter is a uint, so it holds 0 through 4,294,967,295. The setters store whatever they
    /// are given without checking or adjusting it, and nothing in this class increments the
    /// counters.
    /// </summary>
    public sealed class CStatistics : IDisposable {
        private uint bytesSent;
        private uint bytesReceived;
        private uint packetsSent;
        private uint packetsReceived;
        public CStatistics() {
        }
        
        /// <summary>
        /// The Category attribute groups these four properties under one heading in a property
        /// browser such as PropertyGrid.
        /// </summary>
        [Category("NewStatistics")]
        [DefaultValue("")]
        public uint NewBytesSent {
            get {
                return this.bytesSent;
            }
            set {
                this.bytesSent = value;
            }
        }
        
        [Category("NewStatistics")]
        [DefaultValue("")]
        public uint NewBytesReceived {
            get {
                return this.bytesReceived;
            }
            set {
                this.bytesReceived = value;
            }
        }
        
        [Category("NewStatistics")]
        [DefaultValue("")]
        public uint NewPacketsSent {
            get {
                return this.packetsSent;
            }
            set {
                this.packetsSent = value;
            }
        }
        
        [Category("NewStatistics")]
        [DefaultValue("")]
        public uint NewPacketsReceived {
            get {
                return this.packetsReceived;
            }
            set {
                this.packetsReceived = value;
            }
        }
        
        private void ReleaseResources() {
        }
        
        /// <summary>
        /// ReleaseResources runs only when disposing is true, so a call with false does nothing.
        /// </summary>
        protected void Dispose(bool disposing) {
            if (disposing) {
                this.ReleaseResources();
            }
        }
        
        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    /// This class has the same name as the CInfo in LANHostConfigManagement, so code that imports
    /// both namespaces has to qualify whichever one it means.
    /// </summary>
    public sealed class CInfo : IDisposable {
        private bool enable;
        /// <summary>
        /// The string fields start as null, not empty, so NewStatus, NewMACAddress, NewMaxBitRate
        /// and NewDuplexMode return null until they are set. The enable field starts false.
        /// </summary>
        private string status;
        private string macAddress;
        private string maxBitRate;
        private string duplexMode;
        public CInfo() {
        }
        
        [Category("NewDeviceInfo")]
        [DefaultValue("")]
        public bool NewEnable {
            get {
                return this.enable;
            }
            set {
                this.enable = value;
            }
        }
        
        [Category("NewDeviceInfo")]
        [DefaultValue("")]
        public string NewStatus {
            get {
                return this.status;
            }
            set {
                this.status = value;
            }
        }
        
        [Category("NewDeviceInfo")]
        [DefaultValue("")]
        public string NewMACAddress {
            get {
                return this.macAddress;
            }
            set {
                this.macAddress = value;
            }
        }
        
        [Category("NewDeviceInfo")]
        [DefaultValue("")]
        public string NewMaxBitRate {
            get {
                return this.maxBitRate;
            }
            set {
                this.maxBitRate = value;
            }
        }
        
        [Category("NewDeviceInfo")]
        [DefaultValue("")]
        public string NewDuplexMode {
            get {
                return this.duplexMode;
            }
            set {
                this.duplexMode = value;
            }
        }
        
        private void ReleaseResources() {
        }
        
        protected void Dispose(bool disposing) {
            if (disposing) {
                this.ReleaseResources();
            }
        }
        
        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
