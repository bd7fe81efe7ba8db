using System.ServiceProcess;

namespace NMInfraIS2Svc
{
    static class Program
    {
        /// <summary>
        /// The service's entry: the service control manager (or mono-service) runs WinSrvHost.
        /// </summary>
        static void Main()
        {
            ServiceBase.Run(new ServiceBase[] { new WinSrvHost() });
        }
    }
}
