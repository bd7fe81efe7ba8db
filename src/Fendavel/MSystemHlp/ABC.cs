using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Fendavel.MSystemHlp
{
    /// <summary>
    /// Address and binding of the service's WCF contracts on this machine: one named pipe endpoint per
    /// contract, "net.pipe://localhost/MInfraIS2/" + the contract's name without the interface's "I"
    /// (IClientInfo: "net.pipe://localhost/MInfraIS2/ClientInfo", where the service hosts it), with
    /// Windows transport security.
    /// </summary>
    public static class ABC
    {
        public const string NamedPipeBaseAddress = "net.pipe://localhost/MInfraIS2/";

        /// <summary>
        /// A new binding each time, as its callers size it for their messages.
        /// </summary>
        public static Binding NamedPipeBinding
        {
            get { return new NetNamedPipeBinding(NetNamedPipeSecurityMode.Transport); }
        }

        public static EndpointAddress NamedPipeAddress(Type contract)
        {
            string name = contract.Name;
            if (contract.IsInterface && name.Length > 1 && name[0] == 'I' && char.IsUpper(name[1]))
            {
                name = name.Substring(1);
            }
            return new EndpointAddress(NamedPipeBaseAddress + name);
        }
    }
}
