/*
 * Holds one DSL loop diagnostics state string, stored in _NewLoopDiagnosticsState and returned
 * unchanged by NewLoopDiagnosticsState. No state values are defined or checked, and Dispose
 * releases nothing.
 */
using System;
using System.ComponentModel;

namespace FENLENOR.WANDevice.WANDSLDiagnostics
{
    public sealed class GetLoopDiagnosticsStateResponse : IDisposable
    {
        #region Declarations

        #region Output Property Variables
        string _NewLoopDiagnosticsState;
        #endregion Output Property Variables

        #endregion Declarations

        #region Numbered Constructors
        public GetLoopDiagnosticsStateResponse()
        {
        }
        #endregion Numbered Constructors


        private void InitializeResponse()
        {
        }

        #region Output Declarations
        /// <summary>
        /// The state is null until assigned; the attributes only describe the property to
        /// designers.
        /// </summary>
        [DefaultValue("")]
        [Category("WANDSLDiagnostics")]
        public string NewLoopDiagnosticsState
        {
            get { return _NewLoopDiagnosticsState; }
            set { _NewLoopDiagnosticsState = value; }
        }
        #endregion of Output Declarations

        #region IDisposable Implementation
        protected void Dispose(bool disposing)
        {
            if (!(disposing)) //This is the finalizer
                return;
        }
        /// <summary>
        /// Dispose(true) runs before GC.SuppressFinalize(this); neither changes
        /// NewLoopDiagnosticsState, which stays readable afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable Implementation
    }
}
