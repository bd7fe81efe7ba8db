/*
 * Holds a single string carrying IP router text, stored in _NewIPRouters and exposed unchanged
 * through NewIPRouters. The string is not parsed or split here, and Dispose releases nothing.
 */
using System;
using System.ComponentModel;

namespace FENLENOR.LANDevice.LANHostConfigManagement
{
    public sealed class GetIPRoutersListResponse : IDisposable
    {
        #region Numbered Constructors
        public GetIPRoutersListResponse()
        {
        }
        #endregion Numbered Constructors

        #region Declarations

        #region Output Property Variables
        string _NewIPRouters;
        #endregion Output Property Variables

        #endregion Declarations

        private void InitializeResponse()
        {
        }

        #region Output Declarations
        /// <summary>
        /// DefaultValue is metadata only; the field stays null until a value is assigned.
        /// </summary>
        [Category("LANHostConfigManagement"), DefaultValue("")]
        public string NewIPRouters
        {
            get { return _NewIPRouters; }
            set { _NewIPRouters = value; }
        }
        #endregion of Output Declarations

        #region IDisposable Implementation
        protected void Dispose(bool disposing)
        {
            if (!(disposing)) //This is the finalizer
                return;
        }
        /// <summary>
        /// Dispose(true) does nothing past its check, so Dispose can be called more than once with
        /// no effect.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable Implementation
    }
}
