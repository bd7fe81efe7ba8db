using System;
using System.Collections.Generic;
using System.Threading;

namespace Fendavel.MSystemHlp
{
    /// <summary>
    /// The subscribers of one proxy event. RaiseGenericEvent calls each of them on a thread pool
    /// thread (so that a WCF callback returns at once); SyncRaiseGenericEvent calls them one after the
    /// other on the calling thread. A subscriber that throws is traced and does not stop the others.
    /// </summary>
    public class GenericEventHandlerList<T> where T : EventArgs
    {
        private readonly List<EventHandler<T>> _handlers = new List<EventHandler<T>>();

        public GenericEventHandlerList()
        {
        }

        public void Add(EventHandler<T> handler)
        {
            if (handler == null)
                return;
            lock (_handlers)
            {
                _handlers.Add(handler);
            }
        }

        public void Remove(EventHandler<T> handler)
        {
            lock (_handlers)
            {
                _handlers.Remove(handler);
            }
        }

        public void RaiseGenericEvent(object sender, T e)
        {
            foreach (EventHandler<T> handler in Snapshot())
            {
                EventHandler<T> h = handler;
                ThreadPool.QueueUserWorkItem(state => Invoke(h, sender, e));
            }
        }

        public void SyncRaiseGenericEvent(object sender, T e)
        {
            foreach (EventHandler<T> handler in Snapshot())
                Invoke(handler, sender, e);
        }

        private EventHandler<T>[] Snapshot()
        {
            lock (_handlers)
            {
                return _handlers.ToArray();
            }
        }

        private static void Invoke(EventHandler<T> handler, object sender, T e)
        {
            try
            {
                handler(sender, e);
            }
            catch (Exception ex)
            {
                OutputHelper.WriteLine("GenericEventHandlerList<{0}>: handler failed: {1}", typeof(T).Name, ex);
            }
        }
    }
}
