/*
 * Holds the NewEmailAddrPwdHash string from a reply, for a caller to fill and read; disposing
 * releases nothing.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FENLENOR.InternetGatewayDevice.X_VoIP
{
    public sealed class GetEmailAddrPwdHashResponse : IDisposable
    {
        // Fields
        private string m_strNewEmailAddrPwdHash;

        /// <summary>
        /// The field starts as null. The DefaultValue of empty string only informs designers and
        /// serializers and does not set the field.
        /// </summary>
        public GetEmailAddrPwdHashResponse() { }

        // Properties
        [DefaultValue(""), Category("X_VoIP")]
        public string NewEmailAddrPwdHash { get { return this.m_strNewEmailAddrPwdHash; } set { this.m_strNewEmailAddrPwdHash = value; } }


        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
        }

        /// <summary>
        /// Does nothing beyond suppressing finalization, so calling it more than once changes
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
