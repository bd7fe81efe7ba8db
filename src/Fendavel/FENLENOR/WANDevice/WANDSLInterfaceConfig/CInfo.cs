/*
 * Holds fourteen values as plain properties: a flag, two strings and eleven numbers. Each property
 * reads and writes its own private field with no checks or conversion. All properties share the
 * NewInfo category, which a property grid uses as their heading. Disposing runs an empty cleanup
 * hook, so it releases nothing.
 */
namespace FENLENOR.WANDevice.WANDSLInterfaceConfig
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A new instance has the flag false, both strings null and every number 0 until a setter
    /// changes them.
    /// </summary>
    public sealed class CInfo : IDisposable
    {
        private bool newEnable;
        private string newStatus;
        /// <summary>
        /// The four rates are uint, holding 0 to 4294967295, so a negative value cannot be stored
        /// in them.
        /// </summary>
        private uint newUpstreamCurrRate;
        private uint newDownstreamCurrRate;
        private uint newUpstreamMaxRate;
        private uint newDownstreamMaxRate;
        /// <summary>
        /// Noise margins, attenuations and powers are signed ints, so negative values can be held.
        /// </summary>
        private int newUpstreamNoiseMargin;
        private int newDownstreamNoiseMargin;
        private int newUpstreamAttenuation;
        private int newDownstreamAttenuation;
        private int newUpstreamPower;
        private int newDownstreamPower;
        private string newATURVendor;
        /// <summary>
        /// The country is kept as an unsigned number, not as text.
        /// </summary>
        private uint newATURCountry;

        public CInfo()
        {
        }

        /// <summary>
        /// DefaultValue and Category are metadata read by designers such as a property grid. They
        /// do not set the field, which starts false.
        /// </summary>
        [Category("NewInfo")]
        [DefaultValue("")]
        public bool NewEnable
        {
            // MarshalAs U1 makes the bool cross into unmanaged code as one byte; managed callers
            // see an ordinary bool.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.newEnable;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.newEnable = value;
            }
        }

        [Category("NewInfo"), DefaultValue("")]
        public string NewStatus
        {
            get
            {
                return this.newStatus;
            }
            // Stores the value as given, null included; nothing here trims or validates it.
            set
            {
                this.newStatus = value;
            }
        }

        [Category("NewInfo"), DefaultValue("")]
        public uint NewUpstreamCurrRate
        {
            get
            {
                return this.newUpstreamCurrRate;
            }
            set
            {
                this.newUpstreamCurrRate = value;
            }
        }

        [DefaultValue(""), Category("NewInfo")]
        public uint NewDownstreamCurrRate
        {
            get
            {
                return this.newDownstreamCurrRate;
            }
            set
            {
                this.newDownstreamCurrRate = value;
            }
        }

        /// <summary>
        /// Nothing links a max rate to its current rate. Each is set on its own, so a current rate
        /// above the max is stored as given.
        /// </summary>
        [Category("NewInfo"), DefaultValue("")]
        public uint NewUpstreamMaxRate
        {
            get
            {
                return this.newUpstreamMaxRate;
            }
            set
            {
                this.newUpstreamMaxRate = value;
            }
        }

        [DefaultValue(""), Category("NewInfo")]
        public uint NewDownstreamMaxRate
        {
            get
            {
                return this.newDownstreamMaxRate;
            }
            set
            {
                this.newDownstreamMaxRate = value;
            }
        }

        [DefaultValue(""), Category("NewInfo")]
        public int NewUpstreamNoiseMargin
        {
            get
            {
                return this.newUpstreamNoiseMargin;
            }
            set
            {
                this.newUpstreamNoiseMargin = value;
            }
        }

        [Category("NewInfo"), DefaultValue("")]
        public int NewDownstreamNoiseMargin
        {
            get
            {
                return this.newDownstreamNoiseMargin;
            }
            set
            {
                this.newDownstreamNoiseMargin = value;
            }
        }

        [DefaultValue(""), Category("NewInfo")]
        public int NewUpstreamAttenuation
        {
            get
            {
                return this.newUpstreamAttenuation;
            }
            set
            {
                this.newUpstreamAttenuation = value;
            }
        }

        [Category("NewInfo"), DefaultValue("")]
        public int NewDownstreamAttenuation
        {
            get
            {
                return this.newDownstreamAttenuation;
            }
            set
            {
                this.newDownstreamAttenuation = value;
            }
        }

        [Category("NewInfo"), DefaultValue("")]
        public int NewUpstreamPower
        {
            get
            {
                return this.newUpstreamPower;
            }
            set
            {
                this.newUpstreamPower = value;
            }
        }

        [Category("NewInfo"), DefaultValue("")]
        public int NewDownstreamPower
        {
            get
            {
                return this.newDownstreamPower;
            }
            set
            {
                this.newDownstreamPower = value;
            }
        }

        [DefaultValue(""), Category("NewInfo")]
        public string NewATURVendor
        {
            get
            {
                return this.newATURVendor;
            }
            set
            {
                this.newATURVendor = value;
            }
        }

        [DefaultValue(""), Category("NewInfo")]
        public uint NewATURCountry
        {
            get
            {
                return this.newATURCountry;
            }
            set
            {
                this.newATURCountry = value;
            }
        }

        /// <summary>
        /// Cleanup hook called by Dispose(true); it releases nothing.
        /// </summary>
        private void ReleaseResources()
        {
        }

        /// <summary>
        /// Only the disposing path calls the hook; with false nothing runs.
        /// </summary>
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ReleaseResources();
            }
        }

        /// <summary>
        /// Runs the disposing path, then tells the garbage collector not to finalize this object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
