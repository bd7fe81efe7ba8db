/*
 * Holds the NewBeaconType value of a reply as one string, for a caller to set and read; disposing
 * releases nothing.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FENLENOR.LANDevice.WLANConfiguration
{
    public sealed class GetBeaconTypeResponse : IDisposable
    {
        // Fields
        private string m_strNewBeaconType;
        /// <summary>
        /// The field starts as null. The DefaultValue of empty string is metadata for designers and
        /// does not set it.
        /// </summary>
        public GetBeaconTypeResponse() { }

        // Properties
        [DefaultValue(""), Category("WLANConfiguration")]
        public string NewBeaconType { get { return this.m_strNewBeaconType; } set { this.m_strNewBeaconType = value; } }


        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
        {
        }

        /// <summary>
        /// Only suppresses finalization, because the overload it calls is empty.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
