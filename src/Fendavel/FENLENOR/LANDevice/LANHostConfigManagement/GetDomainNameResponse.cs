/*
 * Holds the NewDomainName value of a reply as one string, for a caller to set and read; disposing
 * releases nothing.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FENLENOR.LANDevice.LANHostConfigManagement
{
    public sealed class GetDomainNameResponse : IDisposable
    {
        // Fields
        private string m_strNewDomainName;
        /// <summary>
        /// The field starts as null rather than empty, because the DefaultValue attribute does not
        /// assign a value.
        /// </summary>
        public GetDomainNameResponse() { }

        // Properties
        [DefaultValue(""), Category("LANHostConfigManagement")]
        public string NewDomainName { get { return this.m_strNewDomainName; } set { this.m_strNewDomainName = value; } }


        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
        }

        /// <summary>
        /// The overload it calls is empty, so this only suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
