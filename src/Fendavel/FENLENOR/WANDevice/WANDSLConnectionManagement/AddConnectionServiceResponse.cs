#pragma warning disable 1591

namespace FENLENOR.WANDevice.WANDSLConnectionManagement
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Reply carrying the name of a newly added connection service. It holds no unmanaged
    /// resources, so disposing releases nothing.
    /// </summary>
    public sealed class AddConnectionServiceResponse :IDisposable
    {

        private string newWANConnectionServiceField;

        [System.ComponentModel.Category("WANDSLConnectionManagement")]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string NewWANConnectionService
        {
            get
            {
                return this.newWANConnectionServiceField;
            }
            set
            {
                this.newWANConnectionServiceField = value;
            }
        }

	    /// <summary>
	    /// Both paths return without work; the disposing flag only separates an explicit Dispose
	    /// call from finalization.
	    /// </summary>
	    protected void Dispose(bool disposing)
	    {
		    if (!disposing)
          return;
	    }
        public void Dispose()
        {
          Dispose(true);
          // Suppress finalization.
          GC.SuppressFinalize(this);
        }
    }
}

#pragma warning restore 1591
