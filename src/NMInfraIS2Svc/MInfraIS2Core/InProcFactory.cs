namespace MInfraIS2Core
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// Runs WCF services inside the service process and hands out duplex proxies to them: each
    /// contract gets one ServiceHost on a loopback net.tcp address under BaseAddress (the first on
    /// its port, each further one on the next port), opened on first use. The agents and their clients talk through these proxies as they would to a
    /// remote host; CloseProxy ends one.
    /// </summary>
    public static class InProcFactory
    {
        static readonly Dictionary<Type, ServiceHost> hosts = new Dictionary<Type, ServiceHost>();
        static readonly Dictionary<Type, Uri> addresses = new Dictionary<Type, Uri>();

        /// <summary>Base of the in-process addresses (a setting of the service; loopback).</summary>
        public static Uri BaseAddress = new Uri("net.tcp://127.0.0.1:8734/MInfraIS2InProc/");

        public static Binding CreateBinding()
        {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            binding.MaxReceivedMessageSize = 0x1000000;
            binding.MaxBufferSize = 0x1000000;
            binding.MaxBufferPoolSize = 0x800000;
            binding.ReaderQuotas.MaxArrayLength = 0x1000000;
            binding.ReaderQuotas.MaxStringContentLength = 0x1000000;
            binding.ReceiveTimeout = TimeSpan.MaxValue;
            return binding;
        }

        /// <summary>
        /// Hosts the service type S (once) with contract I, or the given singleton instance of it.
        /// </summary>
        public static Uri Host<S, I>(object singleton)
        {
            lock (hosts)
            {
                Uri address;
                if (addresses.TryGetValue(typeof(I), out address))
                    return address;

                // each host listens on a port of its own: BaseAddress's port, then the next ones
                UriBuilder builder = new UriBuilder(new Uri(BaseAddress, typeof(I).Name));
                builder.Port = BaseAddress.Port + hosts.Count;
                address = builder.Uri;
                ServiceHost host = (singleton != null) ? new ServiceHost(singleton) : new ServiceHost(typeof(S));
                host.AddServiceEndpoint(typeof(I), CreateBinding(), address);
                // every agent keeps its own session to the management hosts
                System.ServiceModel.Description.ServiceThrottlingBehavior throttle = host.Description.Behaviors.Find<System.ServiceModel.Description.ServiceThrottlingBehavior>();
                if (throttle == null)
                {
                    throttle = new System.ServiceModel.Description.ServiceThrottlingBehavior();
                    host.Description.Behaviors.Add(throttle);
                }
                throttle.MaxConcurrentSessions = 200;
                throttle.MaxConcurrentCalls = 200;
                throttle.MaxConcurrentInstances = 400;
                host.Open();
                hosts.Add(typeof(I), host);
                addresses.Add(typeof(I), address);
                return address;
            }
        }

        /// <summary>A duplex proxy to the in-process host of contract I; callback gets its calls.</summary>
        public static I CreateInstance<S, I>(object callback) where I : class
        {
            Uri address = Host<S, I>(null);
            return CreateProxy<I>(callback, address);
        }

        /// <summary>A proxy to the already hosted contract I.</summary>
        public static I CreateProxy<I>(object callback) where I : class
        {
            Uri address;
            lock (hosts)
            {
                if (!addresses.TryGetValue(typeof(I), out address))
                    throw new InvalidOperationException("No in-process host for " + typeof(I).Name);
            }
            return CreateProxy<I>(callback, address);
        }

        static I CreateProxy<I>(object callback, Uri address) where I : class
        {
            I proxy;
            if (callback == null)
                proxy = ChannelFactory<I>.CreateChannel(CreateBinding(), new EndpointAddress(address));
            else
                proxy = DuplexChannelFactory<I>.CreateChannel(new InstanceContext(callback), CreateBinding(), new EndpointAddress(address));
            // Opened at once: a connection that is accepted but not yet greeted would hold up the
            // host's other connections (Mono accepts one after the other).
            ((ICommunicationObject)proxy).Open();
            return proxy;
        }

        /// <summary>Whether the proxy's connection is open.</summary>
        public static bool IsOpen(object instance)
        {
            ICommunicationObject proxy = instance as ICommunicationObject;
            return (proxy != null) && (proxy.State == CommunicationState.Opened);
        }

        /// <summary>Closes the proxy; a proxy that cannot close cleanly is aborted.</summary>
        public static void CloseProxy<I>(I instance) where I : class
        {
            ICommunicationObject proxy = instance as ICommunicationObject;
            if (proxy == null)
                return;
            try
            {
                if (proxy.State == CommunicationState.Opened)
                    proxy.Close(TimeSpan.FromMilliseconds(500));
                else
                    proxy.Abort();
            }
            catch (CommunicationException)
            {
                proxy.Abort();
            }
            catch (TimeoutException)
            {
                proxy.Abort();
            }
        }

        /// <summary>Closes all in-process hosts (at service stop).</summary>
        public static void CloseAll()
        {
            lock (hosts)
            {
                foreach (ServiceHost host in hosts.Values)
                {
                    try
                    {
                        host.Close(TimeSpan.FromSeconds(2));
                    }
                    catch (Exception)
                    {
                        host.Abort();
                    }
                }
                hosts.Clear();
                addresses.Clear();
            }
        }
    }
}
