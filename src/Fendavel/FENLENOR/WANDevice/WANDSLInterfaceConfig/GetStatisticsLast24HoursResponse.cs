/*
 * Holds sixteen unsigned counters as plain properties, each reading and writing its own private
 * field with no checks. The last fifteen match those of CStatisticsTotal in name and order, and
 * NewSyncs comes first. The two classes share no base type. Disposing runs an empty cleanup hook,
 * so it releases nothing.
 */
namespace FENLENOR.WANDevice.WANDSLInterfaceConfig
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A new instance has every counter at 0 until a setter changes it.
    /// </summary>
    public sealed class GetStatisticsLast24HoursResponse : IDisposable
    {
        /// <summary>
        /// NewSyncs is the one counter that CStatisticsTotal lacks.
        /// </summary>
        private uint newSyncs;
        /// <summary>
        /// All counters are uint, holding 0 to 4294967295, so none can be negative.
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
        private uint newATUCFECErrors;
        private uint newHECErrors;
        private uint newATUCHECErrors;
        private uint newCRCErrors;
        private uint newATUCCRCErrors;

        /// <summary>
        /// Leaves every field at its default; values are set through the properties afterwards.
        /// </summary>
        public GetStatisticsLast24HoursResponse()
        {
        }

        /// <summary>
        /// Category is NewStatisticsTotal for this property and all the others, so a property grid
        /// shows them under the same heading as CStatisticsTotal. DefaultValue is designer metadata
        /// and leaves the field at 0.
        /// </summary>
        [Category("NewStatisticsTotal"), DefaultValue("")]
        public uint NewSyncs
        {
            get
            {
                return this.newSyncs;
            }
            // Setters store any uint as given, with no check against the previous value.
            set
            {
                this.newSyncs = value;
            }
        }

        [DefaultValue(""), Category("NewStatisticsTotal")]
        public uint NewReceiveBlocks
        {
            get
            {
                return this.newReceiveBlocks;
            }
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

        [DefaultValue(""), Category("NewStatisticsTotal")]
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

        [Category("NewStatisticsTotal"), DefaultValue("")]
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

        [Category("NewStatisticsTotal"), DefaultValue("")]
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

        [DefaultValue(""), Category("NewStatisticsTotal")]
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
        /// The hook runs only when disposing is true; with false the method does nothing.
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
