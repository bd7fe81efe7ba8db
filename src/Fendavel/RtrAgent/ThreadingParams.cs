using System;
using System.Threading;

namespace Fendavel.RtrAgent
{
    /// <summary>
    /// The request data of one worker thread: which router, which action, and the thread with its terminate event.
    /// RtrManagment carries the detection requests in its own instance, each ProxyOperator the requests for its router.
    /// </summary>
    class ThreadingParams
    {
        public MacAddress _RouterMac;
        public int _refer;
        public string _strGatewayIP;
        public string _strAdapterIP;
        public string strName;
        public int _Duration;
        public bool _blocked;
        public Thread _hSendThread;
        public ManualResetEvent _heventTerminateThread;
        public ThreadAction iFunc;

        public ThreadingParams(MacAddress mac)
        {
            _RouterMac = mac;
            _refer = 0;
            _strGatewayIP = string.Empty;
            _strAdapterIP = string.Empty;
            strName = string.Empty;
            _blocked = false;
            _hSendThread = null;
            _heventTerminateThread = new ManualResetEvent(false);
        }
    }
}
