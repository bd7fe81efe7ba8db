/*
 * Holds fifteen unsigned counters as plain properties, each reading and writing its own private
 * field with no checks. They are the same counters, in the same order, as those of
 * GetStatisticsLast24HoursResponse, minus NewSyncs, and they share the NewStatisticsTotal category
 * for property grids. Disposing runs an empty cleanup hook, so it releases nothing.
 */
namespace FENLENOR.WANDevice.WANDSLInterfaceConfig
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A new instance has every counter at 0 until a setter changes it.
    /// </summary>
    public sealed class CStatisticsTotal : IDisposable
    {
        /// <summary>
        /// Every counter is uint, so each holds 0 to 4294967295 and cannot be negative.
        /// </summary>
        private uint newReceiveBlocks;
        private uint newTransmitBlocks;
        private uint newCellDelin;
        private uint newLinkRetrain;
        private uint newInitErrors;
        private uint newInitTimeouts;
        private uint newLossOfFraming;
        private uint newErroredSecs;
        private uint newSeverelyErroredSecs;
        private uint newFECErrors;
        /// <summary>
        /// FEC, HEC and CRC errors each come as a plain counter and an ATUC counter in separate
        /// fields, and nothing here keeps a pair consistent.
        /// </summary>
        private uint newATUCFECErrors;
        private uint newHECErrors;
        private uint newATUCHECErrors;
        private uint newCRCErrors;
        private uint newATUCCRCErrors;

        /// <summary>
        /// Leaves every field at its default; values are set through the properties afterwards.
        /// </summary>
        public CStatisticsTotal()
        {
        }

        /// <summary>
        /// DefaultValue and Category are metadata for designers such as a property grid; they leave
        /// the field at 0.
        /// </summary>
        [DefaultValue(""), Category("NewStatisticsTotal")]
        public uint NewReceiveBlocks
        {
            get
            {
                return this.newReceiveBlocks;
            }
            // Setters store any uint as given. There is no check against earlier values, so a
            // counter can be set lower than before.
            set
            {
                this.newReceiveBlocks = value;
            }
        }

        [Category("NewStatisticsTotal"), DefaultValue("")]
        public uint NewTransmitBlocks
        {
            get
            {
                return this.newTransmitBlocks;
            }
            set
            {
                this.newTransmitBlocks = value;
            }
        }

        [Category("NewStatisticsTotal"), DefaultValue("")]
        public uint NewCellDelin
        {
            get
            {
                return this.newCellDelin;
            }
            set
            {
                this.newCellDelin = value;
            }
        }

        [Category("NewStatisticsTotal"), DefaultValue("")]
        public uint NewLinkRetrain
        {
            get
            {
                return this.newLinkRetrain;
            }
            set
            {
                this.newLinkRetrain = value;
            }
        }

        [DefaultValue(""), Category("NewStatisticsTotal")]
        public uint NewInitErrors
        {
            get
            {
                return this.newInitErrors;
            }
            set
            {
                this.newInitErrors = value;
            }
        }

        [DefaultValue(""), Category("NewStatisticsTotal")]
        public uint NewInitTimeouts
        {
            get
            {
                return this.newInitTimeouts;
            }
            set
            {
                this.newInitTimeouts = value;
            }
        }

        [DefaultValue(""), Category("NewStatisticsTotal")]
        public uint NewLossOfFraming
        {
            get
            {
                return this.newLossOfFraming;
            }
            set
            {
                this.newLossOfFraming = value;
            }
        }

        [Category("NewStatisticsTotal"), DefaultValue("")]
        public uint NewErroredSecs
        {
            get
            {
                return this.newErroredSecs;
            }
            set
            {
                this.newErroredSecs = value;
            }
        }

        [DefaultValue(""), Category("NewStatisticsTotal")]
        public uint NewSeverelyErroredSecs
        {
            get
            {
                return this.newSeverelyErroredSecs;
            }
            set
            {
                this.newSeverelyErroredSecs = value;
            }
        }

        [Category("NewStatisticsTotal"), DefaultValue("")]
        public uint NewFECErrors
        {
            get
            {
                return this.newFECErrors;
            }
            set
            {
                this.newFECErrors = value;
            }
        }

        [DefaultValue(""), Category("NewStatisticsTotal")]
        public uint NewATUCFECErrors
        {
            get
            {
                return this.newATUCFECErrors;
            }
            set
            {
                this.newATUCFECErrors = value;
            }
        }

        [Category("NewStatisticsTotal"), DefaultValue("")]
        public uint NewHECErrors
        {
            get
            {
                return this.newHECErrors;
            }
            set
            {
                this.newHECErrors = value;
            }
        }

        [DefaultValue(""), Category("NewStatisticsTotal")]
        public uint NewATUCHECErrors
        {
            get
            {
                return this.newATUCHECErrors;
            }
            set
            {
                this.newATUCHECErrors = value;
            }
        }

        [DefaultValue(""), Category("NewStatisticsTotal")]
        public uint NewCRCErrors
        {
            get
            {
                return this.newCRCErrors;
            }
            set
            {
                this.newCRCErrors = value;
            }
        }

        [Category("NewStatisticsTotal"), DefaultValue("")]
        public uint NewATUCCRCErrors
        {
            get
            {
                return this.newATUCCRCErrors;
            }
            set
            {
                this.newATUCCRCErrors = value;
            }
        }

        /// <summary>
        /// Cleanup hook called by Dispose(true); it releases nothing.
        /// </summary>
        private void ReleaseResources()
        {
        }

        /// <summary>
        /// The hook runs only on the disposing path; with false the method does nothing.
        /// </summary>
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ReleaseResources();
            }
        }

        /// <summary>
        /// Runs the disposing path, then asks the garbage collector not to finalize this object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
