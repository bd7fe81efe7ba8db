using System;
using System.Collections.Generic;
using System.Linq;
using Fendavel.CommonUtils;
using Fendavel.Transferrate;
using System.Windows;
using MCommon;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.Model;
using System.Windows.Threading;

namespace BELVOLIA.Adaptors
{
    /// <summary>
    /// Keeps the newest transfer rates, at most the given number, so a new handler can be replayed
    /// recent history.
    /// </summary>
    public class TransferRateAdaptorWithCache : TransferRateAdaptor , IRegisterForTransferRateWithCache
    {
        private int _noOfCacheEntries;
        private ITrace _tracer = null;
        private Queue<TransferRate> _cache;
        private object _lock = new object();
        public TransferRateAdaptorWithCache(ITraceFactory tFactory,
                                            int noOfCacheEntries)
            :base(tFactory,null)
        {
            _noOfCacheEntries = noOfCacheEntries;
            _tracer = _tFactory.GetDebugTracer(@"FormatForm");
            StartCaching();
        }



        private void DoLocked(Action act)
        {
            

            lock(_lock)
            {
                act();
            }
        }

        private T DoLocked<T>(Func<T> act)
        {
            lock(_lock)
            {
                return act();
            }
        }

        /// <summary>
        /// The finalizer runs Dispose, which takes the lock and unsubscribes from the shared
        /// source.
        /// </summary>
        ~TransferRateAdaptorWithCache()
        {
            Dispose();
        }

        private void CacheEntry(double upload,double download ,long interval,TransferRate_Source transferRate_Source)
        {
            DoLocked(() =>
                    {
                        // A loop rather than one Dequeue keeps the cap even if the queue is
                        // already over it; with a limit of zero or less the queue is emptied
                        // before every add and ends with one entry.
                        while (_cache.Count >= _noOfCacheEntries)
                        {
                            _cache.Dequeue();
                        }

                        _cache.Enqueue(new TransferRate(upload, download, interval,transferRate_Source));

                    });
        }

        /// <summary>
        /// Replays newest first: with entries A, B, C queued in that order the handler sees C, B,
        /// A. The handler runs while the lock is held, so it must not call back into this cache.
        /// </summary>
        public void ReplayCacheEntriesOnHandler(BwInfoHandler handler)
        {
            DoLocked(()=>
                {
                    var index = _cache.Count -1;

                    while(index >= 0)
                    {
                        // ElementAt walks the queue from the front on each call, so a replay costs
                        // time quadratic in the cache size.
                        var tr = _cache.ElementAt(index);

                        handler(tr.Up, tr.Down, tr.Interval, tr.TransferRate_Source);

                        index--;
                    }
                });
        }

        /// <summary>
        /// Returns a copy, oldest first, so callers can iterate without holding the lock.
        /// </summary>
        public List<TransferRate> GetCachedRates()
        {
            return this.DoLocked(()=>
                {
                    var result = new List<TransferRate>();

                    foreach(var entry in _cache)
                    {
                        result.Add(entry);
                    }

                    return result;
                });
        }

        public void ClearCache()
        {
            DoLocked(()=>
                {
                    _cache.Clear();
                });
        }

        void StartCaching()
        {
            // The capacity only presizes the queue; the entry limit is enforced in CacheEntry.
            _cache = new Queue<TransferRate>(_noOfCacheEntries);
        }

        void StopCaching()
        {
        }

       

        

        /// <summary>
        /// This flag hides the base flag of the same name, so each class tracks its own disposal.
        /// </summary>
        private volatile bool _disposed = false;
        public override void Dispose()
        {
            if(_disposed)
            {
                return;
            }
            // Runs the base Dispose under the lock so disposal cannot interleave with cache
            // access.
            DoLocked(()=>
                {
                    StopCaching();
                    _disposed = true;
                    base.Dispose();
                });
        }
    }
}
