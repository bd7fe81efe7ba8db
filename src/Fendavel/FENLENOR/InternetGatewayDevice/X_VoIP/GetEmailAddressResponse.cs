/*
 * Carries the NewEmailAddress string from a reply, for a caller to set and read; disposing
 * releases nothing.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FENLENOR.InternetGatewayDevice.X_VoIP
{
    public sealed class GetEmailAddressResponse : IDisposable
    {
        // Fields
        private string m_strNewEmailAddress;
        /// <summary>
        /// The field starts as null, since the DefaultValue attribute on the property does not
        /// assign anything.
        /// </summary>
        public GetEmailAddressResponse() { }

        // Properties
        [DefaultValue(""), Category("X_VoIP")]
        public string NewEmailAddress { get { return this.m_strNewEmailAddress; } set { this.m_strNewEmailAddress = value; } }


        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
        }

        /// <summary>
        /// Forwards to the empty overload and suppresses finalization, so repeated calls have no
        /// further effect.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
