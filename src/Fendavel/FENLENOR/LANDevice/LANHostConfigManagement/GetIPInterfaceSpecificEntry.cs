/*
 * Holds two values for one IP interface entry: an addressing-type string and an enable flag. Each
 * property stores and returns its own backing field unchanged; the two fields do not depend on
 * each other, and Dispose releases nothing.
 */
using System;
using System.ComponentModel;

namespace FENLENOR.LANDevice.LANHostConfigManagement
{
    public sealed class GetIPInterfaceSpecificEntryResponse : IDisposable
    {
        #region Numbered Constructors
        public GetIPInterfaceSpecificEntryResponse()
        {
        }
        #endregion Numbered Constructors

        #region Declarations

        #region Output Property Variables
        string _NewIPAddressingType;
        bool _NewEnable;
        #endregion Output Property Variables

        #endregion Declarations

        private void InitializeResponse()
        {
        }

        #region Output Declarations
        /// <summary>
        /// The attributes set no value: the string stays null, not empty, until assigned, so a
        /// reader may get null back.
        /// </summary>
        [DefaultValue("")]
        [Category("Hosts")]
        public string NewIPAddressingType
        {
            get { return _NewIPAddressingType; }
            set { _NewIPAddressingType = value; }
        }
        /// <summary>
        /// Starts false until assigned.
        /// </summary>
        [Category("Hosts"), DefaultValue("")]
        public bool NewEnable
        {
            get { return _NewEnable; }
            set { _NewEnable = value; }
        }
        #endregion of Output Declarations

        #region IDisposable Implementation
        protected void Dispose(bool disposing)
        {
            if (!(disposing)) //This is the finalizer
                return;
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable Implementation
    }
}
