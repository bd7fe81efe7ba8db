/*
 * Holds two flags for a PPP connection: whether RSIP is available and whether NAT is enabled. Each
 * flag is stored in its own field and passed through unchanged; both start false, and Dispose
 * releases nothing.
 */
using System;
using System.ComponentModel;

namespace FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection
{
    public sealed class GetNATRSIPStatusResponse : IDisposable
    {
        #region Declarations

        #region Output Property Variables
        bool _NewRSIPAvailavle;
        bool _NewNATEnabled;
        #endregion Output Property Variables

        #endregion Declarations

        #region Numbered Constructors
        public GetNATRSIPStatusResponse()
        {
        }
        #endregion Numbered Constructors

        private void InitializeResponse()
        {
        }

        #region Output Declarations
        /// <summary>
        /// The attributes assign nothing; since false cannot be told apart from not-set, a reader
        /// sees the same value for both.
        /// </summary>
        [DefaultValue("")]
        [Category("WANDSLLinkConfig")]
        public bool NewRSIPAvailavle
        {
            get { return _NewRSIPAvailavle; }
            set { _NewRSIPAvailavle = value; }
        }
        [DefaultValue("")]
        [Category("WANDSLLinkConfig")]
        public bool NewNATEnabled
        {
            get { return _NewNATEnabled; }
            set { _NewNATEnabled = value; }
        }
        #endregion of Output Declarations

        #region IDisposable Implementation
        protected void Dispose(bool disposing)
        {
            if (!(disposing)) //This is the finalizer
                return;
        }
        /// <summary>
        /// Dispose(true) then SuppressFinalize; both flags stay readable after disposal.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable Implementation
    }
}
