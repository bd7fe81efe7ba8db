/*
 * Holds the channels-in-use value of a reply as one string, for a caller to set and read;
 * disposing releases nothing.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FENLENOR.LANDevice.WLANConfiguration
{
    public sealed class GetChannelsInUseResponse : IDisposable
    {
        // Fields
        private string m_strNewChannelsInUse;
        /// <summary>
        /// The field starts as null. Unlike the other response types, the public property keeps the
        /// str prefix, so callers must write strNewChannelsInUse.
        /// </summary>
        public GetChannelsInUseResponse() { }

        // Properties
        [DefaultValue(""), Category("WLANConfiguration")]
        public string strNewChannelsInUse { get { return this.m_strNewChannelsInUse; } set { this.m_strNewChannelsInUse = value; } }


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
