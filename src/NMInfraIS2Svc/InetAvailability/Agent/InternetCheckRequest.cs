/*
 * Declares the state, events and counters of the internet availability agent's probes. Two request
 * types each hold an HTTP request, proxy settings, a timeout, a counter, a last-check time and a
 * completion event. Two providers keep lists of requests and report their size. Proxy settings on
 * each request are read and written under a per-instance lock, while the timeout, counter and time
 * fields are plain unguarded fields. Results reach subscribers as event-argument objects whose
 * fields are fixed once in their constructors.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Fendavel.MSystemHlp.Web;
namespace InetAvailability.Agent
{
    internal sealed partial class DefaultStateFactory : StateFactory
    {
        /// <summary>
        /// Parameterless constructor with no body; it adds no setup of its own.
        /// </summary>
        public DefaultStateFactory()
        {
        }
    }

    internal partial class StateTransitionsBase : IStateTransitions
    {
        /// <summary>
        /// Parameterless constructor with no body; it adds no setup of its own.
        /// </summary>
        public StateTransitionsBase()
        {
        }
    }

    internal sealed partial class InternetCheckRequest
    {
        private HttpRequest request;
        private bool isRunning;
        private InternetProxySettings proxySettings;
        private string lastResponse;
        private int readTimeout;
        private int requestCounter;
        /// <summary>
        /// Both targets are built from string-table entries when the object is created.
        /// RelativeOrAbsolute lets the Uri constructor accept either form instead of requiring an
        /// absolute address.
        /// </summary>
        private string checkAddress = StringTable.ff(19617);
        private Uri checkUri = new Uri(StringTable.ff(19734), UriKind.RelativeOrAbsolute);
        private object syncRoot = new object();
        /// <summary>
        /// Starts at DateTime.MinValue, which LastCheckTime returns until some code stores a real
        /// check time.
        /// </summary>
        private DateTime lastCheckTime = DateTime.MinValue;

        public InternetCheckRequest()
        {
            // Defaults are set through the property setters. PendingRequest uses 6 here where this
            // class uses 200.
            this.ReadTimeout = 200;
            this.RequestCounter = 0;
        }

        internal event ProxyChangedHandler ProxyChanged;

        internal event RequestCompletedHandler RequestCompleted;

        /// <summary>
        /// Unlike ProxySettings, this property and RequestCounter take no lock, so cross-thread
        /// reads get no ordering guarantee from this class.
        /// </summary>
        public int ReadTimeout
        {
            get
            {
                return this.readTimeout;
            }
            set
            {
                this.readTimeout = value;
            }
        }

        public int RequestCounter
        {
            get
            {
                return this.requestCounter;
            }
            set
            {
                this.requestCounter = value;
            }
        }

        public InternetProxySettings ProxySettings
        {
            get
            {
                // The getter and setter share syncRoot, so a reader sees a reference that was
                // fully stored by a setter. Only the reference is guarded, not the members of the
                // settings object.
                lock (this.syncRoot)
                {
                    return this.proxySettings;
                }
            }
            set
            {
                lock (this.syncRoot)
                {
                    this.proxySettings = value;
                }
            }
        }

        public DateTime LastCheckTime
        {
            get
            {
                return this.lastCheckTime;
            }
        }

        /// <summary>
        /// All fields are readonly and set once in the constructor, so handlers cannot change what
        /// other subscribers of the same event see.
        /// </summary>
        internal sealed class RequestCompletedEventArgs : EventArgs
        {
            internal readonly bool Succeeded;
            internal readonly bool ContentMatched;
            internal readonly HttpRequest.EndHttpRequestReason EndReason;
            internal readonly string Content;
            internal readonly DateTime Timestamp;
            internal readonly string Message;

            internal RequestCompletedEventArgs(bool succeeded, bool contentMatched, HttpRequest.EndHttpRequestReason endReason, string content, DateTime timestamp, string message)
            {
                Succeeded = succeeded;
                ContentMatched = contentMatched;
                EndReason = endReason;
                Content = content;
                Timestamp = timestamp;
                Message = message;
            }
        }

        /// <summary>
        /// Uses DorrolorRequest's event data type, so one proxy handler can serve both request kinds.
        /// </summary>
        internal delegate void ProxyChangedHandler(object sender, DorrolorRequest.ProxyChangeEventArgs e);

        internal delegate void RequestCompletedHandler(object sender, RequestCompletedEventArgs e);
    }

    internal sealed partial class PendingRequest
    {
        private HttpRequest request;
        private bool isRunning;
        private InternetProxySettings proxySettings;
        private string lastResponse;
        private int readTimeout;
        private int requestCounter;
        private string checkAddress = StringTable.ff(19617);
        /// <summary>
        /// Uses the same address entry as InternetCheckRequest but a different entry for its URI.
        /// </summary>
        private Uri checkUri = new Uri(StringTable.ff(19988), UriKind.RelativeOrAbsolute);
        private object syncRoot = new object();
        private DateTime lastCheckTime = DateTime.MinValue;

        public PendingRequest()
        {
            this.ReadTimeout = 6;
            this.RequestCounter = 0;
        }

        internal event ProxyChangedHandler ProxyChanged;

        internal event RequestCompletedHandler RequestCompleted;

        public int ReadTimeout
        {
            get
            {
                return this.readTimeout;
            }
            set
            {
                this.readTimeout = value;
            }
        }

        public int RequestCounter
        {
            get
            {
                return this.requestCounter;
            }
            set
            {
                this.requestCounter = value;
            }
        }

        public InternetProxySettings ProxySettings
        {
            get
            {
                lock (this.syncRoot)
                {
                    return this.proxySettings;
                }
            }
            set
            {
                lock (this.syncRoot)
                {
                    this.proxySettings = value;
                }
            }
        }

        public DateTime LastCheckTime
        {
            get
            {
                return this.lastCheckTime;
            }
        }

        internal sealed class RequestCompletedEventArgs : EventArgs
        {
            internal readonly bool Succeeded;
            internal readonly bool ContentMatched;
            internal readonly HttpRequest.EndHttpRequestReason EndReason;
            internal readonly string Content;
            internal readonly DateTime Timestamp;
            /// <summary>
            /// Carries an IPAddress where InternetCheckRequest's event data carries a text message.
            /// </summary>
            internal readonly IPAddress Address;

            internal RequestCompletedEventArgs(bool succeeded, bool contentMatched, HttpRequest.EndHttpRequestReason endReason, string content, DateTime timestamp, IPAddress address)
            {
                Succeeded = succeeded;
                ContentMatched = contentMatched;
                EndReason = endReason;
                Content = content;
                Timestamp = timestamp;
                Address = address;
            }
        }

        /// <summary>
        /// Has the same signature as InternetCheckRequest.ProxyChangedHandler but is a separate
        /// nested type. One handler method can subscribe to both events, but a delegate instance of
        /// one type cannot be assigned directly to the other's event.
        /// </summary>
        internal delegate void ProxyChangedHandler(object sender, DorrolorRequest.ProxyChangeEventArgs e);

        internal delegate void RequestCompletedHandler(object sender, RequestCompletedEventArgs e);
    }

    internal sealed partial class ChannelProvider : IChannelProvider
    {
        private readonly IDorrolorRequestCB requestCallback;
        private readonly ICaptivePortalListener listener;
        private int channelIndex;
        /// <summary>
        /// Internal field with no lock around it, unlike the ProxySettings properties on the
        /// request classes.
        /// </summary>
        internal InternetProxySettings proxySettings;
        /// <summary>
        /// Stays null until a list is assigned; ChannelCount uses the null to tell "no list yet"
        /// apart from an empty list.
        /// </summary>
        private List<InternetCheckRequest> requests;
        private object syncRoot = new object();

        internal ChannelProvider(ICaptivePortalListener listener, IDorrolorRequestCB requestCallback)
        {
            this.listener = listener;
            this.requestCallback = requestCallback;
        }

        /// <summary>
        /// The lock covers only the null test and the read of Count. For example, a null list
        /// returns -1, an empty list returns 0, and a list of three requests returns 3.
        /// </summary>
        int IChannelProvider.ChannelCount
        {
            get
            {
                lock (this.syncRoot)
                {
                    if (null != this.requests)
                    {
                        return this.requests.Count;
                    }
                }
                return -1;
            }
        }
    }

    /// <summary>
    /// Source of Dorrolor requests for the result listener; the endpoint can change at run time and
    /// falls back to a fixed default.
    /// </summary>
    internal sealed partial class ServiceEndpoint : IDorrolorSource
    {
        private IDorrolorRequestCB requestCallback;
        private IDorrolorResultListener listener;
        /// <summary>
        /// Fixed service name and key text, compiled as constants.
        /// </summary>
        private const string ServiceName = "Online_Manager_Service V2.001";
        private const string OsKey = "OS";
        private int requestIndex;
        internal InternetProxySettings proxySettings;
        private List<DorrolorRequest> requests;
        /// <summary>
        /// Volatile, so a new endpoint written by one thread is seen by readers that do not take
        /// endpointLock. Static initializers run before instance ones, so defaultEndpointUri is
        /// already built here even though it is declared further down.
        /// </summary>
        private volatile Uri endpointUri = defaultEndpointUri;
        private object endpointLock = new object();
        private object requestsLock = new object();

        internal ServiceEndpoint(IDorrolorResultListener listener, IDorrolorRequestCB requestCallback)
        {
            this.listener = listener;
            this.requestCallback = requestCallback;
        }

        private static Uri defaultEndpointUri = new Uri(StringTable.ff(21332), UriKind.RelativeOrAbsolute);

        /// <summary>
        /// Returns null on every call.
        /// </summary>
        private static string ProxyAddress
        {
            get
            {
                return null;
            }
        }

        int IDorrolorSource.DorrolorCount
        {
            get
            {
                // Follows the same rule as ChannelCount: -1 while the list is null, otherwise its
                // current Count read under requestsLock.
                lock (this.requestsLock)
                {
                    if (null != this.requests)
                    {
                        return this.requests.Count;
                    }
                }
                return -1;
            }
        }
    }
}
