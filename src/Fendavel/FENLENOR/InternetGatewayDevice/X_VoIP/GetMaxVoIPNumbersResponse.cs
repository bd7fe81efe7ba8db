/*
 * Holds one unsigned maximum count of VoIP numbers, stored in _NewMaxVoIPNumbers and read or
 * written unchanged through NewMaxVoIPNumbers. No validation or other state is involved, and
 * Dispose releases nothing.
 */
using System;
using System.ComponentModel;

namespace FENLENOR.InternetGatewayDevice.X_VoIP
{
    public sealed class GetMaxVoIPNumbersResponse : IDisposable
    {
        #region Declarations

        #region Output Property Variables
        uint _NewMaxVoIPNumbers;
        #endregion Output Property Variables

        #endregion Declarations

        #region Numbered Constructors
        public GetMaxVoIPNumbersResponse()
        {
        }
        #endregion Numbered Constructors

        private void InitializeResponse()
        {
        }

        #region Output Declarations
        /// <summary>
        /// The attributes are metadata only; the property returns 0 until set, and the uint type
        /// rules out negative values.
        /// </summary>
        [Category("X_VoIP"), DefaultValue("")]
        public uint NewMaxVoIPNumbers
        {
            get { return _NewMaxVoIPNumbers; }
            set { _NewMaxVoIPNumbers = value; }
        }
        #endregion of Output Declarations

        #region IDisposable Implementation
        protected void Dispose(bool disposing)
        {
            if (!(disposing)) //This is the finalizer
                return;
        }
        /// <summary>
        /// Dispose(true) runs first, then SuppressFinalize; with nothing to release, repeated calls
        /// change nothing.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable Implementation
    }
}
