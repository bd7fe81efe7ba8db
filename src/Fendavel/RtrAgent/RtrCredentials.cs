/*
 * Keeps a user-and-password pair per MAC address in one process-wide concurrent dictionary. The
 * private constructor leaves Instance as the only way to reach it.
 */
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Reflection;

namespace Fendavel.RtrAgent
{
    public sealed class RtrCredentials
    {
        string _user;
        string _password;
        
        public RtrCredentials()
        {
            
        }
        
        public string User
        {
            get { return _user; }
            set
            {
                _user = value;
            }
        }
        
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
            }
        }
    }

    [DefaultMember("Item")]
    public sealed class RtrCredentialStorage : ConcurrentDictionary<MacAddress, RtrCredentials>
    {
        private RtrCredentialStorage()
        {
            
        }

        /// <summary>
        /// Created once during type initialization. Instance returns this same object on every
        /// call, so all callers read and write the same entries.
        /// </summary>
        private static RtrCredentialStorage _myInstance = new RtrCredentialStorage();
        public static RtrCredentialStorage Instance()
        {
            return _myInstance;
        }
    }
}
