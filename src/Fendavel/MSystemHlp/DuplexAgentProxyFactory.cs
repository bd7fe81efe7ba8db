using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Fendavel.MSystemHlp
{
    /// <summary>
    /// Channel factory of a duplex client: the service contract TContract at its endpoint (ABC), with
    /// the client's callback object of type TCallback answering the callback contract.
    /// </summary>
    public class DuplexAgentProxyFactory<TContract, TCallbackContract, TCallback> : DuplexChannelFactory<TContract>
        where TCallback : TCallbackContract
    {
        public DuplexAgentProxyFactory(TCallback callback, Binding binding)
            : base(new InstanceContext(callback), binding, ABC.NamedPipeAddress(typeof(TContract)))
        {
        }
    }
}
