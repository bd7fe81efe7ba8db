using System;
using System.Threading;
using Fendavel.MSystemHlp;
using NETWORKLIST;

namespace InetAvailability.Agent
{
    /// <summary>
    /// The queue half of NetworkEventMonitor: the Network List Manager's events are queued on the
    /// COM thread and raised as the monitor's events on its worker thread.
    /// </summary>
    internal sealed partial class NetworkEventMonitor
    {
        /// <summary> Starts the worker and the listener (the listener needs Windows). </summary>
        internal void Start()
        {
            lock (threadLock)
            {
                if (workerThread != null) return;
                isStopping = false;
                stopEvent = new ManualResetEvent(false);
                queueEvent = new ManualResetEvent(false);
                workerThread = new Thread(WorkLoop);
                workerThread.Name = "NetworkEventMonitor";
                workerThread.IsBackground = true;
                workerThread.Start();
            }
            Enqueue(QueuedEventKind.Started, EventArgs.Empty);
            lock (listenerLock)
            {
                networkListener = new NetworkListener(this);
                networkListener.Start();
            }
        }

        public void Dispose()
        {
            lock (listenerLock)
            {
                if (networkListener != null)
                {
                    networkListener.Dispose();
                    networkListener = null;
                }
            }
            Thread t;
            lock (threadLock)
            {
                t = workerThread;
                workerThread = null;
                isStopping = true;
                if (stopEvent != null) stopEvent.Set();
            }
            if (t != null) t.Join(TimeSpan.FromSeconds(WorkerStopTimeout));
        }

        void INetworkListListener.OnNetworkConnected(Guid id, Guid connid, string name, NLM_NETWORK_CATEGORY cat, string profileName)
        {
            Enqueue(QueuedEventKind.Connected, new NetworkConnectedEventArgs(id, connid, name, cat, profileName));
        }

        void INetworkListListener.OnNetworkUpdated(Guid connId, string name, NLM_NETWORK_CATEGORY cat, string profileName)
        {
            Enqueue(name == null ? QueuedEventKind.Disconnected : QueuedEventKind.Updated, new NetworkUpdatedEventArgs(connId, name, cat, profileName));
        }

        void INetworkListListener.OnNetworkNameChanged(Guid connId, string name, string profileName)
        {
            Enqueue(QueuedEventKind.Updated, new NetworkAddedEventArgs(connId, name, profileName));
        }

        void INetworkListListener.OnNetworkCategoryChanged(NLM_NETWORK_CATEGORY newCategory)
        {
            Enqueue(QueuedEventKind.Updated, new NetworkCategoryChangedEventArgs(newCategory));
        }

        private void Enqueue(QueuedEventKind kind, EventArgs args)
        {
            lock (queueLock)
            {
                eventQueue.Enqueue(new QueuedEvent { Kind = kind, Args = args });
                if (queueEvent != null) queueEvent.Set();
            }
        }

        private void WorkLoop()
        {
            WaitHandle[] handles = new WaitHandle[] { stopEvent, queueEvent };
            while (!isStopping)
            {
                if (WaitHandle.WaitAny(handles) == 0) break;
                while (!isStopping)
                {
                    QueuedEvent ev;
                    lock (queueLock)
                    {
                        if (eventQueue.Count == 0)
                        {
                            queueEvent.Reset();
                            break;
                        }
                        ev = eventQueue.Dequeue();
                    }
                    Raise(ev);
                }
            }
        }

        private void Raise(QueuedEvent ev)
        {
            try
            {
                if (ev.Args is NetworkConnectedEventArgs)
                {
                    GenericEventHandler<NetworkConnectedEventArgs> h = NetworkConnected;
                    if (h != null) h((NetworkConnectedEventArgs)ev.Args);
                }
                else if (ev.Args is NetworkUpdatedEventArgs)
                {
                    GenericEventHandler<NetworkUpdatedEventArgs> h = NetworkUpdated;
                    if (h != null) h((NetworkUpdatedEventArgs)ev.Args);
                }
                else if (ev.Args is NetworkAddedEventArgs)
                {
                    GenericEventHandler<NetworkAddedEventArgs> h = NetworkAdded;
                    if (h != null) h((NetworkAddedEventArgs)ev.Args);
                }
                else if (ev.Args is NetworkCategoryChangedEventArgs)
                {
                    GenericEventHandler<NetworkCategoryChangedEventArgs> h = CategoryChanged;
                    if (h != null) h((NetworkCategoryChangedEventArgs)ev.Args);
                }
            }
            catch (Exception ex)
            {
                OutputHelper.WriteLine("NetworkEventMonitor: handler of " + ev.Kind + " failed: " + ex.Message);
            }
            ev.IsHandled = true;
        }
    }
}
