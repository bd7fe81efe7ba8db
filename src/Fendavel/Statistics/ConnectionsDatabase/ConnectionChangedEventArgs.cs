using System;

namespace Fendavel.Statistics.ConnectionsDatabase
{
    /// <summary>The database began or ended a connection record.</summary>
    public class ConnectionChangedEventArgs : EventArgs
    {
        public ConnectionChangedEventArgs(ConnectionRecord record)
        {
            Record = record;
        }

        public ConnectionRecord Record { get; private set; }
    }
}
